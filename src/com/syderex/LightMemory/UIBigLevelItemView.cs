/*
 * Holds the UI references for one big-level entry: its button, number text, star-count box, and
 * the lock box with its required key count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 大關卡內容物件，用於編排
	/// </summary>
	public class UIBigLevelItemView : MonoBehaviour
	{
		public Button btnBigLevel;
		public Text txtBigLevelNum;
		public bool isInited;
		public GameObject starCountBox;
		public Text txtStarCount;//五顆星中獲得幾顆
		public GameObject lockAndRequireBox;
		public Text txtRequireKeyNum;
		public int bigLevelNum;
	}
}
