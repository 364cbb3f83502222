/*
 * Moves platformObj back and forth between its starting position and that position plus
 * moveOffset, taking oneTripTime seconds each way. The motion is driven by level time rather than
 * accumulated frame deltas, so the position depends only on the clock.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
    public class ObjLightMovingPingPong : MonoBehaviour
    {
        #region Class Injects

        [Inject]
        GameManager im_GameManager;

        #endregion

        #region Unity editor Variables

        public GameObject platformObj;

		public Vector3 moveOffset;

        public float oneTripTime = 1;

        #endregion
        #region Class Variables

        private Vector3 mOriginalPos;
        private Rigidbody rigidObj;

        private float mSpeed = 0.1f;

        private bool canMove = true;
        #endregion

        #region life cycle

        // Use this for initialization
        void Awake()
        {
            mOriginalPos = platformObj.transform.position;
            rigidObj = platformObj.GetComponent<Rigidbody>();
        }

        void Start()
        {
            platformObj.transform.position = mOriginalPos;
            // oneTripTime must not be zero. For example, a value of 2 gives a speed of 0.5, so t
            // goes from 0 to 1 in two seconds and back in two more.
            mSpeed = 1 / oneTripTime;
            Debug.Log("originalPos pos is: " + mOriginalPos);
        }
		
		// Update is called once per frame
		void Update () 
		{
            float t = Mathf.PingPong(Time.timeSinceLevelLoad * mSpeed, 1.0f);
            // A linear blend: t = 0 is the starting position and t = 1 is the start plus
            // moveOffset, so at t = 0.25 the platform is a quarter of the way along.
            platformObj.transform.position = (mOriginalPos * (1.0f - t)) + ((mOriginalPos + moveOffset) * t);

		}
		void SetCanMove(bool b)
		{
			canMove = b;
		}
        void OnDrawGizmos()
        {
            Gizmos.DrawLine(transform.position, transform.position + moveOffset);
        }
		#endregion


	
		
	}
}
