/*
 * Holds the about-us screen's back button and its external game link button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// Menu選單->關於我們內容畫面(外部連結)
	/// </summary>
	public class UIMenuAboutUsView : MonoBehaviour
	{
		public Button btnBack;
		public Button btn108GameLink;
	}

}
