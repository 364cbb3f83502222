using UnityEngine;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// The cannon's projectile: flies away from the cannon, along x or, when vertical, along y, and
	/// removes itself out of range. Its prefab also carries ObjFireBall, which kills the player.
	/// </summary>
	public class ObjCannonProj : MonoBehaviour
	{
		private const float MAX_RANGE = 30f;

		private Vector3 mStartPos;
		private Vector3 mDirection;
		private float mSpeed;

		public void InitProjectile(Vector3 start_pos, Transform cannon, float speed, bool is_verticle)
		{
			mStartPos = start_pos;
			mSpeed = speed;
			// The muzzle stands off the cannon's centre on the side it faces.
			Vector3 away = start_pos - cannon.position;
			mDirection = is_verticle ? new Vector3(0, Mathf.Sign(away.y), 0) : new Vector3(Mathf.Sign(away.x), 0, 0);
		}

		void Update()
		{
			transform.position = transform.position + mDirection * mSpeed * Time.deltaTime;
			if (Vector3.Distance(transform.position, mStartPos) > MAX_RANGE) {
				Destroy(gameObject);
			}
		}
	}
}
