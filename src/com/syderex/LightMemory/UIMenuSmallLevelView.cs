/*
 * Holds the small-level menu's back button, big-level title, star total text, and the parent
 * object for its item views.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 小关卡选单 （一个大关卡，三个小关卡；搭配此layout介面）
	/// </summary>
	public class UIMenuSmallLevelView : MonoBehaviour
	{
		public Button btnBack;
		public Text txtLevelBigTitle;
		public GameObject uiSmallLevelParentObj;
		public Text txtAllStarCount;
	}
}
