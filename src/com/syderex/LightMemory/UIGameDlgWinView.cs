using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// L04 过关界面 三个星
	/// </summary>
	public class UIGameDlgWinView : MonoBehaviour
	{
		/// <summary>
		/// Menu, next-level and restart buttons. This class adds no listeners.
		/// </summary>
		public Button btnMenu;
		public Button btnNextLevel;
		public Button btnRefresh;
	}
}
