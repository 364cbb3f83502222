/*
 * Empty MonoBehaviour that GameUIController injects only to run coroutines through StartCoroutine.
 */
using UnityEngine;


namespace com.syderex.Helper
{
	public class AsyncProcessor : MonoBehaviour {

	}
}
