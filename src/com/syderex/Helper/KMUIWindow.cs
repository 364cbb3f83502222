using System.Collections.Generic;
using UnityEngine;

namespace com.syderex.Helper
{
	/// <summary>
	/// The windows of the current scene by name. One window is shown at a time by Show; the one it
	/// replaces is remembered for GoBack.
	/// </summary>
	public static class KMUIWindow
	{
		public static Dictionary<string, GameObject> allWindows = new Dictionary<string, GameObject>();

		private static string mCurWindowName;
		private static string mLastWindowName;

		public static void InitAll()
		{
			allWindows.Clear();
			mCurWindowName = null;
			mLastWindowName = null;
		}

		public static void Add(GameObject window)
		{
			allWindows[window.name] = window;
		}

		public static void Show(string window_name)
		{
			if (mCurWindowName != null && mCurWindowName != window_name) {
				SetShown(mCurWindowName, false);
				mLastWindowName = mCurWindowName;
			}
			SetShown(window_name, true);
			mCurWindowName = window_name;
		}

		public static void Hide(string window_name)
		{
			SetShown(window_name, false);
			if (mCurWindowName == window_name) {mCurWindowName = null;}
		}

		public static void HideAll()
		{
			foreach (GameObject window in allWindows.Values) {
				if (window != null) {window.SetActive(false);}
			}
			mCurWindowName = null;
		}

		/// <summary>
		/// Shows the window that the last Show replaced.
		/// </summary>
		public static void GoBack()
		{
			if (mLastWindowName != null) {Show(mLastWindowName);}
		}

		private static void SetShown(string window_name, bool is_shown)
		{
			GameObject window;
			if (allWindows.TryGetValue(window_name, out window) && window != null) {
				window.SetActive(is_shown);
			}
		}
	}
}
