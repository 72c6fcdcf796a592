// Stand-in for the Google Mobile Ads SDK (an ad service): no ad is fetched or drawn; a shown ad
// closes at once, as a user closing it would.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api;

public static class MobileAds
{
    public static void Initialize(string _appId) { }
}

public class AdRequest
{
    public class Builder
    {
        public AdRequest Build() { return new AdRequest(); }
    }
}

public class RewardBasedVideoAd
{
    public static RewardBasedVideoAd Instance { get; internal set; }

    public event EventHandler<EventArgs> OnAdClosed;

    string loadedUnit;

    public void LoadAd(AdRequest _request, string _adUnitId) { loadedUnit = _adUnitId; }

    public bool IsLoaded() { return loadedUnit != null; }

    public void Show()
    {
        Debug.Log("ad shown: " + loadedUnit);
        loadedUnit = null;
        OnAdClosed(this, EventArgs.Empty);
    }
}
