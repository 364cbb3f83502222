// Stand-in for the iTween animation library: MoveTo moves the object to its target over its time;
// RotateBy and FadeTo have nothing to draw and do nothing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear }

	Vector3 mFrom, mTo;
	float mTime, mElapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		var tween = target.AddComponent<iTween>();
		tween.mFrom = target.transform.position;
		tween.mTo = position;
		tween.mTime = time;
	}

	public static void RotateBy(GameObject target, Hashtable args) { }

	public static void FadeTo(GameObject target, Hashtable args) { }

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float t = mTime <= 0 ? 1f : Mathf.Clamp01(mElapsed / mTime);
		transform.position = mFrom + (mTo - mFrom) * t;
		if (t >= 1f) Destroy(this);
	}
}
