/*
 * Holds the light-up tip dialog's two close buttons and its content pages.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// L06 游戏小提示
	/// </summary>
	public class UIGameDlgLightUpTipView : MonoBehaviour
	{
		public Button btnClose;
		public Button btnCloseMaskBg;
		public GameObject[] contentPages;
	}
}
