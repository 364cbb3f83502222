// Stand-in for AppAdvisory's ads plug-in (AppAdvisory.Ads): there is no ad network here, so no ad
// is shown and a rewarded video answers no reward.
using System;
using UnityEngine;

namespace AppAdvisory.Ads
{
	public class Singleton<T> where T : new()
	{
		static T sInstance;
		public static T instance { get { if (sInstance == null) sInstance = new T(); return sInstance; } }
	}

	public class AdsManager
	{
		public void ShowInterstitial() { Debug.Log("[ads] interstitial: none shown"); }

		public void ShowRewardedVideo(Action<bool> callback)
		{
			Debug.Log("[ads] rewarded video: none shown");
			callback(false);
		}
	}
}
