/*
 * Holds the settings screen's back button and its sound-effect and background-music sliders.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 設定界面
	/// </summary>
	public class UIMenuSettingsView : MonoBehaviour
	{
		public Button btnBack;
		public Slider sldSoundFX;
		public Slider sldBgMusic;
	}

	
}
