/*
 * Spins this object about its z axis at speed degrees per second, 20 by default.
 */
using UnityEngine;
namespace com.syderex.LightMemory
{
	/// <summary>
	/// 共用性高，勿亂改
	/// 通用障礙物啟動腳本：觸發旋轉此物件
	/// </summary>
	public class ObjRotateSample : BaseObjBehaviour
	{
		public float speed=20;

		public void Start()
		{
			base.Start();
		}

		void Update () {
			transform.Rotate(Time.deltaTime * Vector3.forward * speed);
		}		
	}
}
