// Stand-ins for the ad services: the ADG SDK's banner (ADGUnitySDK), interstitial (ADGUnitySDKi),
// native (ADGUnitySDKm) and rectangle (ADGUnitySDKr) classes, the Adfurikun movie reward, and
// Google Mobile Ads' BannerView. They record each call. As the SDK calls back a named object, an
// init or load answers ADGReceiveAd (ADGFailedToReceiveAd while noFill is set) a moment later by
// SendMessage to the object named in callbackObject; a shown interstitial closes by itself.
using System.Collections;
using UnityEngine;

public class ADGUnitySDK
{
	public static bool noFill;
	public static string callbackObject;

	internal static void Call(string sdk, string call, string callback)
	{
		Record.Add("ads", sdk + "." + call);
		if (callback != null) Answer(callback, noFill ? "ADGFailedToReceiveAd" : "ADGReceiveAd", 0.5f);
	}

	internal static void Answer(string objectName, string message, float delay)
	{
		Engine.After(delay, null, () => GameObject.Find(objectName)?.SendMessage(message, ""));
	}

	public static void initADG() { Call("ADG", "initADG", callbackObject); }
	public static void loadADG() { Call("ADG", "loadADG", callbackObject); }
	public static void showADG() { Call("ADG", "showADG", null); }
	public static void hideADG() { Call("ADG", "hideADG", null); }
	public static float getNativeHeight() { return 592f; }
}

public class ADGUnitySDKi
{
	public static string callbackObject;
	public static void initInterADG() { ADGUnitySDK.Call("ADGi", "initInterADG", callbackObject); }
	public static void loadInterADG() { ADGUnitySDK.Call("ADGi", "loadInterADG", callbackObject); }
	public static float getNativeHeight() { return 592f; }

	public static void showInterADG()
	{
		ADGUnitySDK.Call("ADGi", "showInterADG", null);
		ADGUnitySDK.Answer(callbackObject, "ADGInterstitialClose", 3f);
	}
}

public class ADGUnitySDKm
{
	public static string callbackObject;
	public static void initADG() { ADGUnitySDK.Call("ADGm", "initADG", callbackObject); }
	public static void loadADG() { ADGUnitySDK.Call("ADGm", "loadADG", callbackObject); }
	public static void showADG() { ADGUnitySDK.Call("ADGm", "showADG", null); }
	public static void hideADG() { ADGUnitySDK.Call("ADGm", "hideADG", null); }
	public static void changeMarginADG(int[] margin) { ADGUnitySDK.Call("ADGm", "changeMarginADG(" + string.Join(",", margin) + ")", null); }
}

public class ADGUnitySDKr
{
	public static string callbackObject;
	public static float scale;
	public static int width, height;
	public static void initADG() { ADGUnitySDK.Call("ADGr", "initADG", callbackObject); }
	public static void loadADG() { ADGUnitySDK.Call("ADGr", "loadADG", callbackObject); }
	public static void hideADG() { ADGUnitySDK.Call("ADGr", "hideADG", null); }
	public static void changeMarginADG(int[] margin) { ADGUnitySDK.Call("ADGr", "changeMarginADG(" + string.Join(",", margin) + ")", null); }
}

// The movie is always prepared; playing it reports StartPlaying, then FinishedPlaying.
public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }
	GameObject source;

	public void setMovieRewardSrcObject(GameObject obj) { source = obj; }
	public bool isPreparedMovieReward() { return true; }

	public void playMovieReward()
	{
		Record.Add("ads", "Adfurikun.playMovieReward");
		Report(ADF_MovieStatus.StartPlaying, 0.1f);
		Report(ADF_MovieStatus.FinishedPlaying, 2f);
	}

	void Report(ADF_MovieStatus status, float delay)
	{
		Engine.After(delay, this, () => source.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "app", "reward" }));
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(), MediumRectangle = new AdSize();
	}

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class BannerView
	{
		readonly string kind;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { kind = size == AdSize.Banner ? "AdMob banner" : "AdMob rect"; }
		public void LoadAd(AdRequest request) { Record.Add("ads", kind + ".LoadAd"); }
		public void Show() { Record.Add("ads", kind + ".Show"); }
		public void Hide() { Record.Add("ads", kind + ".Hide"); }
	}
}
