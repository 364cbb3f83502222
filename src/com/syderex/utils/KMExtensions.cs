using UnityEngine;

namespace com.syderex.utils
{
	public static class KMExtensions
	{
		/// <summary>
		/// Destroys every child of the transform (at the end of the frame).
		/// </summary>
		public static void Clear(this Transform transform)
		{
			foreach (Transform child in transform) {
				Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// A copy of the prefab as a new child of parent.
		/// </summary>
		public static GameObject AddChild(this GameObject parent, GameObject prefab)
		{
			return Object.Instantiate(prefab, parent.transform);
		}
	}
}
