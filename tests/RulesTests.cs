/*
 * Checks the rules beneath the menu without the scripted game: ConfigManager progress, purchase
 * unlocks and saving, GlobalManager's level order, the KMUIWindow stack and the dialog built
 * through Zenject. Each test creates its objects directly on the fresh engine TestWorld provides.
 * Where saving matters, PlayerPrefs.Reload and a second ConfigManager show that the values came
 * back from storage and not from memory.
 */
using System.Linq;
using com.syderex.Helper;
using com.syderex.LightMemory;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace LightMemory.Tests
{
	/// <summary>
	/// The rules the jobs rest on: progress and saving, the window stack, the dialog.
	/// </summary>
	public class RulesTests : TestWorld
	{
		[Fact]
		public void ConfigStartsWithOnlyTheFirstLevelOpen()
		{
			var config = new ConfigManager();
			Assert.True(config.bigLevelData["1"].isUnlocked && config.smallLevelData["1_1"].isUnlocked);
			Assert.False(config.bigLevelData["2"].isUnlocked || config.smallLevelData["1_2"].isUnlocked);
			Assert.Equal(1f, config.soundVolume);
			// Chapter 2 asks for ten keys on a new save, while chapter 1 asks for none.
			Assert.Equal(10, config.UnlockRequireKeysCount(2));
			Assert.Equal(0, config.UnlockRequireKeysCount(1));
		}

		[Fact]
		public void FinishingALevelKeepsBestStarsOpensTheNextAndSaves()
		{
			var config = new ConfigManager();
			config.FinishAndUnlockNextLevel(1, 1, 3);
			// A later, lower result must not overwrite the best star count of 3.
			config.FinishAndUnlockNextLevel(1, 1, 1);
			Assert.Equal(3, config.GetSmallLevelStarCount(1, 1));
			Assert.True(config.smallLevelData["1_2"].isUnlocked);
			Assert.Equal(1, config.CalBigLevelKeyCount(1));
			// Finishing one level earns one key, leaving 10 - 1 = 9 needed for chapter 2.
			Assert.Equal(9, config.UnlockRequireKeysCount(2));

			PlayerPrefs.Reload();
			var reloaded = new ConfigManager();
			Assert.True(reloaded.IsSmallLevelFinish(1, 1));
			Assert.Equal(3, reloaded.GetAllStarCount());
			Assert.Equal(1, reloaded.GetAllFinishedLevelsCount());
		}

		[Fact]
		public void TenKeysOpenTheNextChapterButTheLastChapterOpensNothing()
		{
			var config = new ConfigManager();
			// Nine keys are one short of the ten chapter 2 needs.
			for (int s = 1; s <= 9; s++) config.FinishAndUnlockNextLevel(1, s, 0);
			Assert.False(config.bigLevelData["2"].isUnlocked);
			config.FinishAndUnlockNextLevel(1, 10, 0);
			Assert.True(config.bigLevelData["2"].isUnlocked && config.smallLevelData["2_1"].isUnlocked);
			// Opening a chapter unlocks only its first level.
			Assert.False(config.smallLevelData["2_2"].isUnlocked);

			config.UnlockPurchasedAllLevels();
			for (int s = 1; s <= 10; s++) config.FinishAndUnlockNextLevel(8, s, 0);
			// Finishing every level of chapter 8 must not add a ninth chapter, so the count stays
			// at 8.
			Assert.Equal(8, config.bigLevelData.Count);
		}

		[Fact]
		public void DamagedSavedProgressIsSkippedEntryByEntry()
		{
			// Entries are separated by semicolons: 1_1 keeps its finish while its unreadable star
			// field becomes 0; the nonsense entry, the unknown 9_9 and the two-field 1_2 are
			// skipped, so 1-2 stays locked, and 1_3 still loads with 2 stars.
			PlayerPrefs.SetString("SMALL_LEVEL_DATA", "1_1:1,1,x;nonsense;9_9:1,1,3;1_2:1,1;1_3:1,1,2");
			var config = new ConfigManager();
			Assert.True(config.IsSmallLevelFinish(1, 1));
			Assert.Equal(0, config.GetSmallLevelStarCount(1, 1));
			Assert.False(config.smallLevelData["1_2"].isUnlocked);
			Assert.Equal(2, config.GetSmallLevelStarCount(1, 3));
		}

		[Fact]
		public void PurchasesUnlockAndSingleValuesSave()
		{
			var config = new ConfigManager();
			// Buying a single chapter opens the chapter and its first level.
			config.UnlockPurchasedBigLevel(3);
			Assert.True(config.bigLevelData["3"].isUnlocked && config.smallLevelData["3_1"].isUnlocked);
			config.UnlockPurchasedAllLevels();
			config.SaveAndSerialize(EPlayerPrefEnum.SOUND_VOLUME, 0f);

			PlayerPrefs.Reload();
			var reloaded = new ConfigManager();
			Assert.Equal(0f, reloaded.soundVolume);
			Assert.True(reloaded.smallLevelData.Values.All(l => l.isUnlocked));
		}

		[Fact]
		public void AfterLevelTenComesTheNextChaptersFirstLevel()
		{
			GlobalManager.Init();
			// Setting the level to 9 directly means the first move lands on 1-10 and the second
			// crosses into chapter 2.
			GlobalManager.curSmallLevelNum = 9;
			GlobalManager.GotoNextLevel();
			Assert.Equal("Level1-10", GlobalManager.curLevelName);
			GlobalManager.GotoNextLevel();
			Assert.Equal("Level2-1", GlobalManager.curLevelName);
			Assert.Equal(1, GlobalManager.curSmallLevelNum);
		}

		[Fact]
		public void WindowsShowOneAtATimeAndGoBack()
		{
			KMUIWindow.InitAll();
			var a = new GameObject("A");
			var b = new GameObject("B");
			KMUIWindow.Add(a);
			KMUIWindow.Add(b);
			KMUIWindow.HideAll();
			KMUIWindow.Show("A");
			KMUIWindow.Show("B");
			Assert.True(b.activeSelf && !a.activeSelf);
			// GoBack hides the current window and shows the one shown before it.
			KMUIWindow.GoBack();
			Assert.True(a.activeSelf && !b.activeSelf);
			KMUIWindow.Hide("A");
			Assert.False(a.activeSelf);
			// An unknown name leaves no window shown.
			KMUIWindow.Show("Missing");
			Assert.False(a.activeSelf || b.activeSelf);
		}

		[Fact]
		public void DialogShowsUnderItsRootAndOkClosesThenCallsBack()
		{
			// The dialog prefab is built by hand so that the installer has a text field and an OK
			// button to bind.
			var root = new GameObject("Dialog_Root", typeof(RectTransform));
			GameObject prefab = Engine.CreatePrefab("Dialog");
			var message = new GameObject("txtMessage");
			message.transform.SetParent(prefab.transform);
			var ok = new GameObject("btnOK");
			ok.transform.SetParent(prefab.transform);
			var view = prefab.AddComponent<KMUIDialog>();
			view.txtMessage = message.AddComponent<Text>();
			view.btnOK = ok.AddComponent<Button>();

			var installer = new GameObject("Installer").AddComponent<KMUIDialogInstaller>();
			installer.dialogPrefab = prefab;
			installer.dialogParentTrans = (RectTransform)root.transform;
			installer.Container = new DiContainer();
			installer.InstallBindings();

			int calls = 0;
			var factory = installer.Container.Resolve<KMUIDialog.Factory>();
			KMUIDialog dialog = factory.Create(EKMDialogType.OK, "Hello", () => calls++);
			// A null callback is allowed, and OK must still close the dialog.
			KMUIDialog plain = factory.Create(EKMDialogType.OK, "Plain", null);
			Assert.Same(root.transform, dialog.transform.parent);
			Assert.Equal("Hello", dialog.txtMessage.text);

			dialog.btnOK.OnPointerClick(new PointerEventData());
			plain.btnOK.OnPointerClick(new PointerEventData());
			// Unity destroys objects at the end of a frame, so the frame must run before checking
			// that the dialogs are gone.
			Engine.Frame();
			Assert.Equal(1, calls);
			// Destroyed Unity objects compare equal to null through Unity's overloaded equality.
			Assert.True(dialog == null && plain == null);
			Assert.Equal(0, root.transform.childCount);
		}
	}
}
