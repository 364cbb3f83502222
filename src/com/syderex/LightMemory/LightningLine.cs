/*
 * Draws a jittering electric line from this object to target and fails the level on contact. Start
 * configures the LineRenderer and fits the BoxCollider along the dominant axis between the two
 * points. Update redraws the line with fresh random offsets every mLightInterval seconds of level
 * time. OnTriggerEnter plays the death sound and calls GameManager.LevelFailed when a
 * "Player"-tagged collider enters, and SetOnOff enables or disables the renderer and the collider
 * together.
 */
using UnityEngine;
using System;
using Zenject;
using com.syderex.Helper;

namespace com.syderex.LightMemory
{
	public class LightningLine : MonoBehaviour
	{
		#region Injects

        [Inject]
        GameManager im_GameManager;

        [Inject]
        SoundManager im_SoundManager;
        #endregion


		#region Unity editor Variables

		/// <summary>
		/// Number of line vertices. Lightning divides the path into count - 1 steps, so count needs
		/// to be at least 2.
		/// </summary>
		public int count = 40;
		public float startWidth = 0.1f;
		public float endWidth = 0.1f;

		public Material mat;
		public GameObject target;

        #endregion
		
		#region Class Variables

		private LineRenderer mLineRender;

		/// <summary>
		/// Redraw period in seconds; 0.1 gives about ten new jitter patterns per second.
		/// </summary>
		private float mLightInterval = 0.1f;
        private float mLightLastTime;

        private BoxCollider mCollider;

		#endregion
		 	


		#region life cycle

		// Use this for initialization
		void Start () {

			mLineRender = gameObject.GetComponent<LineRenderer>();

			mLineRender.material = mat;
			mLineRender.SetVertexCount(count);
			mLineRender.SetWidth(startWidth, endWidth);
            
            mCollider = GetComponent<BoxCollider>();
            SetColliderSize();
		}
		
		#endregion

        #region Collider
        /// <summary>
        /// Lays the collider along whichever axis separates the two ends more. For example, with
        /// the target 3 units below, the size is (0.4, 2.8, 1) and the center is (0, -1.5, 0), so
        /// the collider spans from -0.1 to -2.9 and trims 0.1 at each end. The horizontal case uses
        /// the full distance with no trim.
        /// </summary>
        private void SetColliderSize()
        {
            // target's position is on the relative of the owner
            float pos_x = target.transform.position.x - transform.position.x;
            float pos_y = target.transform.position.y - transform.position.y;
            float half = 0;
            if (Mathf.Abs(pos_y) > Mathf.Abs(pos_x))
            {
                mCollider.size = new Vector3(0.4f, Mathf.Abs(pos_y) - 0.2f, 1f);
                half = pos_y > 0 ? 0.5f : -0.5f;
                mCollider.center = new Vector3(0, half * Mathf.Abs(pos_y), 0);
            }
            else
            {
                mCollider.size = new Vector3(Mathf.Abs(pos_x), 0.4f, 1f);
                half = pos_x > 0 ? 0.5f : -0.5f;
                mCollider.center = new Vector3(half * Mathf.Abs(pos_x), 0, 0);

            }
        }
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                im_SoundManager.PlaySound(ESoundFX.sound_deadelectric, false);
                im_GameManager.LevelFailed();
            }
        }
	    #endregion

		#region Monobehaviour inherited methods

        void Update () 
        {	
            // Both times come from timeSinceLevelLoad, so redraws follow elapsed time rather than
            // frame count; at 30 fps a redraw happens roughly every third or fourth frame.
            if ((Time.timeSinceLevelLoad - mLightLastTime) > mLightInterval)
            {
                Lightning();
                mLightLastTime = Time.timeSinceLevelLoad;
            }

        }
        public void SetOnOff(bool on_off)
        {
            // Returns early before Start has cached the LineRenderer; in that case neither the
            // renderer nor the collider is touched.
            if (null == mLineRender)
                return;

            if (on_off)
            {
                mLineRender.enabled = true;
                mCollider.enabled = true;
            }
            else
            {
                mLineRender.enabled = false;
                mCollider.enabled = false;
            }

        }

        #region private methods

        /// <summary>
        /// Splits the vector to the target into count - 1 equal steps. Each vertex is then pushed
        /// by up to ±0.06 along the line and up to ±0.12 across it, rotated by the line angle. For
        /// example, with the target 3.9 units to the right and count 40, each step is 0.1 in x and
        /// rotationZ is 0, so diffX shifts x and the cross offset becomes (0, -diffY).
        /// </summary>
        private void Lightning()
        {
            // target's position is on the relative of the owner
            Vector3 targetPos = target.transform.position - transform.position;
            Vector3 segment = targetPos / (count - 1);

            float rotationZ = Mathf.Atan2(segment.y, segment.x);

            mLineRender.SetVertexCount(count);
            for (int index = 0; index < count; index++)
            {
                //Get this index's position
                Vector3 tmpPos = transform.position + segment * index;

                float diffX = UnityEngine.Random.Range(-0.06f, 0.06f);
                float diffY = UnityEngine.Random.Range(-0.12f, 0.12f);

                Vector3 cosDiff = new Vector3(Mathf.Cos(rotationZ) * diffX, Mathf.Sin(rotationZ) * diffX, 0);
                Vector3 sinDiff = new Vector3(Mathf.Sin(rotationZ) * diffY, -Mathf.Cos(rotationZ) * diffY, 0);
                Vector3 finalPos = tmpPos + cosDiff + sinDiff;

                mLineRender.SetPosition(index, finalPos);
            }
            
        }
        #endregion

        #endregion

        #region Unity editor

        /// <summary>
        /// In the editor, before Start has cached the renderer, this fetches the renderer and draws
        /// one preview shape. Once mLineRender is set, this path does not redraw again.
        /// </summary>
        void OnDrawGizmos()
        {
            if (null == mLineRender)
            {
                mLineRender = gameObject.GetComponent<LineRenderer>();
                Lightning();
            }
            
        }
			
		#endregion

	}
}
