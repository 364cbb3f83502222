/*
 * Drives the main menu: it registers the menu panels, wires button and toggle handlers, and picks
 * which panel to show first. Zenject builds it with the view objects and calls Initialize once.
 * Panels are the CanvasGroup children of the global view's parent object, added to KMUIWindow and
 * selected by the name constants below. Level state is read from ConfigManager and passes through
 * GlobalManager static fields. The chosen big and small level numbers are written there before the
 * game scene loads, and the stored back-to-menu type selects the opening panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using com.syderex.Helper;
using com.syderex.utils;
using System;

namespace com.syderex.LightMemory{
	public class MenuUIController : IInitializable{
		// Conifg Settings
		[Inject] private MenuUISettings mUISettings;
		[Inject] private ConfigManager mConfigManager;
		[Inject] private SoundManager im_SoundManager;
		[Inject] UISmallLevelItemView.Factory mUISmallLevelItemViewFactory;

		[Inject] KMUIDialog.Factory mDialogFactory;
		[Inject] AsyncProcessor im_AsyncProcessor;

		private UIMenu00UseEarPhoneSuggestionView mUIMenu00UseEarPhoneView;
		private UIMenuGlobalView mUIMenuGlobalView;
		private UIMenuMainView mUIMenuMainView;
		private UIMenuBigLevelView mUIMenuBigLevelView;
		private UIMenuSmallLevelView mUIMenuSmallLevelView;
		private UIMenuIAPStoreView mUIMenuIAPStoreView;
		private UIMenuSettingsView mUIMenuSettingsView;
		private UIMenuAboutUsView mUIMenuAboutUsView;

		/// <summary>
		/// Names passed to KMUIWindow.Show to select a panel.
		/// </summary>
		private const string STR_MENU_00USE_EAR_PHONE = "00_UseEarPhoneSuggestion";

		private const string STR_MENU_MAIN = "01_MenuMain";
		private const string STR_MENU_BIG_LEVEL = "02_MenuBigLevel";
		private const string STR_MENU_SMALL_LEVEL = "03_MenuSmallLevel";

		private const string STR_MENU_IAP_STORE = "07_IAPStore";
		private const string STR_MENU_ABOUT_US = "08_AboutUs";
		private const string STR_MENU_SETTINGS = "09_MenuSettings";

		/// <summary>
		/// Zenject supplies each view by its type, so each of these view types must be bound in the
		/// menu scene's container.
		/// </summary>
		public MenuUIController(UIMenu00UseEarPhoneSuggestionView _menu_00_use_ear, 
								UIMenuGlobalView _menu_global_view, 
						 UIMenuMainView _menu_main_view,
						 UIMenuBigLevelView _menu_big_level_view,
						 UIMenuSmallLevelView _menu_small_level_view,
						 UIMenuIAPStoreView _menu_iap_store_view,
						 UIMenuSettingsView _menu_settings_view,
						 UIMenuAboutUsView _menu_about_us_view)
		{
			mUIMenu00UseEarPhoneView = _menu_00_use_ear;
			mUIMenuGlobalView = _menu_global_view;
			mUIMenuMainView = _menu_main_view;
			mUIMenuBigLevelView = _menu_big_level_view;
			mUIMenuSmallLevelView = _menu_small_level_view;
			mUIMenuIAPStoreView = _menu_iap_store_view;
			mUIMenuSettingsView = _menu_settings_view;
			mUIMenuAboutUsView = _menu_about_us_view;
		}

		/// <summary>
		/// Panels are registered and handlers wired before any panel is shown. For example, with
		/// BackToSmallLevel and curBigLevelNum 3, all panels hide and the small level list for big
		/// level 3 opens.
		/// </summary>
		public void Initialize(){
			InitAllPanels();

			InitMenuMain();

			if (GlobalManager.curBackToMenuType == EBackToMenuType.BackToSmallLevel) {
				KMUIWindow.HideAll ();
				ShowMenuSmallLevel (GlobalManager.curBigLevelNum);

			} else if (GlobalManager.curBackToMenuType == EBackToMenuType.BackToBigLevel) {
				KMUIWindow.HideAll ();
				ShowMenuBigLevel ();

			} else {

				// With fewer than 5 keys in big level 1, the ear phone suggestion shows for 3
				// seconds before the main menu; with 5 or more, the main menu opens directly.
				if (mConfigManager.CalBigLevelKeyCount (1) < 5) {
					// The coroutine runs on the injected AsyncProcessor because this plain class
					// is not a MonoBehaviour and cannot start coroutines itself.
					im_AsyncProcessor.StartCoroutine (WaitAndShowMenuMain ());
				} else {
					ShowMenuMain ();
				}
			}
		}

		/// <summary>
		/// Hides all panels and shows the suggestion panel, then switches to the main menu after 3
		/// seconds of scaled time.
		/// </summary>
		IEnumerator WaitAndShowMenuMain(){
			KMUIWindow.HideAll ();
			ShowMenu (STR_MENU_00USE_EAR_PHONE);
			yield return new WaitForSeconds (3f);
			ShowMenuMain ();
		}

		private void ShowMenu(string menu_name){
			
			KMUIWindow.Show (menu_name);
		}

		private void InitAllPanels() {
			// allWindows is static and outlives this controller, so it is emptied before this
			// scene's panels are added.
			KMUIWindow.allWindows.Clear ();

			// Only direct children are visited, and only those with a CanvasGroup are added.
			// Deeper descendants and children without one are ignored.
			foreach (Transform child in mUIMenuGlobalView.menuUIParentObj) {
				if (child == null)
					continue;
				
				var uiCanvasGroup = child.GetComponent<CanvasGroup> ();

				if (uiCanvasGroup != null) {
					KMUIWindow.Add (uiCanvasGroup.gameObject);
				}
			}
		}

		#region MenuMain
		/// <summary>
		/// Wires handlers for every menu panel, not just the main one. It also fills the finished
		/// level count and the star total, which nothing else in this class writes again.
		/// </summary>
		private void InitMenuMain() {
			AddUIButtonListener (mUIMenuMainView.btnStart, ShowMenuBigLevel);
			AddUIButtonListener (mUIMenuMainView.btnAboutUs, ShowMenuAboutUs);
			// Only an exact zero volume turns the toggle off. The state is set before the listener
			// is added, so this setup does not call ToggleSound and rewrite the saved config.
			if (mConfigManager.soundVolume == 0) {
				mUIMenuMainView.tglSound.isOn = false;
			} else {
				mUIMenuMainView.tglSound.isOn = true;
			}
			mUIMenuMainView.tglSound.onValueChanged.AddListener (ToggleSound);

			im_SoundManager.PlayRandomBgMusic ();

			AddUIButtonListener (mUIMenuBigLevelView.btnBack, ShowMenuMain);
			AddUIButtonListener (mUIMenuBigLevelView.btnIAPUnlock, ShowMenuIAPStore);
			mUIMenuBigLevelView.txtFinishedLevelsCount.text = mConfigManager.GetAllFinishedLevelsCount ().ToString ();

			AddUIButtonListener (mUIMenuSmallLevelView.btnBack, ShowMenuBigLevel);
			mUIMenuSmallLevelView.txtAllStarCount.text = mConfigManager.GetAllStarCount ().ToString ();

			AddUIButtonListener (mUIMenuSettingsView.btnBack, ShowMenuMain);
			// The store opens from the big level panel, and its back button uses GoBack instead of
			// naming a fixed panel.
			AddUIButtonListener (mUIMenuIAPStoreView.btnBack, ShowMenuGoBack);

			AddUIButtonListener (mUIMenuAboutUsView.btnBack, ShowMenuMain);
			AddUIButtonListener (mUIMenuAboutUsView.btn108GameLink, ShowMoreGames);
		}
		#endregion

		#region MenuBigLevel

		private void ShowMenuGoBack(){
			KMUIWindow.GoBack ();
		}
		private void ShowMenuMain(){
			ShowMenu (STR_MENU_MAIN);
		}
		private void ShowMenuIAPStore(){
			ShowMenu (STR_MENU_IAP_STORE);
		}

		private void ShowMoreGames(){
			Application.OpenURL (KMGlobalVar.more108kmGamesUrl);
		}

		private void ToggleSound(bool isOnOff){
			Debug.Log ("Toggle Sound!!!!!       " + isOnOff);
			im_SoundManager.ToggleSound (isOnOff);
		}

		/// <summary>
		/// The click sound is added before the action, so it plays first. Listeners accumulate, so
		/// wiring the same button twice runs both the sound and the action twice.
		/// </summary>
		private void AddUIButtonListener(Button btn, UnityAction call) {
			btn.onClick.AddListener (() => { 
				im_SoundManager.PlaySound(ESoundFX.sound_click); 
			});
			btn.onClick.AddListener (call);
		}



		/// <summary>
		/// The visible state of each item is recomputed on every visit, so lock state and key
		/// counts follow the current config.
		/// </summary>
		private void ShowMenuBigLevel() {
			KMUIWindow.Show (STR_MENU_BIG_LEVEL);
			InitBigLevelAllItems();
		}

		/// <summary>
		/// Item views 01 to 08 map to big level numbers 1 to 8 in bigLevelData.
		/// </summary>
		private void InitBigLevelAllItems() {
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView01, 1);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView02, 2);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView03, 3);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView04, 4);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView05, 5);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView06, 6);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView07, 7);
			InitBigLevelItem (mUIMenuBigLevelView.uiBigLevelItemView08, 8);
		}

		private void InitBigLevelItem(UIBigLevelItemView big_item_view, int idx ){
			// bigLevelData is keyed by the level number as a string, so idx 3 reads the key "3".
			bool isUnlocked = mConfigManager.bigLevelData [idx.ToString()].isUnlocked;

			/// make sure it not double add.
			if (!big_item_view.isInited) {
				big_item_view.btnBigLevel.onClick.AddListener (delegate {
					DoBigLevelClick (idx, isUnlocked);
				});
			}

			// Locked items show the number of keys needed to unlock. Unlocked items show collected
			// keys out of 10, such as "7 / 10".
			if (!isUnlocked) {
				big_item_view.txtBigLevelNum.gameObject.SetActive (false);
				big_item_view.starCountBox.SetActive (false);
				big_item_view.lockAndRequireBox.SetActive (true);
				big_item_view.txtRequireKeyNum.text = mConfigManager.UnlockRequireKeysCount (idx).ToString(); 
			} else {
				big_item_view.txtBigLevelNum.gameObject.SetActive (true);
				big_item_view.starCountBox.SetActive (true);
				big_item_view.txtStarCount.text = mConfigManager.CalBigLevelKeyCount (idx) + " / 10"; 
				big_item_view.lockAndRequireBox.SetActive (false);
			}

			big_item_view.isInited = true;
		}

		/// <summary>
		/// Locked levels only log a message; only unlocked levels open the small level list.
		/// </summary>
		private void DoBigLevelClick(int idx, bool is_unlocked) {
			im_SoundManager.PlaySoundUIButtonClick ();

			if (is_unlocked) {
				ShowMenuSmallLevel (idx);
			} else {
				Debug.Log ("  MenuUIController.Instance.BtnBuyIAPKey(bigLevelNum);   ");
			}

		}

		private void DoPurchaseBigLevel() {
			Debug.Log ("MenuUIController.Instance.BtnBuyIAPKey(bigLevelNum);");
		}

		#endregion

		#region MenuSmallLevel

		private void ShowMenuSmallLevel(int idx) {
			KMUIWindow.Show (STR_MENU_SMALL_LEVEL);
			// Index 0 is empty so that idx 1 to 8 index the titles directly; for example, idx 2
			// gives "2. The Platforms". An idx outside 0 to 8 throws IndexOutOfRangeException.
			var bigLevelTitles = new string[]{ "","1. Dark & Light", "2. The Platforms", "3. Death Ball", "4. The Sound", "5. The Fire", 
				"6. No Light", "7. Light Memory I", "8. Light Memory II"};
				
			// UpdateLevelNumAndStar and BtnSmallLevelStartGame use this number, and Initialize
			// reopens this list from it.
			GlobalManager.curBigLevelNum = idx;
			mUIMenuSmallLevelView.txtLevelBigTitle.text = bigLevelTitles [idx];

			// Old items are cleared before rebuilding, so each visit creates fresh items with
			// their own listeners.
			mUIMenuSmallLevelView.uiSmallLevelParentObj.transform.Clear ();
			// Creates SMALL_LEVEL_COUNT items numbered from 1, matching the small level part of
			// each level key.
			for (int i = 1; i <= ConfigManager.SMALL_LEVEL_COUNT; i++) {
				var goSmallLevelItem = mUIMenuSmallLevelView.uiSmallLevelParentObj.AddChild (mUISettings.smallLevelItemPrefab);

				UpdateLevelNumAndStar (goSmallLevelItem, GlobalManager.curBigLevelNum, i);
			}
		}

		private void UpdateLevelNumAndStar(GameObject small_level, int big_level_num, int small_level_num) {
			var sml_item_view = small_level.GetComponent<UISmallLevelItemView> ();

			// The key joins both numbers with an underscore; for example, big 2 and small 5 give
			// "2_5".
			string tempLevelName = string.Format ("{0}_{1}", big_level_num, small_level_num);

			bool isUnlocked = mConfigManager.smallLevelData [tempLevelName].isUnlocked;
			bool isFinished = mConfigManager.smallLevelData [tempLevelName].isFinished;
			// Locked items show the lock mask and hide the number. The key image shows only for
			// finished levels. Only unlocked items get a click listener, so pressing a locked item
			// does nothing.
			if (isUnlocked) {
				sml_item_view.lockMaskObj.SetActive (false);
				sml_item_view.txtLevelNum.enabled = true;
			} else {
				sml_item_view.lockMaskObj.SetActive (true);
				sml_item_view.txtLevelNum.enabled = false;
			}

			int starCount = mConfigManager.GetSmallLevelStarCount (GlobalManager.curBigLevelNum, small_level_num);
			if (starCount > 3) {
				starCount = 3;
			}

			sml_item_view.txtLevelNum.text = small_level_num.ToString ();
			sml_item_view.imgKey.gameObject.SetActive (isFinished);

			if (isUnlocked) {
				sml_item_view.btnSmallLevel.onClick.AddListener (delegate {
					BtnSmallLevelStartGame (big_level_num, small_level_num);
				});
			}
		}

		/// <summary>
		/// Stores the chosen big and small level numbers in GlobalManager, then sets curLevelName
		/// from GetCurLevelName, which takes no arguments. It flags that the game was entered from
		/// the menu, then GotoGameScene switches scenes.
		/// </summary>
		private void BtnSmallLevelStartGame(int big_level_num, int small_level_num) {
			im_SoundManager.PlaySoundUIButtonClick ();

			GlobalManager.curBigLevelNum = big_level_num;
			GlobalManager.curSmallLevelNum = small_level_num;

			GlobalManager.curLevelName = 
				GlobalManager.GetCurLevelName ();
			
			GlobalManager.isFromMenuScene = true;

			Debug.Log ("// GlobalManager.GotoGameScene();");
			GlobalManager.GotoGameScene ();
		}

		#endregion

		private void ShowMenuAboutUs() {
			Debug.Log ("Btn AboutUs Click");
			KMUIWindow.Show(STR_MENU_ABOUT_US);
		}

		/// <summary>
		/// Setting the slider values after the listeners are added fires them whenever a value
		/// changes. That writes the stored volumes back and applies them to SoundManager.
		/// </summary>
		private void ShowMenuSettings() {
			Debug.Log ("Btn Settings Click");
			KMUIWindow.Show (STR_MENU_SETTINGS);

			mUIMenuSettingsView.sldSoundFX.onValueChanged.AddListener (a => {
				UpdateSoundFX (mUIMenuSettingsView.sldSoundFX.value);
			});

			mUIMenuSettingsView.sldBgMusic.onValueChanged.AddListener (a => {
				UpdateBgMusic (mUIMenuSettingsView.sldBgMusic.value);
			});

			mUIMenuSettingsView.sldSoundFX.value = mConfigManager.soundVolume;
			mUIMenuSettingsView.sldBgMusic.value = mConfigManager.bgMusicVolume;
		}

		/// <summary>
		/// Updates the in-memory config, saves it under its own key, and applies it to the effects
		/// source. UpdateBgMusic does the same for music, where SetBgMusicVolume halves the value,
		/// so 0.8 plays at 0.4.
		/// </summary>
		private void UpdateSoundFX(float val){
			mConfigManager.soundVolume = val;

			mConfigManager.SaveAndSerialize (EPlayerPrefEnum.SOUND_VOLUME, val);

			im_SoundManager.SetSoundFXVolume (val);
		}

		private void UpdateBgMusic(float val){
			mConfigManager.bgMusicVolume = val;

			mConfigManager.SaveAndSerialize (EPlayerPrefEnum.BGMUSIC_VOLUME, val);

			im_SoundManager.SetBgMusicVolume (val);
		}
	}
}
