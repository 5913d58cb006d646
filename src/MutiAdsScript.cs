using UnityEngine;

/// <summary>
/// _ShowAds shows the interstitial that AdMobBannerInterstitial on the same object loads.
/// </summary>
public class MutiAdsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void _ShowAds(){
		GetComponent<AdMobBannerInterstitial>().ShowBanner();
	}
}
