/*
 * A pressure button for a local lamp. Awake spawns lightPrefab at this position plus lightPos and
 * hides it. While a "Player" or "TouchableObj" collider stays in the trigger area, the lamp is
 * shown, the button sound plays and the "on" animation runs. When such a collider exits, the lamp
 * is hidden and the "off" animation plays. The global ambient light is never touched, and the
 * gizmos mark where the lamp appears.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	public class ObjButtonUserAmbientLight : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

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
		public Collider triggerArea;	

        public GameObject lightPrefab;
        #endregion
		#region Class Variables

		private bool isButtonPressed = false;
		private Animation mAnimation;

		private GameObject mCurLight;
        #endregion

		#region life cycle
        void Awake()
        {
            // The lamp is placed once, in world space, from the position at Awake, and is not
            // parented, so moving the button later leaves the lamp where it was.
            mCurLight = GameObject.Instantiate(lightPrefab, transform.position + lightPos, Quaternion.identity);
            mCurLight.SetActive(false);
        }
		// Use this for initialization
		void Start () 
		{
			KMTriggerCollisionDetector.attach(triggerArea.gameObject, _onTriggerEnter, _onTriggerExit, _onTriggerStay );
			mAnimation = triggerArea.GetComponent<Animation>();
		}
		void _onTriggerEnter( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			if ((other.gameObject.tag == "Player") || 
                (other.gameObject.tag == "TouchableObj"))
			{

			}

		}
		void _onTriggerStay( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			if (!other.CompareTag("Player") && !other.CompareTag("TouchableObj"))
                return;

			// Player is with in this pivot point area!
			if (!isButtonPressed)
			{
				im_SoundManager.PlaySound(ESoundFX.sound_button);
				isButtonPressed = true;
				mAnimation.Play("on");

                OperateControlObjs(true);
			}

		}
		void _onTriggerExit( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			if (!other.CompareTag("Player") && !other.CompareTag("TouchableObj"))
                return;

			im_SoundManager.PlaySound(ESoundFX.sound_button);
			isButtonPressed = false;
			mAnimation.Play("off");

            OperateControlObjs(false);
		}
		#endregion

        #region Private Methods

        private void OperateControlObjs(bool isOnOff)
        {
            mCurLight.SetActive(isOnOff);
        }
        #endregion
		#region Unity editor
		// for Debug Draw in editor.
		void OnDrawGizmos() 
		{
			Gizmos.color = Color.yellow;
			// lightPos is an offset, so in the editor the sphere and the line follow the button
			// wherever it is moved.
			Gizmos.DrawWireSphere(transform.position + lightPos, 0.5f);
            
            Gizmos.color = Color.gray;
            Gizmos.DrawLine(transform.position, transform.position + lightPos);
		}
		#endregion
	}
}
