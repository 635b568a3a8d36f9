using UnityEngine;

/// <summary>
/// Shows one AdMob ad per component, chosen by adType. A banner is created at once in Start. An
/// interstitial is requested in Start and then polled in Update, and shown as soon as it is ready.
/// </summary>
public class AdmobLauncher : MonoBehaviour {
	public enum AdType {BANNER, INTERSTITIAL};
	public AdType adType;
	public string adIdBanner = "YOUR_BANNER_AD_UNIT_ID";
    public string adIdInterstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public AdMobAdPlacement alignment = AdMobAdPlacement.BOTTOM_CENTER;

    /// <summary>
    /// Static, so every instance shares it. After the first interstitial is displayed, no other
    /// instance shows one while the app runs.
    /// </summary>
    private static bool requestDisplayInterstitial = true;
	// Use this for initialization
	void Start () {
	    if (adType == AdType.BANNER) {
	    	// The banner id, with a fixed prefix, is used for init, and again as the ad unit id on
	    	// the next call.
	    	AdMobAndroid.init("com.garlato."+adIdBanner);

    	    AdMobAndroid.createBanner(adIdBanner, 
	                                AdMobAndroidAd.ADSIZE_BANNER,
    	                            alignment);
	    } else if (adType == AdType.INTERSTITIAL) {
	    	AdMobAndroid.requestInterstital(adIdInterstitial);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	    if (adType == AdType.INTERSTITIAL) {
	    	// Readiness is checked on every frame until an ad loads. Clearing the flag afterwards
	    	// stops the same interstitial from being displayed again.
	    	if (requestDisplayInterstitial && AdMobAndroid.isInterstitalReady()) {
	    		AdMobAndroid.displayInterstital();
	    		requestDisplayInterstitial = false;
	    	} 
	    }
	}
}
