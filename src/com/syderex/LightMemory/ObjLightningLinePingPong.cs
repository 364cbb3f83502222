/*
 * Swings a lightning object back and forth between its start position and start plus moveOffset,
 * with each one-way trip taking oneTripTime seconds.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用打雷障礙物啟動腳本(Ping Pong)
	/// </summary>
	public class ObjLightningLinePingPong : MonoBehaviour {
		public GameObject lightningObj;
		[PreFabOverride]
		public Vector3 moveOffset;
		public float oneTripTime=1;
		[Inject]
		private GameManager im_GameManager;
		private Vector3 mOriginalPos;
		private Rigidbody mRigidObj;
		private float mSpeed = 0.1f;
		private bool mCanMove = true;
		
		[ExecuteInEditMode]
		void Awake(){
			mOriginalPos = lightningObj.transform.position;
			mRigidObj = lightningObj.GetComponent<Rigidbody>();
			// For example, oneTripTime 2 gives mSpeed 0.5, so the phase reaches 1 after 2 s.
			mSpeed = 1f/oneTripTime;
		}

		// Use this for initialization
		void Start () {
			lightningObj.transform.position = mOriginalPos;
			Debug.Log("originalPos pos is: "+mOriginalPos);
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(im_GameManager.isSceneObjPausing){
				return;
			}
			// Position follows time since level load rather than accumulated motion. After
			// isSceneObjPausing clears, the object goes where the clock says, not where it
			// stopped.
			float fValue = Mathf.PingPong( Time.timeSinceLevelLoad*mSpeed, 1.0f );
			lightningObj.transform.position = mOriginalPos * (1-fValue) + (mOriginalPos+moveOffset) * fValue;
		}


		private void SetCanMove(bool b){
			mCanMove = b;
		}
		
		private void OnDrawGizmos(){
			Gizmos.DrawLine(transform.position,transform.position+moveOffset);
		}
	}
}
