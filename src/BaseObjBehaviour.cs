using UnityEngine;

/// <summary>
/// Base of the level objects' scripts, which call base.Start() from their own Start.
/// </summary>
public class BaseObjBehaviour : MonoBehaviour
{
	protected void Start ()
	{
	}
}
