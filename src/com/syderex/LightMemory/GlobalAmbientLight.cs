/*
 * A scene light object that applies its inspector-set on/off state at Start and hands its
 * GameObject to the injected GameManager through SetupAmbientLight. TurnOnLightGradually resets
 * the LightSprite colour to fully transparent white, then starts a coroutine that raises the alpha
 * step by step.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Light2D;
using Zenject;

namespace com.syderex.LightMemory
{
	public class GlobalAmbientLight : MonoBehaviour
	{
		#region Class Injects

        [Inject]
        private GameManager im_GameManager;

		#endregion


		#region Class Variables

        public bool isLightOn;

		#endregion


		#region Life Cycle Control

        // Use this for initialization
		void Start () 
		{
            // Deactivating the object here does not stop the rest of Start, so the GameManager
            // still receives the object when isLightOn is false.
            gameObject.SetActive(isLightOn);
			im_GameManager.SetupAmbientLight(gameObject);
            Debug.Log(" ======== Global Ambient Light Init................");

		}
				
		#endregion


        #region Public Method

        public void TurnOnLightGradually()
        {
            LightSprite lightSprite = GetComponent<LightSprite>();
            if (lightSprite != null)
            {
                // Update the light color
                lightSprite.Color = new Color(1, 1, 1, 0);
                StartCoroutine(ChangeLightSpriteAlphaGradually(lightSprite));
            }
        }
        private IEnumerator ChangeLightSpriteAlphaGradually(LightSprite lsp)
        {
            float cur_a = 0;
            // Alpha rises by 1/256 per step until it reaches 120/256, about 0.47. That takes 120
            // waits of at least 0.01 s each, and each wait lasts at least one frame, so at 60 fps
            // the fade takes about 2 seconds.
            while (cur_a < 120f)
            {
                yield return new WaitForSeconds(0.01f);
                cur_a += 1;
                lsp.Color = new Color(1, 1, 1, cur_a /256f);
            }
        }

        #endregion
	}
}
