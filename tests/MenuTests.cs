/*
 * Drives the menu scene end to end: each test starts the game, sometimes seeding saved progress
 * through a config callback, then feeds timed waits and clicks to Run and checks the shown
 * windows, UI texts and the captured log. Tagged log lines such as [sound], [scene], [billing],
 * [analytics], [url] and [ads] let a test check calls that leave nothing visible on screen. Most
 * tests pass the headphone hint with a 3.1 second wait before their first click.
 */
using System.Linq;
using com.syderex.LightMemory;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace LightMemory.Tests
{
	/// <summary>
	/// The menu scene's jobs, M1 to M8.
	/// </summary>
	public class MenuTests : GameWorld
	{
		[Fact]
		public void StartShowsTheHeadphoneHintForThreeSecondsThenTheMainMenuWithMusic()
		{
			StartGame();
			string log = TakeLog();
			Assert.Contains("GameManager.Initialize", log);
			// The pattern accepts any of five music tracks, music_Game1 to music_Game5, started
			// looping at half volume.
			Assert.Matches(@"\[sound\] music_Game[1-5] volume 0.5 loop", log);
			Assert.NotNull(Object.FindObjectOfType<SoundManager>());
			Assert.NotNull(Object.FindObjectOfType<com.syderex.Helper.AsyncProcessor>());
			Assert.NotNull(Find("_KMDontDestroy"));
			Assert.Equal(new[] { "00_UseEarPhoneSuggestion" }, ShownWindows());
			// Waits of 2.9 and then 0.2 seconds bracket the three-second hint: at 2.9 it must
			// still be shown, and by 3.1 the main menu must have replaced it.
			Run("wait 2.9");
			Assert.True(Shown("00_UseEarPhoneSuggestion"));
			Run("wait 0.2");
			Assert.Equal(new[] { "01_MenuMain" }, ShownWindows());
		}

		[Fact]
		public void FiveKeysInTheFirstChapterSkipTheHeadphoneHint()
		{
			// Finishing levels 1 to 5 of chapter 1, even with zero stars, gives five keys, and
			// that saved progress alone makes the start skip the hint with no wait.
			StartGame(c => { for (int s = 1; s <= 5; s++) c.FinishAndUnlockNextLevel(1, s, 0); });
			Assert.Equal(new[] { "01_MenuMain" }, ShownWindows());
		}

		[Fact]
		public void ChapterListShowsLocksKeysAndFinishedLevels()
		{
			StartGame(c => c.FinishAndUnlockNextLevel(1, 1, 2));
			Run("wait 3.1", "click btnStart");
			Assert.Equal(new[] { "02_MenuBigLevel" }, ShownWindows());
			// One level finished with two stars shows "1 / 10", so the chapter count follows
			// finished levels out of ten, not stars.
			Assert.Equal("1 / 10", Get<Text>("uiBigLevelItemView01/txtStarCount").text);
			Assert.False(Find("uiBigLevelItemView01/lockAndRequireBox").activeSelf);
			Assert.True(Find("uiBigLevelItemView02/lockAndRequireBox").activeSelf);
			Assert.False(Find("uiBigLevelItemView02/starCountBox").activeSelf);
			// Chapter 2 needs ten keys from chapter 1, so with one key earned the requirement
			// reads 9.
			Assert.Equal("9", Get<Text>("uiBigLevelItemView02/txtRequireKeyNum").text);
			Assert.Equal("1", Get<Text>("txtFinishedLevelsCount").text);
			Run("click btnBack");
			Assert.Equal(new[] { "01_MenuMain" }, ShownWindows());
		}

		[Fact]
		public void LevelListShowsTitleLocksKeysAndStarsButALockedChapterOpensNothing()
		{
			StartGame(c => c.FinishAndUnlockNextLevel(1, 1, 5));
			// Chapter 2 is still locked, so clicking it must leave the chapter list showing.
			Run("wait 3.1", "click btnStart", "click uiBigLevelItemView02/btnBigLevel");
			Assert.Equal(new[] { "02_MenuBigLevel" }, ShownWindows());
			// Going back and reopening chapter 1 checks that the level list can be entered a
			// second time.
			Run("click uiBigLevelItemView01/btnBigLevel", "click btnBack", "click uiBigLevelItemView01/btnBigLevel");
			Assert.Equal(new[] { "03_MenuSmallLevel" }, ShownWindows());
			Assert.Equal("1. Dark & Light", Get<Text>("txtLevelBigTitle").text);
			var items = Find("uiSmallLevelParentObj").GetComponentsInChildren<UISmallLevelItemView>();
			Assert.Equal(10, items.Length);
			Assert.False(items[0].lockMaskObj.activeSelf);
			Assert.True(items[0].imgKey.gameObject.activeSelf);
			// Level 1-2 is open because 1-1 was finished, but it has no key yet.
			Assert.False(items[1].lockMaskObj.activeSelf || items[1].imgKey.gameObject.activeSelf);
			Assert.True(items[2].lockMaskObj.activeSelf);
			Assert.False(items[2].txtLevelNum.enabled);
			// The five stars are the ones earned on level 1-1.
			Assert.Equal("5", Get<Text>("txtAllStarCount").text);
			Run("click btnBack");
			Assert.Equal(new[] { "02_MenuBigLevel" }, ShownWindows());
		}

		[Fact]
		public void AnOpenLevelStartsButALockedOneDoesNot()
		{
			StartGame();
			// On a fresh save the second level button is locked, so clicking it and waiting must
			// leave the menu scene active.
			Run("wait 3.1", "click btnStart", "click uiBigLevelItemView01/btnBigLevel", "click btnSmallLevel 2", "wait 0.2");
			Assert.Equal(GlobalManager.MENU_SCENE_NAME, SceneManager.GetActiveScene().name);
			string log = Run("click btnSmallLevel 1", "wait 0.2");
			Assert.Contains("[scene] Level1-1 loaded", log);
			Assert.Contains("[scene] _GameLevelUI loaded additively", log);
			Assert.Equal("1-1", Get<Text>("txtLevelName").text);
		}

		[Fact]
		public void SoundToggleMutesAndRestoresAndTheNextStartShowsItOff()
		{
			StartGame();
			var sound = Object.FindObjectOfType<SoundManager>();
			Run("wait 3.1", "click tglSound");
			Assert.Equal(0f, sound.soundFXSource.volume);
			Assert.Equal(0f, sound.bgAudioSource.volume);
			Run("click tglSound");
			Assert.Equal(1f, sound.soundFXSource.volume);
			// Restoring puts effects back at full volume but music at 0.5, the same half volume
			// the music starts at.
			Assert.Equal(0.5f, sound.bgAudioSource.volume);
			// A third click leaves sound off, so the restart below can check that the setting was
			// saved.
			Run("click tglSound");

			// Only the engine is reset here, so the restarted game must read the muted setting
			// back from saved preferences.
			Engine.Reset();
			StartGame();
			Assert.False(Get<Toggle>("tglSound").isOn);
			Assert.Equal(0f, Object.FindObjectOfType<SoundManager>().soundFXSource.volume);
		}

		[Fact]
		public void AboutOpensTheMoreGamesAddressAndGoesBack()
		{
			StartGame();
			Run("wait 3.1", "click btnAboutUs");
			Assert.Equal(new[] { "08_AboutUs" }, ShownWindows());
			Assert.Contains("[url] " + KMGlobalVar.more108kmGamesUrl, Run("click btn108GameLink"));
			Run("click btnBack");
			Assert.Equal(new[] { "01_MenuMain" }, ShownWindows());
		}

		/// <summary>
		/// Lists the message of every dialog under Dialog_Root in child order, so tests can check
		/// which dialogs are open and how they stack.
		/// </summary>
		static string[] Dialogs()
		{
			return Find("Dialog_Root").GetComponentsInChildren<KMUIDialog>().Select(d => d.txtMessage.text).ToArray();
		}

		[Fact]
		public void UnpaidPurchasesFailRestoreFindsNothingAndBackReturns()
		{
			StartGame();
			Run("wait 3.1", "click btnStart", "click btnIAPUnlock");
			Assert.Equal(new[] { "07_IAPStore" }, ShownWindows());
			string log = Run("click btnIAPUnlockAllLevels");
			Assert.Contains("[analytics] charge request iap.syderex.lightmemory.unlockalllevels", log);
			Assert.Contains("[billing] purchase iap.syderex.lightmemory.unlockalllevels", log);
			// Without payment a purchase leaves two dialogs open: the connecting notice and the
			// failure message.
			Assert.Equal(new[] { "Connecting ...", "Purchase Failed. \n" }, Dialogs());
			// Both OK buttons must be clicked before the dialog root is empty again.
			Run("click btnOK 2", "click btnOK");
			Assert.Empty(Dialogs());
			Assert.Contains("[billing] purchase iap.syderex.lightmemory.removeads", Run("click btnRemoveAds"));
			Assert.Equal(2, Dialogs().Length);
			// A restore with nothing paid opens only the connecting notice and leaves chapter 2
			// locked.
			Run("click btnOK", "click btnOK", "click btnIAPRestore");
			Assert.Equal(new[] { "Connecting ..." }, Dialogs());
			Assert.False(Config.bigLevelData["2"].isUnlocked);
			Run("click btnOK", "click btnBack");
			Assert.Equal(new[] { "02_MenuBigLevel" }, ShownWindows());
		}

		[Fact]
		public void PaidPurchasesUnlockOrRemoveAdsThenReloadOnTheChapterList()
		{
			// The static paid flag makes purchases succeed; the TestWorld constructor clears it
			// again before the next test.
			Prime31.IAP.sPaid = true;
			StartGame();
			Run("wait 3.1", "click btnStart", "click btnIAPUnlock");
			string log = Run("click btnIAPUnlockAllLevels");
			Assert.Contains("[analytics] charge success", log);
			Assert.Contains("[sound] sound_purchasesuccess", log);
			Assert.Equal(new[] { "Purchase succeed. \n<color=red> All Levels</color> were unlocked." }, Dialogs());
			Assert.True(Config.smallLevelData.Values.All(l => l.isUnlocked));
			// Confirming the unlock reloads the Menu scene, which opens on the chapter list.
			Assert.Contains("[scene] Menu loaded", Run("click btnOK", "wait 0.1"));
			Assert.Equal(new[] { "02_MenuBigLevel" }, ShownWindows());

			Run("click btnIAPUnlock", "click btnRemoveAds");
			Assert.Equal(new[] { "Purchase succeed. \nAll ADs removed." }, Dialogs());
			// Once ads are removed, asking for an ad must not log an interstitial.
			KMADManager.Instance.ShowAD();
			Assert.DoesNotContain("[ads] interstitial", TakeLog());
		}

		[Fact]
		public void BackFromALevelOpensTheLevelListOfItsChapter()
		{
			StartGame();
			OpenLevel();
			// After leaving the level through its menus, the menu must reopen on chapter 1's level
			// list, not the main menu.
			Run("click btnClose", "click btnPause", "click btnMenu", "wait 0.1");
			Assert.Equal(GlobalManager.MENU_SCENE_NAME, SceneManager.GetActiveScene().name);
			Assert.Equal(new[] { "03_MenuSmallLevel" }, ShownWindows());
			Assert.Equal("1. Dark & Light", Get<Text>("txtLevelBigTitle").text);
		}
	}
}
