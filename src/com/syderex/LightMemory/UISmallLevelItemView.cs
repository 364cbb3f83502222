/*
 * Holds one small-level entry's button, lock mask, number text and key image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 小关内的关卡物件
	/// </summary>
	public class UISmallLevelItemView : MonoBehaviour
	{
		public Button btnSmallLevel;
		public GameObject lockMaskObj;
		public Text txtLevelNum;
		public Image imgKey;
		/// <summary>
		/// Zenject factory type for creating these items through the container.
		/// </summary>
		public class Factory : Zenject.Factory<UISmallLevelItemView> { }
	}
}
