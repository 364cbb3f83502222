/*
 * Holds the main menu's start and about-us buttons and the sound toggle.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 主内容
	/// </summary>
	public class UIMenuMainView : MonoBehaviour
	{
		public Button btnStart;
		public Button btnAboutUs;
		public Toggle tglSound;
	}

}
