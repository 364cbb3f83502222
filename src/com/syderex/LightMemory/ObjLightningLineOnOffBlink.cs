/*
 * Blinks a LightningLine and its sound: the line is off during timeOfStartDelay, then comes on and
 * alternates between timeOfLightOn seconds lit and timeOfLightOff seconds dark. DelayAndStart sets
 * mIsDelaying, which Update checks before counting down. Update also stops entirely while
 * GameManager is not playing, so the cycle freezes then.
 */
using UnityEngine;
using Zenject;
using System.Collections;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用打雷障礙物啟動腳本：打開/關閉 目標物體
	/// </summary>
	public class ObjLightningLineOnOffBlink : MonoBehaviour
	{
		public float timeOfLightOn = 2;
		public float timeOfLightOff = 2;
		public GameObject controlObjs;
		public float timeOfStartDelay;
		private bool mIsDelaying = true;
		private float mTimeCounterVal;
		private bool mCurBlinkOnOff;
		private AudioSource mAudioLightning;

		[Inject]
		private GameManager im_GameManager;


		/// <summary>
		/// Seeds the countdown with timeOfLightOn, since the line comes on lit after the start
		/// delay.
		/// </summary>
		void Start()
		{
			//雷射音效
			mAudioLightning = GetComponent<AudioSource>();

			mTimeCounterVal = timeOfLightOn;
			StartCoroutine(DelayAndStart());
		}

		//等待一定時間後，開始動作
		IEnumerator DelayAndStart()
		{
			mIsDelaying = true;
			mCurBlinkOnOff = false;
			OperateControlObjs(mCurBlinkOnOff);
			yield return new WaitForSeconds(timeOfStartDelay);
			mIsDelaying = false;
			mCurBlinkOnOff = true;
			OperateControlObjs(mCurBlinkOnOff);
		}

		void Update()
		{
			if(!im_GameManager.isPlaying){
				return;
			}
			if(mIsDelaying){
				// While the delay runs, the off state is reapplied every frame.
				OperateControlObjs(mCurBlinkOnOff);
				return;
			}

			mTimeCounterVal-=Time.deltaTime;
			// Flip the state and reload the countdown for it; for example, with 2 and 3 the line
			// stays lit 2 s, then dark 3 s, and so on.
			if(mTimeCounterVal<0){
				mCurBlinkOnOff = !mCurBlinkOnOff;
				OperateControlObjs(mCurBlinkOnOff);
				if(mCurBlinkOnOff){
					mTimeCounterVal = timeOfLightOn;
				}else{
					mTimeCounterVal = timeOfLightOff;
				}
			}
		}

		private void OperateControlObjs(bool isOnOff)
		{
			if(controlObjs==null){
				return;
			}
	        // Does nothing when controlObjs is unset or has no LightningLine.
	        LightningLine lightningLine = controlObjs.GetComponent<LightningLine>();
			if(lightningLine==null){
				return;
			}
			//雷射
			lightningLine.SetOnOff(isOnOff);
			if(isOnOff){
				mAudioLightning.Play();
			}else{
				mAudioLightning.Stop();
			}
		}
	}

}
