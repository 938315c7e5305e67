// Stand-in for the AdMob plug-in for Android (ads), not the plug-in: each call is only logged in
// AdMobAndroid.log; an interstitial is ready once one was requested.
using System.Collections.Generic;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid {
	public static List<string> log = new List<string>();
	internal static bool pronto;
	static void Anota(string s) {
		Debug.Log("AdMob " + s);
		log.Add(s);
	}
	public static void init(string id) { Anota("init"); }
	public static void createBanner(AdMobAndroidAd tipo, AdMobAdPlacement lugar) { Anota("createBanner"); }
	public static void hideBanner(bool esconde) { Anota("hideBanner " + esconde); }
	public static void refreshAd() { Anota("refreshAd"); }
	public static void requestInterstital(string id) {
		Anota("requestInterstital");
		pronto = true;
	}
	public static bool isInterstitalReady() { return pronto; }
	public static void displayInterstital() {
		Anota("displayInterstital");
		pronto = false;
	}
}
