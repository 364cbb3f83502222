/*
 * Exposes the menu and more-games buttons of the all-levels-completed dialog.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 遊戲，主要UI畫面
	/// </summary>
	public class UIGameDlgAllLevelsCompletedView : MonoBehaviour
	{
		public Button btnMenu;
		public Button btnMoreGames;
	}
}
