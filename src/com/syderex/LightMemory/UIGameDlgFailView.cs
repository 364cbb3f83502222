using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// L03 游戏失败（挑战失败 重新开始）
	/// </summary>
	public class UIGameDlgFailView : MonoBehaviour
	{
		/// <summary>
		/// Menu and restart buttons only. This class adds no listeners.
		/// </summary>
		public Button btnMenu;
		public Button btnRefresh;
	}
}
