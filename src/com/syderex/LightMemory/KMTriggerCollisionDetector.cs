/*
 * Adds itself to a target object and forwards that object's trigger enter, exit and stay messages
 * to callbacks set at attach time, as (that object, other collider); a null callback makes its
 * message do nothing.
 */
using System;
using UnityEngine;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// Hands another object's trigger messages to callbacks, as (that object, the other collider).
	/// </summary>
	public class KMTriggerCollisionDetector : MonoBehaviour
	{
		private Action<GameObject, Collider> mOnEnter;
		private Action<GameObject, Collider> mOnExit;
		private Action<GameObject, Collider> mOnStay;

		/// <summary>
		/// Each call adds another detector, so attaching twice to one object runs both sets of
		/// callbacks.
		/// </summary>
		public static KMTriggerCollisionDetector attach(GameObject target, Action<GameObject, Collider> on_enter,
			Action<GameObject, Collider> on_exit = null, Action<GameObject, Collider> on_stay = null)
		{
			KMTriggerCollisionDetector detector = target.AddComponent<KMTriggerCollisionDetector>();
			detector.mOnEnter = on_enter;
			detector.mOnExit = on_exit;
			detector.mOnStay = on_stay;
			return detector;
		}

		void OnTriggerEnter(Collider other)
		{
			if (mOnEnter != null) {mOnEnter(gameObject, other);}
		}

		void OnTriggerExit(Collider other)
		{
			if (mOnExit != null) {mOnExit(gameObject, other);}
		}

		void OnTriggerStay(Collider other)
		{
			if (mOnStay != null) {mOnStay(gameObject, other);}
		}
	}
}
