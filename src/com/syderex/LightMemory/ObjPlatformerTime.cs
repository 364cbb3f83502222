/*
 * Cycles a platform between shown and hidden: after timeOfStartDelay it appears, stays for
 * liveTime seconds, hides for hiddenTime seconds, and repeats. DelayAndStart gates Update through
 * mIsDelaying. ShowHideObject both flips the state and zeroes mCurTimeCounter, so each phase is
 * timed from its own start.
 */
using UnityEngine;
using System.Collections;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：時間到就會隱藏
	/// </summary>
	public class ObjPlatformerTime : MonoBehaviour
	{
		public GameObject platformObj;
		public float timeOfStartDelay;
		public float liveTime;
		public float hiddenTime;
		private Vector3 originalPos;
		private float mCurTimeCounter;
		private bool mShowHideStatus = true;
		private bool mIsDelaying = true;

		void Awake(){
			originalPos = platformObj.transform.position;
		}

		// Use this for initialization
		void Start()
		{
			platformObj.transform.position = originalPos;//恢復初始位置
			StartCoroutine(DelayAndStart());
		}

		//等待一定時間後，開始動作
		IEnumerator DelayAndStart()
		{
			mIsDelaying = true;
			ShowHideObject(false);
			yield return new WaitForSeconds(timeOfStartDelay);
			mIsDelaying = false;
			ShowHideObject(true);
		}

		// Update is called once per frame
		void Update()
		{
			if(mIsDelaying){
				return;
			}
			mCurTimeCounter+=Time.deltaTime;
			// For example, liveTime 3 and hiddenTime 1 give 3 s visible, then 1 s hidden.
			if(mShowHideStatus){
				if(mCurTimeCounter>liveTime){
					//關閉
					ShowHideObject(false);
				}
			}else{
				if(mCurTimeCounter>hiddenTime){
					//打開
					ShowHideObject(true);
				}
			}
		}
		
		private void ShowHideObject(bool is_show){
			mShowHideStatus = is_show;
	        platformObj.gameObject.GetComponent<SpriteRenderer>().enabled=mShowHideStatus;
			if(!mShowHideStatus){
				// A hidden platform's collider becomes a trigger, so it no longer blocks bodies
				// but still reports overlaps.
				platformObj.GetComponent<BoxCollider>().isTrigger=true;
			}else{
				platformObj.GetComponent<BoxCollider>().isTrigger=false;
			}
			mCurTimeCounter=0;
		}

		private void OnDrawGizmos() {
			if(null != platformObj) {
				Gizmos.DrawWireSphere(platformObj.transform.position, 0.4f);
			}
		}
	}
}
