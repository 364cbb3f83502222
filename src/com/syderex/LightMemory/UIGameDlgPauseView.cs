/*
 * Holds the pause dialog's menu, continue-playing and refresh buttons.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 遊戲暫停畫面
	/// </summary>
	public class UIGameDlgPauseView : MonoBehaviour
	{
		public Button btnMenu;
		public Button btnGoOnPlay;
		public Button btnRefresh;
	}
}
