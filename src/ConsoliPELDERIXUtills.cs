using UnityEngine;

/// <summary>
/// The game's calls into the ad SDK. Once "RemoveAds" is saved as 1, no interstitial, banner or exit
/// ad is shown; the rewarded video stays, since the player asks for it.
/// </summary>
public static class ConsoliPELDERIXUtills
{
    static bool adsRemoved()
    {
        return PlayerPrefs.GetInt("RemoveAds", 0) == 1;
    }

    public static void showAd(int sceneIndex)
    {
        if (!adsRemoved())
        {
            ConsoliAds.Instance.ShowInterstitial(sceneIndex);
        }
    }

    public static void showBanner()
    {
        if (!adsRemoved())
        {
            ConsoliAds.Instance.ShowBanner();
        }
    }

    public static void hideBanner()
    {
        ConsoliAds.Instance.HideBanner();
    }

    public static void showExitAd()
    {
        if (!adsRemoved())
        {
            ConsoliAds.Instance.ShowExitAd();
        }
    }

    // Ad scene 4 is the one the callers load the next rewarded video for.
    public static void showRewardedVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo(4);
    }

    public static void removeAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        hideBanner();
    }
}
