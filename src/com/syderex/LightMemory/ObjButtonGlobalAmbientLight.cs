/*
 * A pressure button for the global ambient light. While a "Player" or "TouchableObj" collider
 * stays in the trigger area, it plays the "on" animation and asks GameManager to turn the ambient
 * light on. When such a collider exits, it plays "off" and turns the light off. Button sounds are
 * limited to one every half second.
 */
using UnityEngine;
using Zenject;
using com.syderex.Helper;

namespace com.syderex.LightMemory
{
	public class ObjButtonGlobalAmbientLight : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

        #endregion
		#region Unity editor Variables

		public Collider triggerArea;	

		#endregion
		#region Class Variables

		private bool isButtonPressed = false;
		private Animation mAnimation;

		private GameObject mCurLight;


        private float lastPlaySoundAt = 0;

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
			// The stay event, not the enter event, drives the press; isButtonPressed makes the
			// press happen once even though stay fires on every physics step.
			if (!other.CompareTag("Player") && !other.CompareTag("TouchableObj"))
				return;
			
			// Player is with in this pivot point area!
			if (!isButtonPressed)
			{
                PlayButtonSound();
				isButtonPressed = true;
				mAnimation.Play("on");

                OperateControlObjs(true);
			}

		}
		void _onTriggerExit( GameObject pTriggerObj, UnityEngine.Collider other )
		{
			// Any qualifying exit releases the button, even if another qualifying collider remains
			// inside; that collider's next stay event presses the button again.
			if (!other.CompareTag("Player") && !other.CompareTag("TouchableObj"))
				return;

            PlayButtonSound();
            isButtonPressed = false;
			mAnimation.Play("off");

            OperateControlObjs(false);
		}
		#endregion

        #region Private Methods

        private void OperateControlObjs(bool isOnOff)
        {
            im_GameManager.TurnAmbientLight(isOnOff, false);
        }

        private void PlayButtonSound()
        {
            // For example, with a press at 3.0 s and a release at 3.3 s, the release is silent
            // because only 0.3 s has passed.
            if ( (Time.time - lastPlaySoundAt) < 0.5f)
                return;

            lastPlaySoundAt = Time.time;

            im_SoundManager.PlaySound(ESoundFX.sound_button);
        }
        #endregion
	}
}
