// Stand-in for the ad networks (AdsManager) and the rewarded-video SDK (AppLovin): no ad or video
// is shown here, each call prints one line. A video is ready once loaded, and a show uses it up.
using System;

public class AdsManager {
	public static readonly AdsManager Instance = new AdsManager();

	// The first rewarded video loads when the ads start.
	AdsManager() { AppLovin.LoadRewardedInterstitial(); }

	public void HideBanner() { Console.WriteLine("ad: banner hidden"); }
	public void heyzappUnityStartapp() { Console.WriteLine("ad: heyzappUnityStartapp"); }
	public void admobApplovinUnityStartapp() { Console.WriteLine("ad: admobApplovinUnityStartapp"); }
	public void ShowHeyzappApplovinStartApp() { Console.WriteLine("ad: ShowHeyzappApplovinStartApp"); }
}

public static class AppLovin {
	static bool ready;

	public static bool IsIncentInterstitialReady() { return ready; }
	public static void ShowRewardedInterstitial() { Console.WriteLine("video shown"); ready = false; }
	public static void LoadRewardedInterstitial() { Console.WriteLine("video loaded"); ready = true; }
}
