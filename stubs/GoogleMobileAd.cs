// A stand-in for GoogleMobileAd, the AdMob ad plugin: no ad service is reached; it prints what an ad
// would show.
using System;

public static class GoogleMobileAd
{
    public static bool IsInited, IsInterstitialReady;

    public static void Init()
    {
        IsInited = true;
        Console.WriteLine("ad plugin set up");
    }

    public static void LoadInterstitialAd()
    {
        IsInterstitialReady = true;
        Console.WriteLine("interstitial loaded");
    }

    public static void StartInterstitialAd()
    {
        Console.WriteLine(IsInterstitialReady ? "interstitial ad shown" : "no interstitial ready");
        IsInterstitialReady = false;
    }
}
