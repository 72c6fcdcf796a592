/*
 * Shows rewarded video ads through Google Mobile Ads. Start picks the Platform entry that matches
 * the running platform, initializes with its app id, hooks the ad-closed event and requests the
 * first ad. ShowAd stores a callback, then either shows a loaded ad or calls the callback at once.
 * After each close the next ad is requested and the stored callback runs one frame later. Start
 * must run before anything else here, since the static helpers go through _instance.
 */
using System.Collections;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public Platform[] Platforms;
    public delegate void Event();
    /// <summary>
    /// Only one callback is held at a time, and each ShowAd call replaces it, including with null.
    /// </summary>
    static Event _onAdClosed;
    static AdMob _instance;
    public static bool isReady { get { return rewardedVideo.IsLoaded(); } }
    static RewardBasedVideoAd rewardedVideo { get { return RewardBasedVideoAd.Instance; } }
    Platform platform { get { return Platforms.FirstOrDefault(p => p.RuntimePlatform == Application.platform); } }
    string appId { get { return platform != null ? platform.AppId : "unexpected_platform"; } }
    string adUnit { get { return platform != null ? platform.AdUnitId : "unexpected_platform"; } }
    void Start()
    {
        _instance = this;
        if (!string.IsNullOrEmpty(appId))
        {
            MobileAds.Initialize(appId);
            Debug.Log("appId: " + appId);
        }
        rewardedVideo.OnAdClosed += (sender, args) =>
        {
            RequestRewardedAd();
            _instance.StartCoroutine(_instance.InvokeCallback());
        };
        RequestRewardedAd();
    }
    static void RequestRewardedAd()
    {
        if (string.IsNullOrEmpty(_instance.adUnit)) return;
        AdRequest request = new AdRequest.Builder()
            .Build();
        rewardedVideo.LoadAd(request, _instance.adUnit);
        Debug.Log("adUnit: " + _instance.adUnit);
    }
    IEnumerator InvokeCallback()
    {
        yield return null;
        if (_onAdClosed != null) _onAdClosed();
    }
    public static void ShowAd(Event onAdClosed = null)
    {
        _onAdClosed = onAdClosed;
        if (isReady)
        {
            rewardedVideo.Show();
        }
        else if (onAdClosed != null)
        {
            onAdClosed();
        }
    }
}
