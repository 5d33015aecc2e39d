// Plain stand-ins for the ad and analytics plug-ins: none reaches a network, each logs its call.
using UnityEngine;

public class AdmobAd {
	static AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance () { return instance; }
	public void LoadInterstitialAd (bool show) { Debug.Log("AdmobAd.LoadInterstitialAd " + show); }
	public void ShowInterstitialAd () { Debug.Log("AdmobAd.ShowInterstitialAd"); }
}

public class AdsHandler {
	public static AdsHandler Instance = new AdsHandler();

	public void LoadAd () { Debug.Log("AdsHandler.LoadAd"); }
}

public class GoogleAnalytics {
	public static GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen (string title) { Debug.Log("GoogleAnalytics.LogScreen " + title); }
}
