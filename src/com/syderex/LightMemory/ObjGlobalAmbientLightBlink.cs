using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	/// <summary>
	///  This class controls the global ambient light.
	///   It will turn on/off the light in automatically timing control.
	/// </summary>
	public class ObjGlobalAmbientLightBlink : MonoBehaviour
	{
		#region Class Injects

        [Inject]
		GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

		#endregion

		#region Unity editor Variables
        public float timeOfLightOn = 2f;
        public float timeOfLightOff = 2f;

		#endregion
		#region Class Variables
		
		// count the time.
		private float mTimeCounterVal = 0;

		// used for time blinking.
		private bool mCurBlinkOnOff = false;

		#endregion
		#region life cycle

		// Use this for initialization
		void Start () 
		{
			// Starts off for timeOfLightOff, then alternates on for timeOfLightOn and off for
			// timeOfLightOff. With 2 and 2 it is off from 0 to 2 s and on from 2 to 4 s of play.
			mTimeCounterVal = timeOfLightOff;
			mCurBlinkOnOff = false;
			OperateControlObjs(mCurBlinkOnOff);
		}
		
		// Update is called once per frame
		void Update () 
		{
            // The countdown freezes while not playing and resumes where it stopped. The off state
            // from Start already applies before play.
            if (!im_GameManager.isPlaying)
                return;

			mTimeCounterVal -= Time.deltaTime;

            // Any overshoot is dropped, so each phase runs slightly longer than its setting, by up
            // to a frame.
            if (mTimeCounterVal < 0)
            {
                // inverse current light on/off state, then call the real on/off operation function
                mCurBlinkOnOff = !mCurBlinkOnOff;
                OperateControlObjs(mCurBlinkOnOff);

                if (mCurBlinkOnOff)
                {
                    mTimeCounterVal = timeOfLightOn;
                }
                else
                {
                    mTimeCounterVal = timeOfLightOff;
                }
            }


		}
		#endregion

        #region Private Methods

        private void OperateControlObjs(bool isOnOff)
        {
            im_GameManager.TurnAmbientLight(isOnOff, false);
        }
        #endregion


	}
}
