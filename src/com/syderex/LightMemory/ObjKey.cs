using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 鑰匙物件（收集到）
	/// </summary>
	public class ObjKey : MonoBehaviour
	{
		[Inject]
		private GameManager im_GameManager;
		[Inject]
		private SoundManager im_SoundManager;
		private bool isCollected;

		void OnTriggerEnter(Collider other) {

			// Taken once: a second overlap before the key is gone does nothing.
			if(isCollected)
			{
				return;
			}

			if(other.gameObject.CompareTag("Player")){
				isCollected = true;

				im_SoundManager.PlaySound(ESoundFX.sound_getkey);
				im_GameManager.GetKey();
				GameObject.Destroy(gameObject);
			}
		}
	}
}
