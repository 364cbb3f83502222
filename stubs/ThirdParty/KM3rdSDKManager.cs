// Stand-in for the analytics SDK manager (KM3rdSDKManager): there is no analytics service here, so
// each event is written to the log.
using UnityEngine;

namespace com.syderex.utils
{
	public class KM3rdSDKManager
	{
		static KM3rdSDKManager sInstance;
		public static KM3rdSDKManager Instance { get { if (sInstance == null) sInstance = new KM3rdSDKManager(); return sInstance; } }

		public void GALevelStart(string levelName) { Debug.Log("[analytics] level start " + levelName); }
		public void GALevelCompleted(string levelName) { Debug.Log("[analytics] level completed " + levelName); }
		public void GALevelFailed(string levelName) { Debug.Log("[analytics] level failed " + levelName); }

		public void GAChargeRequest(string product, double price, double quantity)
		{
			Debug.Log(string.Format("[analytics] charge request {0} price {1} quantity {2}", product, price, quantity));
		}

		public void GAChargeSuccess() { Debug.Log("[analytics] charge success"); }
	}
}
