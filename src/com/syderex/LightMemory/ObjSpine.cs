/*
 * Fails the level when an object tagged Player enters this trigger, first playing the spike death
 * sound through the injected SoundManager.
 */
using UnityEngine;
using Zenject;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：骷顱尖頭
	/// </summary>
	public class ObjSpine : MonoBehaviour
	{
		[Inject]
		private GameManager im_GameManager;
		[Inject]
		private SoundManager im_SoundManager;

		//主角碰撞到障礙物
		void OnTriggerEnter(Collider other) {
			if(other.gameObject.CompareTag("Player")){

				im_SoundManager.PlaySound(ESoundFX.sound_deadpalus);
				im_GameManager.LevelFailed();
			}
		}
		
	}
}
