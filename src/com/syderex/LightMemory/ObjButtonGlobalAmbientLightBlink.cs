using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// One press lights the ambient light for 10 s, toggling it every second from the start, then
	/// switches it off.
	/// </summary>
	public class ObjButtonGlobalAmbientLightBlink : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

        #endregion
		#region Unity editor Variables

		// lighting on time lasting 10 seconds.
		private const float TIME_OF_LIGHT = 10f;
		// on/off interval 1 second
		private const float TIME_OF_BLINK_INTERVAL = 1f;

		// Trigger Area
		public Collider triggerArea;
        #endregion

		#region Class Variables

		private bool isButtonPressed = false;
		private Animation mAnimation;
		
		// This parameter is for counting the lighting on time.
		private bool mIsTimeCounterOn = false;
		// count the time.
		private float mTimeCounterVal = 0;

		// used for time blinking.
		private float mTimeBlinkCounterVal  = 0;
		// record current light on/off state.
		private bool mCurBlinkOnOff = false;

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
			if (!isButtonPressed && (!mIsTimeCounterOn))
			{
				im_SoundManager.PlaySound(ESoundFX.sound_button);
				isButtonPressed = true;
				mIsTimeCounterOn = true;
				// Both counters restart and the blink begins lit, so the first toggle, to off,
				// comes about 1 s after the press.
				mTimeCounterVal = TIME_OF_LIGHT;
				mTimeBlinkCounterVal = TIME_OF_BLINK_INTERVAL;
				mCurBlinkOnOff = true;
				mAnimation.Play("on");

                OperateControlObjs(true);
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
				// The countdown only runs while the light is on.
				mTimeCounterVal -= Time.deltaTime;

				// make the lighting blinking in some time before lighting off
				mTimeBlinkCounterVal -= Time.deltaTime;
				// Any overshoot is dropped, so each blink phase lasts at least one second.
				if (mTimeBlinkCounterVal < 0)
				{
					mTimeBlinkCounterVal = TIME_OF_BLINK_INTERVAL;
					// inverse current light on/off state, then call the real on/off operation function
					mCurBlinkOnOff = !mCurBlinkOnOff;
					OperateControlObjs(mCurBlinkOnOff);
				}
			}

			//////////////////////////////////////////
			// handling lighting off
			//////////////////////////////////////////
			if (mTimeCounterVal < 0)
			{
				// stop the counter.
				mIsTimeCounterOn = false;
				// This is reset to 0 while the test is < 0, so this branch runs once per timeout.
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
