/*
 * Calls AdMob.ShowAd twice on the chosen platform and prints the frame of each call and of its
 * callback, so any frame gap between them shows. Build gives a new AdMob object one Android and
 * one iPhone entry. Run then alternates Program.Run with Show: one step, first ad, two steps,
 * second ad, two steps.
 */
using UnityEngine;

public static class AdJob
{
    public static void Build(RuntimePlatform _platform, string _androidAdUnit = "android-rewarded-placeholder")
    {
        Engine.Reset();
        Application.platform = _platform;
        new GameObject("AdMob").AddComponent<AdMob>().Platforms = new[]
        {
            new Platform { RuntimePlatform = RuntimePlatform.Android, AppId = "android-app-placeholder", AdUnitId = _androidAdUnit },
            new Platform { RuntimePlatform = RuntimePlatform.IPhonePlayer, AppId = "ios-app-placeholder", AdUnitId = "ios-rewarded-placeholder" }
        };
    }

    public static void Show(int _call)
    {
        Program.Print("ShowAd " + _call + " after frame " + Time.frameCount);
        AdMob.ShowAd(() => Program.Print("callback " + _call + " in frame " + Time.frameCount));
    }

    public static void Run(RuntimePlatform _platform)
    {
        Build(_platform);
        Program.Run(Program.Step);
        Show(1);
        Program.Run(2 * Program.Step);
        Show(2);
        Program.Run(2 * Program.Step);
    }
}
