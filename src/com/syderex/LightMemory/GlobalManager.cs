using UnityEngine.SceneManagement;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// Where the player is, for every scene: the current chapter and level, and the window the menu
	/// opens on when the player comes back from a level.
	/// </summary>
	public static class GlobalManager
	{
		public const string MENU_SCENE_NAME = "Menu";

		public static string curLevelName;
		public static int curBigLevelNum;
		public static int curSmallLevelNum;
		public static bool isFromMenuScene;
		public static bool isLoadedLevelUI;
		public static EBackToMenuType curBackToMenuType;
		public static int purchasedBigLevelNum;

		/// <summary>
		/// Start values: chapter 1, level 1, the menu opening on its main window.
		/// </summary>
		public static void Init()
		{
			curBigLevelNum = 1;
			curSmallLevelNum = 1;
			purchasedBigLevelNum = 1;
			curLevelName = GetCurLevelName();
			isFromMenuScene = false;
			isLoadedLevelUI = false;
			curBackToMenuType = EBackToMenuType.None;
		}

		/// <summary>
		/// The scene name of the current level, e.g. "Level1-1".
		/// </summary>
		public static string GetCurLevelName()
		{
			return string.Format("Level{0}-{1}", curBigLevelNum, curSmallLevelNum);
		}

		public static void GotoGameScene()
		{
			SceneManager.LoadScene(curLevelName);
		}

		public static void GotoMenuScene(EBackToMenuType back_to_menu_type)
		{
			curBackToMenuType = back_to_menu_type;
			SceneManager.LoadScene(MENU_SCENE_NAME);
		}

		/// <summary>
		/// After level 10 comes level 1 of the next chapter.
		/// </summary>
		public static void GotoNextLevel()
		{
			curSmallLevelNum++;
			if (curSmallLevelNum > ConfigManager.SMALL_LEVEL_COUNT) {
				curBigLevelNum++;
				curSmallLevelNum = 1;
			}
			curLevelName = GetCurLevelName();
			GotoGameScene();
		}
	}
}
