/*
 * A level goal zone. Awake hides its effects, and Start registers its GameObject as
 * GameManager.objDestination. The trigger callbacks report a "Player"-tagged collider arriving or
 * leaving through GameManager.SetPlayerReachDest. SetDestFX shows or hides the goal effects and
 * adds the completion effect only when GameManager says the player has won.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	public class ObjDestination : MonoBehaviour
	{
		#region Class Injects

        [Inject]
		GameManager im_GameManager;

		#endregion

		#region Unity editor Variables

        // the light source object
        public GameObject destFX;
        public GameObject destFXPopup;

        public GameObject destCompleteFX;
        public GameObject destPoingLight;

		#endregion

		#region Class Variables
        /// <summary>
        /// Records whether arrival has already been reported, so enter and stay report true only
        /// once per visit; exit always reports false.
        /// </summary>
        private bool mIsPlayerReached = false;
        private bool mIsPlayerCompleted = false;

		#endregion


		#region life cycle

		// Use this for initialization
		void Awake () 
		{
            SetDestFX(false);
            destCompleteFX.SetActive(false);

		}


        void Start()
        {
            // Set the destGameobject in GameManager for global usage.
            im_GameManager.objDestination = gameObject;
        }

		void OnTriggerEnter(Collider other) 
		{

            if (other.gameObject.CompareTag("Player") && (!mIsPlayerReached))
            {
                mIsPlayerReached = true;
                im_GameManager.SetPlayerReachDest(true);
            }
		}
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                mIsPlayerReached = false;
                im_GameManager.SetPlayerReachDest(false);
            }
        }

        /// <summary>
        /// Stay reports arrival whenever the flag is false while the player is inside, for example
        /// when the player is already overlapping the zone without an enter event having set the
        /// flag.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.CompareTag("Player")) 
            {
                if (!mIsPlayerReached)
                {
                    mIsPlayerReached = true;
                    im_GameManager.SetPlayerReachDest(true);
                }
            }
        }

        #region Public Methods

        // called by GameManager to setup the dest light source; the complete effect shows once won.
        public void SetDestFX(bool is_show)
        {
            destFX.SetActive(is_show);
            destFXPopup.SetActive(is_show);
            // The completion effect needs both is_show and isPlayerWin; with is_show false, all
            // three effects are turned off.
            destCompleteFX.SetActive(is_show && im_GameManager.isPlayerWin);

            if (is_show)
            {
                // The scale is set only when showing, so hiding leaves the light at (3, 6, 3).
                destPoingLight.transform.localScale = new Vector3(3f, 6f, 3f);
            }
        }


        #endregion

		#endregion

	}
}
