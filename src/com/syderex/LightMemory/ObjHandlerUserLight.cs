/*
 * A lever that toggles a local lamp. Awake spawns lightPrefab at this position plus lightPos and
 * hides it. Each "Player" or "TouchableObj" trigger entry made while the lever animation is idle
 * flips mHandleOnOff, plays "on" or "off" and the handle sound, and shows or hides the lamp one
 * second later. The delay runs as a coroutine on the shared AsyncProcessor, not on this object.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using com.syderex.Helper;

namespace com.syderex.LightMemory
{

	public class ObjHandlerUserLight : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

        [Inject]
        private AsyncProcessor mAsyncProcessor;

        #endregion


		#region Unity editor Variables
		/// <summary>
		/// indicate the lamp light source.
		/// </summary>
        [PreFabOverride]
		public Vector3 lightPos;

		/// <summary>
		/// trigger area.
		/// </summary>
		public GameObject triggerAreaObj;	

        public GameObject lightPrefab;
        #endregion
		#region Class Variables

        /// <summary>
        /// Starts false to match the hidden lamp, so the first pull turns the lamp on.
        /// </summary>
        private bool mHandleOnOff;
		private Animation mAnimation;

		private GameObject mCurLight;
        #endregion

		#region life cycle
        void Awake()
        {
            mCurLight = GameObject.Instantiate(lightPrefab, transform.position + lightPos, Quaternion.identity);
            mCurLight.SetActive(false);
        }
		// Use this for initialization
		void Start () 
		{
            // Only enter events are subscribed; null is passed for both the exit and stay
            // callbacks.
            KMTriggerCollisionDetector.attach(triggerAreaObj, _onTriggerEnter, null, null);
			mAnimation = triggerAreaObj.GetComponent<Animation>();
		}
		void _onTriggerEnter( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			if ((other.gameObject.tag == "Player") || 
                (other.gameObject.tag == "TouchableObj"))
			{
                // Entries that arrive while the lever animation plays are dropped, so each toggle
                // needs a fresh entry after the swing finishes.
                if (!mAnimation.isPlaying)
                {
                    if (mHandleOnOff)
                    {
                        mAnimation.Play("off");
                        OperateControlObjs(false);
                        mHandleOnOff = false;
                    }
                    else
                    {
                        mAnimation.Play("on");
                        OperateControlObjs(true);
                        mHandleOnOff = true;
                    }
                }
			}

		}
		#endregion

        #region Private Methods

        private void OperateControlObjs(bool isOnOff)
        {
            im_SoundManager.PlaySound(ESoundFX.sound_handle);
            // Because the coroutine runs on AsyncProcessor, the delayed change still happens even
            // if this object is disabled during that second.
            mAsyncProcessor.StartCoroutine(TurnOnOffLight(isOnOff));
        }
        private IEnumerator TurnOnOffLight(bool isOnOff)
        {
            yield return new WaitForSeconds(1f);
            mCurLight.SetActive(isOnOff);
        }
        #endregion
		#region Unity editor
		// for Debug Draw in editor.
		void OnDrawGizmos() 
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(transform.position + lightPos, 0.5f);
            
            Gizmos.color = Color.gray;
            Gizmos.DrawLine(transform.position, transform.position + lightPos);
		}
		#endregion
	}
}
