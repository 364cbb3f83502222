/*
 * Once anything enters platformTrigger, blinks the sprite and destroys this object after
 * disappearTime seconds. The trigger callback only arms the countdown; Update does the rest.
 */
using UnityEngine;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：碰到檢測平台，就會淡出
	/// </summary>
	public class ObjPlatformerHitDisappear : MonoBehaviour
	{

		public SpriteRenderer objRenderer;
		public GameObject platformTrigger;
		public float disappearTime=2;
		//等待時間中，閃爍效果的次數
		private bool mIsDisappearing;
		private int mBlinkCounter;
		private const int BLINK_INTERVAL = 30;
	
		// Use this for initialization
		void Start()
		{
			KMTriggerCollisionDetector.attach( platformTrigger, _onDoorTriggerEnter );
		}

		public void _onDoorTriggerEnter(GameObject pTrigger, Collider pCollider)
		{ 
			mIsDisappearing = true;
			mBlinkCounter = BLINK_INTERVAL;
		}

		// Update is called once per frame
		void Update()
		{
			if(mIsDisappearing){
				disappearTime-=Time.deltaTime;
				// Blinking counts frames, not seconds: the sprite toggles every 30 frames, so its
				// blink rate follows the frame rate.
				mBlinkCounter--;
				if(mBlinkCounter<=0){
					objRenderer.enabled = !objRenderer.enabled;
					mBlinkCounter = BLINK_INTERVAL;
				}
				if(disappearTime<=0){
					GameObject.Destroy(gameObject);
				}
			}
		}

	}
}
