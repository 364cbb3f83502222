/*
 * Holds the rate-us dialog's OK and later buttons for other code to wire.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// A04 進入SELECT時才顯示的評價我們對話視窗
	/// </summary>
	public class UIGameDlgRateUsView : MonoBehaviour
	{
		public Button btnOK;
		public Button btnLater;
	}
}
