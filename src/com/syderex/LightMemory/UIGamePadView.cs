/*
 * Holds the in-game control pad references: the pause, light-up, move and jump buttons, the key
 * images and the level name text.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 遊戲畫面控制板
	/// </summary>
	public class UIGamePadView : MonoBehaviour
	{
		public Button btnPause;
		public Button btnLightUp;
		public Button btnMoveLeft;
		public Button btnMoveRight;
		public Button btnJump;
		public Image imgKey;
		public Image imgKeyNotification;
		public Text txtLevelName;
	}

}
