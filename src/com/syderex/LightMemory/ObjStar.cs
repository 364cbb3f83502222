/*
 * Collects a star when the Player touches it. The star flies toward a point right of and above the
 * camera while spinning and fading, and a sound plays. Then GameManager is credited and the star
 * is destroyed.
 */
using UnityEngine;
using Zenject;
using System.Collections;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 星星物件（收集到）
	/// </summary>
	public class ObjStar : MonoBehaviour
	{
		[Inject]
		private GameManager im_GameManager;
		[Inject]
		private SoundManager im_SoundManager;
		private bool isCollected;

		void OnTriggerEnter(Collider other) {

			// The flag blocks repeat collection from further trigger entries while the animation
			// runs.
			if(isCollected)
			{
				return;
			}

			if(other.gameObject.CompareTag("Player")){
				isCollected = true;

				Vector3 targetPos = Camera.main.transform.position + new Vector3(15f,8,0f);
				iTween.MoveTo(gameObject, targetPos, 1.6f);
				iTween.RotateBy(gameObject, iTween.Hash("z",1f, "time" ,1f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
				iTween.FadeTo(gameObject,iTween.Hash("alpha",0,"time" ,1f));
				
				im_SoundManager.PlaySound(ESoundFX.sound_getstar);
				StartCoroutine(WaitAndUpdateStar());
			}
		}

		//等待移動到固定x位置，做淡出隱藏動作
		IEnumerator WaitAndUpdateStar()
		{
			yield return new WaitForSeconds(0.5f);
			im_GameManager.GetAStar();
			// Credit comes 0.5 s after pickup and removal 0.2 s later, before the 1.6 s move ends.
			GameObject.Destroy(gameObject,0.2f);
		}
	}
}
