/*
 * Drives the in-game UI. After injection it registers every CanvasGroup child of the dialog parent
 * as a KMUIWindow panel, wires the pad and dialog buttons to handlers, initialises the current
 * level, and sets up the level label and the light-up button. Dialogs are shown by name through
 * KMUIWindow, mostly after a delay. That delay runs as a coroutine on the injected AsyncProcessor,
 * because this class is not a MonoBehaviour and cannot start coroutines itself. Button handlers
 * forward to GameManager for time, ambient light and level changes, and to GlobalManager for scene
 * switches. Level numbers come from GlobalManager's static fields, so they must be set before
 * Initialize runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using com.syderex.Helper;


namespace com.syderex.LightMemory
{
	public class GameUIController : Zenject.IInitializable {

		/// <summary>
		/// Both this field and im_ConfigManager receive ConfigManager injection; ShowGMenuRateUs
		/// reads this one and Initialize reads the other.
		/// </summary>
		[Zenject.InjectAttribute]
		private ConfigManager mConfigManager;
		[Zenject.InjectAttribute]
		private SoundManager im_SoundManager;
		[Zenject.InjectAttribute]
		private GameManager im_GameManager;
		[Zenject.InjectAttribute]
		private ConfigManager im_ConfigManager;
		[Zenject.InjectAttribute]
		private AsyncProcessor mAsyncProcessor;
		[Zenject.InjectAttribute]
		private GameUISettings mGameUISettings;

		private UIGameGlobalView	mUIGameGlobalView;
		private UIGamePadView 		mUIGamePadView;
		private UIGameDlgAllLevelsCompletedView mUIGameDlgAllLevelsCompletedView;
		private UIGameDlgPauseView	mUIGameDlgPauseView;
		private UIGameDlgWinView 	mUIGameDlgWinView;
		private UIGameDlgFailView 	mUIGameDlgFailView;
		private UIGameDlgRateUsView mUIGameDlgRateUsView;
		private UIGameDlgTutorialView mUIGameDlgTutorialView;
		private UIGameDlgLightUpTipView mUIGameDlgLightUpTipView;
		
		/// <summary>
		/// Views arrive as constructor arguments, while Zenject fills the [Inject] fields only
		/// after construction, so the constructor must not use those fields.
		/// </summary>
		public GameUIController(
			UIGameGlobalView _game_global_v,
			UIGamePadView _game_pad_v,
			UIGameDlgAllLevelsCompletedView _game_dlg_all_v,
			UIGameDlgPauseView _game_dlg_pause_v,
			UIGameDlgWinView _game_dlg_win_v,
			UIGameDlgFailView _game_dlg_fail_v,
			UIGameDlgRateUsView _game_dlg_rate_us_v,
			UIGameDlgTutorialView _game_dlg_tutorial_v,
			UIGameDlgLightUpTipView _game_dlg_lightup_tip_v 
		) {
			
			mUIGameGlobalView = _game_global_v;
			mUIGamePadView = _game_pad_v;
			mUIGameDlgAllLevelsCompletedView = _game_dlg_all_v;
			mUIGameDlgPauseView = _game_dlg_pause_v;
			mUIGameDlgWinView = _game_dlg_win_v;
			mUIGameDlgFailView = _game_dlg_fail_v;
			mUIGameDlgRateUsView = _game_dlg_rate_us_v;
			mUIGameDlgTutorialView = _game_dlg_tutorial_v;
			mUIGameDlgLightUpTipView = _game_dlg_lightup_tip_v;
			
		}
		
		/// <summary>
		/// Zenject calls this once through IInitializable. Panels must be registered with
		/// KMUIWindow before any Show call, and InitCurLevel runs before the label and light-up
		/// button read GlobalManager's level numbers.
		/// </summary>
		public void Initialize(){
			Debug.Log("--***********---================------------ GameUIController initialized.");
			InitAllPanels();
			BindUIEvents();
			im_GameManager.InitCurLevel();
			// The label reads big-small, so big level 2, small level 5 gives "2-5".
			mUIGamePadView.txtLevelName.text = string.Format("{0}-{1}", GlobalManager.curBigLevelNum, GlobalManager.curSmallLevelNum);
			// The light-up button is offered only on a small level already finished;
			// ShowGMenuLevelSucceed turns it on after a win.
			if(im_ConfigManager.IsSmallLevelFinish(GlobalManager.curBigLevelNum, GlobalManager.curSmallLevelNum)){
				mUIGamePadView.btnLightUp.gameObject.SetActive(true);
			} else {
				mUIGamePadView.btnLightUp.gameObject.SetActive(false);
			}
			// The tutorial appears only on level 1-1, and only when arriving from the menu scene.
			if(GlobalManager.isFromMenuScene && GlobalManager.curBigLevelNum == 1 && GlobalManager.curSmallLevelNum == 1){
				ShowGMenuTutorial();
			}
			// The key notification badge starts hidden.
			ShowGameKeyNotification("false");
		}

		/// <summary>
		/// Panel keys passed to KMUIWindow.Show and Hide to pick the registered dialogs.
		/// </summary>
		private const string STR_GAMEUI_PAUSE							= "01_GameUI_GamePause";
		private const string STR_GAMEUI_SUCCEED						= "02_GameUI_GameSucceed";
		private const string STR_GAMEUI_FAILED 						= "03_GameUI_GameFailed";
		private const string STR_GAMEUI_RATEUS 						= "03_GameUI_RateUs";
		private const string STR_GAMEUI_ALL_LEVELS_COMPLETED 	= "04_GameUI_AllLevelsCompleted";
		private const string STR_GAMEUI_TUTORIAL 				= "05_GameUI_HowToPlay";
		private const string STR_GAMEUI_LIGHTUP_TIP 				= "05_2_GameUI_TipsLightUp";
		public void ShowGMenuPause(){
			// Shown immediately with no delay coroutine, unlike the result and tip dialogs.
			KMUIWindow.Show(STR_GAMEUI_PAUSE);
			Debug.Log("======= Show GameUI Pause");
		}
		public void ShowGMenuLevelFailed(){
			// The fail dialog appears after a one second delay.
			WaitAndShowPanel(STR_GAMEUI_FAILED, 1);
		}

		public void ShowGMenuLevelSucceed(){
			mUIGamePadView.btnLightUp.gameObject.SetActive(true);
			// On level 1-1 the light-up tip comes first, and the win dialog follows only when the
			// tip is closed in HideGMenuLightUpTip; other levels get the win dialog after 3
			// seconds.
			if(GlobalManager.curBigLevelNum == 1 && GlobalManager.curSmallLevelNum == 1){
				ShowGMenuLightUpTip();
			} else {
				mAsyncProcessor.StartCoroutine(WaitAndShowStarsSucc(3));
			}
		}

		/// <summary>
		/// With wait_time 3, this coroutine and the show coroutine both wait 3 s. So near t=3 the
		/// win panel appears with its Menu, Refresh and Next buttons hidden, and the buttons return
		/// at about t=3.6, leaving them unpressable for the first 0.6 s.
		/// </summary>
		private IEnumerator WaitAndShowStarsSucc(float wait_time = 3){
			WaitAndShowPanel(STR_GAMEUI_SUCCEED, wait_time);
			yield return new WaitForSeconds(wait_time);
			mUIGameDlgWinView.btnMenu.gameObject.SetActive(false);
			mUIGameDlgWinView.btnRefresh.gameObject.SetActive(false);
			mUIGameDlgWinView.btnNextLevel.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.6f);
			mUIGameDlgWinView.btnMenu.gameObject.SetActive(true);
			mUIGameDlgWinView.btnRefresh.gameObject.SetActive(true);
			mUIGameDlgWinView.btnNextLevel.gameObject.SetActive(true);
		}
		public void ShowGMenuRateUs(){
			// Skipped once ConfigManager reports the player has rated.
			if(mConfigManager.isRated){ return; }
			KMUIWindow.Show(STR_GAMEUI_RATEUS);
		}
		public void HideGMenuRateUs(){
			KMUIWindow.Hide(STR_GAMEUI_RATEUS);
		}
		public void BtnRateUsOKClick(){
			Application.OpenURL(KMGlobalVar.rateURL);
		}

		/// <summary>
		/// Choosing Later moves straight on to the next level.
		/// </summary>
		public void BtnRateUsLaterClick(){
			BtnGMenuNextLevel();
		}

		public void ShowGMenuAllLevelsCompleted(){
			WaitAndShowPanel(STR_GAMEUI_ALL_LEVELS_COMPLETED, 1);
		}

		public void ShowGMenuTutorial(){
			Debug.Log("........ show tutorial.().22222   time.scale:" + Time.timeScale);
			WaitAndShowPanel(STR_GAMEUI_TUTORIAL, 1);
			// The sound plays after 1 s, together with the panel that WaitAndShowPanel opens after
			// the same delay.
			mAsyncProcessor.StartCoroutine(WaitAndPlaySound(1));
		}
		public void ShowGMenuLightUpTip(){
			Debug.Log("........ show light up tip  time.scale:" + Time.timeScale);
			WaitAndShowPanel(STR_GAMEUI_LIGHTUP_TIP, 1);
			mAsyncProcessor.StartCoroutine(WaitAndPlaySound(1));
		}
		
		/// <summary>
		/// Reuses the pause sound effect as the cue for the tutorial and light-up tip panels.
		/// </summary>
		IEnumerator WaitAndPlaySound(float wait_time){
			yield return new WaitForSeconds(wait_time);
			im_SoundManager.PlaySound(ESoundFX.sound_pause, false);
		}

		public void HideGMenuTutorial(){
			Debug.Log(" =========================     HideGMenuTutorial Click ");
			KMUIWindow.Hide(STR_GAMEUI_TUTORIAL);
			// HideAll after the named Hide also closes any other open dialog.
			KMUIWindow.HideAll();
		}
		
		public void HideGMenuLightUpTip(){
			Debug.Log(" =========================     HideGMenuLightUPTip Click ");
			KMUIWindow.Hide(STR_GAMEUI_LIGHTUP_TIP);
			KMUIWindow.HideAll();

			// Closing the light-up tip on level 1-1 leads into the win dialog one second later,
			// finishing the path begun in ShowGMenuLevelSucceed.
			WaitAndShowPanel(STR_GAMEUI_SUCCEED, 1);
		}
		
		/// <summary>
		/// Returns at once; the panel opens wait_time seconds later on AsyncProcessor's coroutine,
		/// so callers continue before it is visible.
		/// </summary>
		private void WaitAndShowPanel(string panel_name, float wait_time){
			mAsyncProcessor.StartCoroutine(DoWaitAndShowPanel(panel_name, wait_time));
		}
		
		/// <summary>
		/// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the panel does not
		/// appear until time resumes.
		/// </summary>
		private IEnumerator DoWaitAndShowPanel(string panel_name, float wait_time){
			yield return new WaitForSeconds(wait_time);
			KMUIWindow.Show(panel_name);
		}

		/// <summary>
		/// Stops game time through GameManager after showing the menu; Resume, Refresh and
		/// BackToMenu each restart it.
		/// </summary>
		public void BtnGMenuPause(){
			Debug.Log(" =========================     BtnGMenuPause Click ");
			ShowGMenuPause();
			im_SoundManager.PlaySound(ESoundFX.sound_pause, false);
			im_GameManager.StopAllTime();
		}

		public void BtnGMenuLightUp(){
			// Toggles the ambient light: on becomes off and off becomes on. The second argument is
			// true here and false in BtnGMenuRefresh.
			if(im_GameManager.IsAmbientLightOnOff()){
				im_GameManager.TurnAmbientLight(false, true);
			} else {
				im_GameManager.TurnAmbientLight(true, true);
			}
		}
		public void BtnGMenuBackToMenu(){
			// Time is resumed before leaving, since pausing stops it.
			im_GameManager.ResumeAllTime();
			GlobalManager.GotoMenuScene(EBackToMenuType.BackToSmallLevel);
		}

		public void BtnGMenuRefresh(){
			// Turns the light off and resumes time, then recomputes the current level name and
			// reloads the game scene with it.
			im_GameManager.TurnAmbientLight(false, false);
			im_GameManager.ResumeAllTime();
			GlobalManager.curLevelName = GlobalManager.GetCurLevelName();
			Debug.Log("======== GlobalManager.curLevelName: " + GlobalManager.curLevelName);
			GlobalManager.GotoGameScene();
		}

		public void BtnGMenuResume(){
			im_GameManager.ResumeAllTime();
			KMUIWindow.HideAll();
		}

		public void BtnGMenuNextLevel(){
			im_GameManager.GotoNextLevel();
		}

		public void BtnMoreGames(){
			Application.OpenURL(KMGlobalVar.more108kmGamesUrl);
		}

		/// <summary>
		/// KMUIWindow is reset first. Then each direct child of the dialog parent that carries a
		/// CanvasGroup is registered, and children without one are skipped. Iterating a Transform
		/// visits only direct children.
		/// </summary>
		private void InitAllPanels(){
			KMUIWindow.InitAll();
			foreach(Transform TF in mUIGameGlobalView.dialogUIParentObj.transform){

				if((TF) != null){
					CanvasGroup cg = TF.GetComponent<CanvasGroup>();
					if(cg != null){
						KMUIWindow.Add(cg.gameObject);
					}
				}
			}
		}
		
		/// <summary>
		/// Win, Fail and Pause dialogs share the Menu and Refresh handlers, and both close buttons
		/// of each tip route to the same hide method.
		/// </summary>
		private void BindUIEvents(){
			
			AddUIButtonListener(mUIGamePadView.btnPause, BtnGMenuPause);
			AddUIButtonListener(mUIGamePadView.btnLightUp, BtnGMenuLightUp);
			
			AddUIButtonListener(mUIGameDlgPauseView.btnMenu, BtnGMenuBackToMenu);
			AddUIButtonListener(mUIGameDlgPauseView.btnGoOnPlay, BtnGMenuResume);
			AddUIButtonListener(mUIGameDlgPauseView.btnRefresh, BtnGMenuRefresh);
			
			AddUIButtonListener(mUIGameDlgWinView.btnMenu, BtnGMenuBackToMenu);
			AddUIButtonListener(mUIGameDlgWinView.btnNextLevel, BtnGMenuNextLevel);
			AddUIButtonListener(mUIGameDlgWinView.btnRefresh, BtnGMenuRefresh);
			
			AddUIButtonListener(mUIGameDlgFailView.btnMenu, BtnGMenuBackToMenu);
			AddUIButtonListener(mUIGameDlgFailView.btnRefresh, BtnGMenuRefresh);
			
			AddUIButtonListener(mUIGameDlgRateUsView.btnOK, BtnRateUsOKClick);
			AddUIButtonListener(mUIGameDlgRateUsView.btnLater, BtnRateUsLaterClick);
			
			AddUIButtonListener(mUIGameDlgAllLevelsCompletedView.btnMenu, BtnGMenuBackToMenu);
			AddUIButtonListener(mUIGameDlgAllLevelsCompletedView.btnMoreGames, BtnMoreGames);
			
			AddUIButtonListener(mUIGameDlgTutorialView.btnClose, HideGMenuTutorial);
			AddUIButtonListener(mUIGameDlgTutorialView.btnCloseMaskBg, HideGMenuTutorial);
			AddUIButtonListener(mUIGameDlgLightUpTipView.btnClose, HideGMenuLightUpTip);
			AddUIButtonListener(mUIGameDlgLightUpTipView.btnCloseMaskBg, HideGMenuLightUpTip);
			
			
		}
		
		/// <summary>
		/// UnityEvent listeners run in the order added, so the click sound plays before the
		/// handler. The button is also forced active here.
		/// </summary>
		private void AddUIButtonListener(Button btn, UnityAction call){
			btn.onClick.AddListener(()=>{im_SoundManager.PlaySound(ESoundFX.sound_click, false);});
			btn.onClick.AddListener(call);
			btn.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Clears the notification badge, then swaps the key image to the sprite held in
		/// GameUISettings.
		/// </summary>
		public void UpdateGameKeyImage(){
			ShowGameKeyNotification("false");
			mUIGamePadView.imgKey.sprite = mGameUISettings.imgKeySprite;
		}
		
		/// <summary>
		/// Only the exact text "true" shows the badge; any other string, including null, hides it.
		/// </summary>
		public void ShowGameKeyNotification(string s){
			if(s == "true"){
				mUIGamePadView.imgKeyNotification.gameObject.SetActive(true);
			} else {
				mUIGamePadView.imgKeyNotification.gameObject.SetActive(false);
			}
		}
		
	}
}
