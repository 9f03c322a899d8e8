// Stand-in for the VoodooSauce SDK (ads, cross promotion, purchases, privacy). It prints each call; a rewarded video
// is always available and reports itself watched; the player is never premium unless a test says so; restoring
// purchases restores nothing; the privacy policy always applies.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
	void OnInitializeSuccess();
	void OnInitializeFailure(InitializationFailureReason reason);
	void OnPurchaseComplete(string productId);
	void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
	internal static bool premium;
	internal static IPurchaseDelegate purchaseDelegate;

	static void Say(string call) => Host.Print("VoodooSauce." + call);

	public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
	{
		VoodooSauce.purchaseDelegate = purchaseDelegate;
		Say("RegisterPurchaseDelegate");
	}
	public static void ShowBanner(Action onBannerShown) => Say("ShowBanner");
	public static void ShowInterstitial(Action onInterstitialClosed, bool ignoreConditions) => Say("ShowInterstitial");
	public static bool IsRewardedVideoAvailable() => true;
	public static void ShowRewardedVideo(Action<bool> onComplete)
	{
		Say("ShowRewardedVideo");
		onComplete?.Invoke(true);
	}
	public static void ShowCrossPromo(Action onShown = null, Action onFailed = null) => Say("ShowCrossPromo");
	public static void HideCrossPromo() => Say("HideCrossPromo");
	public static void OnGameStarted() => Say("OnGameStarted");
	public static void OnGameFinished(int score) => Say("OnGameFinished " + score);
	public static bool IsPremium() => premium;
	public static void RestorePurchases() => Say("RestorePurchases: nothing to restore");
	public static void RequestGdprApplicability(Action<bool> callback)
	{
		Say("RequestGdprApplicability");
		callback?.Invoke(true);
	}
	public static void ShowGDPRSettings(Action onClosed) => Say("ShowGDPRSettings");
}
