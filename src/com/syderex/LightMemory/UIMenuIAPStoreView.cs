/*
 * Holds the store screen's back, unlock-all-levels, remove-ads and restore buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// IAPStore界面
	/// </summary>
	public class UIMenuIAPStoreView : MonoBehaviour
	{
		public Button btnBack;
		public Button btnIAPUnlockAllLevels;
		public Button btnRemoveAds;
		public Button btnIAPRestore;
	}
}
