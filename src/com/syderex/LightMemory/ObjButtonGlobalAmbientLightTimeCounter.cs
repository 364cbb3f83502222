/*
 * A timed light button. The first "Player" or "TouchableObj" collider to stay in the trigger area
 * turns the global ambient light on through GameManager for timeOfLightOn seconds and spawns a HUD
 * circle counter at this position for the same duration. Update counts the time down; once the
 * time drops below zero, it turns the light off, plays the button sound and the "off" animation,
 * and rearms the button. Leaving the area does not end the timer.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	public class ObjButtonGlobalAmbientLightTimeCounter : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

        #endregion


		#region Unity editor Variables
        /// <summary>
        /// Seconds the light stays on after a press; the same value is passed to the HUD counter as
        /// its duration.
        /// </summary>
        public float timeOfLightOn = 5f;

		// Trigger Area
		public Collider triggerArea;	

		// Lighting on time prefab: circle ring..

		public GameObject hudCounterPrefab;
        #endregion

		#region Class Variables

		private bool isButtonPressed = false;
		private Animation mAnimation;
		
		// This parameter is for counting the lighting on time.
		private bool mIsTimeCounterOn = false;
		// count the time.
		private float mTimeCounterVal = 0;

		#endregion

		
		
		
		#region life cycle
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
			if (!isButtonPressed && !mIsTimeCounterOn)
			{
				im_SoundManager.PlaySound(ESoundFX.sound_button);
				isButtonPressed = true;
				mIsTimeCounterOn = true;
				mTimeCounterVal = timeOfLightOn;

				mAnimation.Play("on");

                OperateControlObjs(true);

                /////////////////////////////////
                // hud
                GameObject obj_hud = GameObject.Instantiate(hudCounterPrefab);
                UIHUD_CircleTimeCounter hudCounter = obj_hud.GetComponent<UIHUD_CircleTimeCounter>();
                hudCounter.Init(transform.position, timeOfLightOn);
            }

		}
		void _onTriggerExit( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			if (!other.CompareTag("Player") && !other.CompareTag("TouchableObj"))
                return;

		}
		#endregion
        #region Private Methods

        private void OperateControlObjs(bool isOnOff)
        {
            im_GameManager.TurnAmbientLight(isOnOff, false);
        }
        #endregion

        #region Private Methods

		// Update is called once per frame
		void Update () 
		{
			//////////////////////////////////////////
			// count the lighting on time.
			//////////////////////////////////////////
			if (mIsTimeCounterOn)
			{
				// For example, with timeOfLightOn at 5 and 60 fps, about 300 frames pass before
				// the value goes negative; the check below then runs in that same frame.
				mTimeCounterVal -= Time.deltaTime;

			}
			//////////////////////////////////////////
			// handling lighting off
			//////////////////////////////////////////
			if (mTimeCounterVal < 0)
			{
				mIsTimeCounterOn = false;
				mTimeCounterVal = 0;
				/////////////////////////////////////
				// operate the controlled objs in one call (light off)
				/////////////////////////////////////
				OperateControlObjs(false);

				im_SoundManager.PlaySound(ESoundFX.sound_button);
				isButtonPressed = false;
				mAnimation.Play("off");

                OperateControlObjs(false);
				
			}
		}
		
		#endregion

	}
}
