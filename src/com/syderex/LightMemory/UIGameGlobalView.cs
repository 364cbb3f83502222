/*
 * Gathers the in-game UI in one place: the parent transform for dialogs, the game pad, and one
 * reference per dialog, from win and pause to fail and rate-us.
 */
using UnityEngine;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 遊戲，主要UI畫面
	/// </summary>
	public class UIGameGlobalView : MonoBehaviour
	{
		public Transform dialogUIParentObj;
		public UIGamePadView uiGamePadView;
		public UIGameDlgWinView uiGameDlgWinView;
		public UIGameDlgPauseView uiGameDlgPauseView;
		public UIGameDlgAllLevelsCompletedView uiGameDlgAllLevelsCompletedView;
		public UIGameDlgTutorialView uiGameDlgTutorialView;
		public UIGameDlgLightUpTipView uiGameDlgLightUpTipView;
		public UIGameDlgFailView uiGameDlgFailView;
		public UIGameDlgRateUsView uiGameDlgRateView;
	}
}
