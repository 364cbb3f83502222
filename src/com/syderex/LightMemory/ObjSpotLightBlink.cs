/*
 * Toggles a spotlight object on and off while the game is playing. It starts off for lightOffTime
 * seconds, then alternates lightOnTime seconds on and lightOffTime seconds off. OperateControlObjs
 * applies each state and skips a missing spotLightObj.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用聚光燈啟動腳本：閃爍不停，閃爍時，打開/關閉 目標物體
	/// </summary>
	public class ObjSpotLightBlink : MonoBehaviour
	{
		[Inject]
		private GameManager im_GameManager;
		[Inject]
		private SoundManager im_SoundManager;

		public float lightOnTime = 2;
		public float lightOffTime = 2;
		private const float TIME_OF_LIGHT = 10;
		private const float TIME_OF_BLINK_INTERVAL = 1;
		private float mTimeCounterVal;
		private bool mCurBlinkOnOff;
		public GameObject spotLightObj;

		// Use this for initialization
		void Start()
		{
			mTimeCounterVal = lightOffTime;
			mCurBlinkOnOff = false;
			OperateControlObjs(mCurBlinkOnOff);
		}

		// Update is called once per frame
		void Update()
		{
			if(!im_GameManager.isPlaying){
				return;
			}
			mTimeCounterVal-=Time.deltaTime;
			// For example, with 2 and 2: dark from 0 to 2 s, lit from 2 to 4 s, then dark again.
			if(mTimeCounterVal<0){
				//time is up, reset value and flag
				mCurBlinkOnOff = !mCurBlinkOnOff;
				OperateControlObjs(mCurBlinkOnOff);
				if(mCurBlinkOnOff){
					mTimeCounterVal = lightOnTime;
				}else{
					mTimeCounterVal = lightOffTime;
				}
			}
		}

		private void OperateControlObjs(bool isOnOff)
		{
			if(spotLightObj != null) {
				spotLightObj.SetActive(isOnOff);
			}
		}

	}
}
