// Stand-in for the AdMob Android plugin, an ad service that can't run here. It shows nothing: it
// remembers the banner it was asked for, loads a requested interstitial at once, and counts showings.
public enum AdMobAdPlacement { BOTTOM_CENTER }

public enum AdMobAndroidAd { ADSIZE_BANNER }

public static class AdMobAndroid
{
	public static string appId, bannerUnitId;
	public static AdMobAndroidAd bannerSize;
	public static AdMobAdPlacement bannerPlacement;
	public static int interstitialShowings;
	static bool interstitialLoaded;

	public static void init(string id) { appId = id; }

	public static void createBanner(string unitId, AdMobAndroidAd size, AdMobAdPlacement placement)
	{
		bannerUnitId = unitId;
		bannerSize = size;
		bannerPlacement = placement;
	}

	public static void requestInterstital(string unitId) { interstitialLoaded = true; }
	public static bool isInterstitalReady() { return interstitialLoaded; }

	public static void displayInterstital()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialShowings++;
	}
}
