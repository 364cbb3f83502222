/*
 * Fires projectiles at a fixed interval. Each Update checks the elapsed game time; when more than
 * shootInterval seconds have passed, it plays the cannon sound and instantiates
 * objCannonProjPrefab through the DI container at projectileStartPos. It then hands the projectile
 * the start point, this transform, the speed and the orientation flag. Firing is skipped while
 * GameManager reports scene objects paused.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
    public class ObjCannon : MonoBehaviour
    {
        #region Class Injects
        [Inject]
        private GameManager im_GameManager;

        [Inject]
        private SoundManager im_SoundManager;

        [Inject]
        private DiContainer im_DiContainer;

        #endregion
        #region Unity editor Variables

        public float shootInterval = 5f;
        public float projectileSpeed = 3f;

        public GameObject objCannonProjPrefab;
        public Transform projectileStartPos;

        public bool isVerticle = false;

        #endregion


        #region Class Variables

        private float mLastShootTime; 

        #endregion
        #region life cycle

        // Use this for initialization
        void Start()
        {
            // Starting one interval in the past makes the first shot fire on the first Update
            // whose Time.time is above zero; for example, at 0.02 s, 0.02 - (-5) exceeds 5.
            mLastShootTime = -shootInterval;
        }

        // Update is called once per frame
        void Update()
        {
            // Time.time keeps running during a pause, so after a pause longer than shootInterval a
            // shot fires on the first unpaused frame.
            if (im_GameManager != null && im_GameManager.isSceneObjPausing)
                return;

            if ((Time.time - mLastShootTime) > shootInterval)
            {
                mLastShootTime = Time.time;

                // sound fx
                im_SoundManager.PlaySound(ESoundFX.sound_canon);

                // Instantiating through the container fills the projectile's injected fields.
                GameObject cannproj = im_DiContainer.InstantiatePrefab(objCannonProjPrefab);
                cannproj.transform.position = projectileStartPos.position;
                cannproj.GetComponent<ObjCannonProj>().InitProjectile(projectileStartPos.position, transform, projectileSpeed, isVerticle);
            }
        }
        #endregion
    }
}
