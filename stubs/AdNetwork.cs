// Stands in for the ad network SDK that AdControl talks to. Nothing is fetched or shown: an ad
// plays to its end at once, the banner is a flag, and placement settings come from
// AdPlacements.json next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class AdNetwork
{
    public const string SETTINGS_FILE = "AdPlacements.json";

    // What has played, for anyone checking.
    public static int RewardedShown;
    public static int InterstitialShown;
    public static string LastPlacement;
    public static bool BannerShown;

    private static Dictionary<string, string> settings;

    // A rewarded video, watched to its end: the reward, then the close.
    public static void ShowRewarded(string placement, Action onReward, Action onClose)
    {
        RewardedShown++;
        LastPlacement = placement;
        if (onReward != null) onReward();
        if (onClose != null) onClose();
    }

    // An interstitial, watched to its end, then closed.
    public static void ShowInterstitial(string placement, Action onClose)
    {
        InterstitialShown++;
        LastPlacement = placement;
        if (onClose != null) onClose();
    }

    public static void ShowBanner(string placement)
    {
        BannerShown = true;
    }

    public static void HideBanner()
    {
        BannerShown = false;
    }

    // The placement's "level,period" (start level, then one play every period requests), or null.
    public static string GetPlacementSetting(string placement)
    {
        if (settings == null)
        {
            string path = Path.Combine(AppContext.BaseDirectory, SETTINGS_FILE);
            settings = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }
        string value;
        return settings.TryGetValue(placement, out value) ? value : null;
    }
}
