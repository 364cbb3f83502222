/*
 * An electric ball that spins and, when the Player enters its trigger, fails the level with the
 * electric death sound.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：電球
	/// </summary>
	public class ObjThunderBall : BaseObjBehaviour
	{
		[Inject]
		private GameManager im_GameManager;
		[Inject]
		private SoundManager im_SoundManager;
		//主角碰撞到障礙物
		void OnTriggerEnter(Collider other) {
			if(other.gameObject.CompareTag("Player")){

				im_SoundManager.PlaySound(ESoundFX.sound_deadelectric);
				im_GameManager.LevelFailed();
			}
		}

		/// <summary>
		/// Rotates one degree per frame, so the spin speed follows the frame rate.
		/// </summary>
		private void Update() {
			//rotating trik
			this.transform.Rotate(0f,0f,1.0f);
		}
		
	}
}
