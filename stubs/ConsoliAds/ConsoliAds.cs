// Stand-in for the ConsoliAds ad mediation SDK: no ad network. Each ad that would be shown is
// written to the host log ("[Ads] Interstitial 4", "[Ads] Banner 0", "[Ads] RewardedVideo 4").
// After hideAllAds no interstitial or banner is shown; a rewarded video, which the player asks
// for, still is. The SDK keeps that setting across launches under a PlayerPrefs key of its own, so
// only a fresh world with no saved data forgets it. A shown rewarded video counts as watched at
// once: onRewardedVideoAdCompletedEvent is raised with its placement. The SDK lives on one object kept across scene loads; Instance makes it on
// first use.
using System;
using UnityEngine;

public partial class ConsoliAds : MonoBehaviour
{
    static ConsoliAds instance;

    /// <summary>The SDK object, made (and kept across scene loads) on first use.</summary>
    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("ConsoliAds");
                instance = go.AddComponent<ConsoliAds>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    /// <summary>Raised with the placement when a shown rewarded video has been watched to the end.</summary>
    public static event Action<int> onRewardedVideoAdCompletedEvent;

    const string HideKey = "ConsoliAds.hideAllAds";
    public string rateUsURL = "https://play.google.com/store/apps/details?id=com.example.citygame";
    public string supportEmail = "support@example.com";

    void Awake()
    {
        if (instance != null && instance != this) { Destroy(this); return; }
        instance = this;
    }

    void Show(string ad, bool asked = false)
    {
        Engine.Record("[Ads] " + ad + (isHideAd() && !asked ? " not shown: ads hidden" : ""));
    }

    public void ShowInterstitial(int sceneIndex) => Show("Interstitial " + sceneIndex);

    public void ShowBanner(int sceneIndex) => Show("Banner " + sceneIndex);

    public void HideBanner() => Engine.Record("[Ads] HideBanner");

    /// <summary>Hides the banner and stops every later ad but rewarded videos, in this launch and the next.</summary>
    public void hideAllAds()
    {
        PlayerPrefs.SetInt(HideKey, 1);
        Engine.Record("[Ads] hideAllAds");
    }

    /// <summary>True once hideAllAds has been called.</summary>
    public bool isHideAd() => PlayerPrefs.GetInt(HideKey) == 1;

    /// <summary>A video is always ready.</summary>
    public bool IsRewardedVideoAvailable(int sceneIndex) => true;

    public void LoadRewarded(int sceneIndex) => Engine.Record("[Ads] LoadRewarded " + sceneIndex);

    /// <summary>Shows the video, which is watched at once: onRewardedVideoAdCompletedEvent(sceneIndex).</summary>
    public void ShowRewardedVideo(int sceneIndex)
    {
        Show("RewardedVideo " + sceneIndex, true);
        Engine.Record("[Ads] RewardedVideo " + sceneIndex + " completed");
        onRewardedVideoAdCompletedEvent?.Invoke(sceneIndex);
    }

    public string RateUsURL() => rateUsURL;
    public string SupportEmail() => supportEmail;
}
