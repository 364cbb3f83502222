/*
 * Gathers the menu UI: the parent transform for menu screens and one reference to each screen,
 * from the earphone suggestion and main menu to settings.
 */
using UnityEngine;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 選單，主要UI畫面
	/// </summary>
	public class UIMenuGlobalView : MonoBehaviour
	{
		public Transform menuUIParentObj;
		public UIMenu00UseEarPhoneSuggestionView menu00EarPhoneSuggestionView;
		public UIMenuMainView menuMainView;
		public UIMenuBigLevelView menuBigLevelView;
		public UIMenuSmallLevelView menuSmallLevelView;
		public UIMenuIAPStoreView menuIAPStoreView;
		public UIMenuAboutUsView menuAboutUsView;
		public UIMenuSettingsView menuSettingsView;

	}
}
