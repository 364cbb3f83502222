/*
 * Slides a platform back and forth between its start position and start plus moveOffset, with each
 * one-way trip taking oneTripTime seconds. Motion stops while scene objects are paused.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：平台上下左右來回改變 (Ping Pong)
	/// </summary>
	public class ObjPlatformerPingPong : MonoBehaviour
	{
		public GameObject platformObj;
		[PreFabOverride]
		public Vector3 moveOffset;
		public float oneTripTime=1;
		[Inject]
		private GameManager im_GameManager;
		private Vector3 mOriginalPos;
		private Rigidbody rigidObj;
		
	
		private float mSpeed = 0.1f;
		private bool mCanMove = true;
		
		
		void Awake()
		{
			mOriginalPos = platformObj.transform.position;
			rigidObj = platformObj.GetComponent<Rigidbody>();
		}

		// Use this for initialization
		void Start ()
		{
			platformObj.transform.position = mOriginalPos;
			mSpeed = 1f/oneTripTime;
			Debug.Log("originalPos pos is: "+mOriginalPos);
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(im_GameManager.isSceneObjPausing){
				return;
			}
			// PingPong runs from 0 to 1 and back. For example, oneTripTime 2 gives fValue 0.5
			// after 1 s (halfway), 1 after 2 s (at the offset end) and 0 again after 4 s.
			float fValue = Mathf.PingPong(Time.timeSinceLevelLoad * mSpeed, 1f);
			platformObj.transform.position = mOriginalPos * (1-fValue) + (mOriginalPos+moveOffset) * fValue;
		}


		private void SetCanMove(bool b){
			mCanMove = b;
		}
		
		private void OnDrawGizmos(){
			Gizmos.DrawLine(transform.position,transform.position+moveOffset);
		}
	}
}
