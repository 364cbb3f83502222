/*
 * Holds the tutorial dialog's two close buttons and the pages of its content.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 遊戲第一關教學畫面
	/// </summary>
	public class UIGameDlgTutorialView : MonoBehaviour
	{
		public Button btnClose;
		public Button btnCloseMaskBg;
		public GameObject[] contentPages;
	}
}
