// Stands in for the ad service: no network, it prints that an interstitial ad was shown.
using System;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    public void ShowInterstitial()
    {
        Console.WriteLine("Ad: interstitial shown");
    }
}
