/*
 * Spawns a projectile at projectileStartPos every shootInterval seconds, copies this object's
 * scale onto it, and passes speed and range to its ObjPlatformmerProj.
 */
using UnityEngine;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：發射小火球子彈
	/// </summary>
	public class ObjPlatformerEmitter : BaseObjBehaviour
	{
		public GameObject objPlatformmerProjPrefab;
		public Transform projectileStartPos;
		private float mLastShootTime;
		public float shootInterval=5;
		public float projectileSpeed=3;
		public float projectileDistance=15;
		
		void Start()
		{
			base.Start();
			// Starting one interval in the past makes the first shot fire on the first Update once
			// Time.time is above zero.
			mLastShootTime = -shootInterval;
		}
		// Update is called once per frame
		void Update()
		{
			if( (Time.time - mLastShootTime)>shootInterval )
			{
				mLastShootTime=Time.time;
				GameObject projectile = GameObject.Instantiate(objPlatformmerProjPrefab, projectileStartPos.transform.position, Quaternion.identity);
				projectile.transform.localScale = this.transform.localScale;
				projectile.GetComponent<ObjPlatformmerProj>().SetSpeedAndDistance(projectileSpeed,projectileDistance);
			}
		
		}
				
	}
}
