// Stand-in for the ConsoliAds ad SDK: writes what it would show, and a rewarded video counts as
// watched at once. Its object is kept across scene loads.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdShownEvent;
    public string rateUsURL, moreFunURL;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }

    public void LoadRewarded(int sceneIndex)
    {
        Debug.Log("ConsoliAds: rewarded video loaded for scene " + sceneIndex);
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("ConsoliAds: interstitial shown for scene " + sceneIndex);
    }

    public void ShowBanner()
    {
        Debug.Log("ConsoliAds: banner shown");
    }

    public void HideBanner()
    {
        Debug.Log("ConsoliAds: banner hidden");
    }

    public void ShowExitAd()
    {
        Debug.Log("ConsoliAds: exit ad shown");
    }

    public void ShowRewardedVideo(int sceneIndex)
    {
        Debug.Log("ConsoliAds: rewarded video shown for scene " + sceneIndex);
        onRewardedVideoAdShownEvent?.Invoke();
    }
}
