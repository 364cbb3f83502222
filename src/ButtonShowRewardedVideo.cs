using UnityEngine;


public class ButtonShowRewardedVideo : ButtonBase {

	public ButtonShowRewardedVideo () {

	}

	// Use this for initialization
	private void Start () {
		// Unity calls Start once, so the label is set a single time.
		this.SetText ("Show Rewarded Video");
	}

	public override void OnClicked () {

		// The callback only prints the success flag that AdsManager passes back.
		AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowRewardedVideo (delegate(bool obj) {
			print ("rewarded video success ? ===> " + obj);


		});


	}
}
