using UnityEngine;
using AppAdvisory.Ads;

namespace com.syderex.utils
{
	/// <summary>
	/// Interstitial ads through AdsManager, until the player buys their removal.
	/// </summary>
	public class KMADManager
	{
		/// <summary>
		/// Also written by MenuIAPController when it restores the remove-ads purchase.
		/// </summary>
		private const string KEY_IS_REMOVE_ADS = "KM_IS_REMOVE_ADS";

		private static KMADManager instance;

		public static KMADManager Instance
		{
			get {
				if (instance == null) {instance = new KMADManager();}
				return instance;
			}
		}

		public void InitAD()
		{
			Debug.Log("[ads] init, ads removed: " + IsADRemoved());
		}

		public void ShowAD()
		{
			if (IsADRemoved()) {return;}
			Singleton<AdsManager>.instance.ShowInterstitial();
		}

		public void RemoveAD()
		{
			PlayerPrefs.SetInt(KEY_IS_REMOVE_ADS, 1);
			PlayerPrefs.Save();
		}

		private bool IsADRemoved()
		{
			return PlayerPrefs.GetInt(KEY_IS_REMOVE_ADS, 0) == 1;
		}
	}
}
