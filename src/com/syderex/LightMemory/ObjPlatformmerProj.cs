using UnityEngine;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// A platform fired by ObjPlatformerEmitter: travels along the sign of its x scale and removes
	/// itself once it has covered its distance.
	/// </summary>
	public class ObjPlatformmerProj : MonoBehaviour
	{
		private float mSpeed;
		private float mDistance;
		private float mTravelled;

		public void SetSpeedAndDistance(float speed, float distance)
		{
			mSpeed = speed;
			mDistance = distance;
		}

		void Update()
		{
			float step = mSpeed * Time.deltaTime;
			transform.position = transform.position + new Vector3(Mathf.Sign(transform.localScale.x) * step, 0, 0);
			mTravelled += step;
			if (mTravelled >= mDistance) {
				Destroy(gameObject);
			}
		}
	}
}
