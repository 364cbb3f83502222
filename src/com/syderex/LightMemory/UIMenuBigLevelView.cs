/*
 * Holds the big-level list screen: the back and IAP unlock buttons, the finished-level count text
 * and eight item views.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 大關卡列表(8個)
	/// </summary>
	public class UIMenuBigLevelView : MonoBehaviour
	{
		public Button btnBack;//按鈕，回上一頁
		public Text txtFinishedLevelsCount;//整個遊戲中，完成的關卡數量
		public Button btnIAPUnlock;//按鈕，IAP解掉鎖(使用IAP解鎖全部)
		/// <summary>
		/// Each entry has its own fixed field, numbered 01 to 08, rather than an array slot.
		/// </summary>
		public UIBigLevelItemView uiBigLevelItemView01;
		public UIBigLevelItemView uiBigLevelItemView02;
		public UIBigLevelItemView uiBigLevelItemView03;
		public UIBigLevelItemView uiBigLevelItemView04;
		public UIBigLevelItemView uiBigLevelItemView05;
		public UIBigLevelItemView uiBigLevelItemView06;
		public UIBigLevelItemView uiBigLevelItemView07;
		public UIBigLevelItemView uiBigLevelItemView08;
	}
}
