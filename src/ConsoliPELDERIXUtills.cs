/*
 * Static helpers that send ad, rating and feedback requests to the ConsoliAds singleton and to an
 * Android Java helper class. A saved PlayerPrefs flag, set by removeAds, is combined with the
 * SDK's own hide state in areAdsRemoved. That check gates interstitials and banners, while
 * rewarded video and hiding the banner skip it. Java calls go through static methods of the class
 * named in fullClassName.
 */
using UnityEngine;

public class ConsoliPELDERIXUtills
{
    /// <summary>
    /// Java class whose static methods showExitDialog and showToast are called through
    /// AndroidJavaClass.
    /// </summary>
    private static string fullClassName = "com.pelderix.consoligssutils.Utills";
    private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

    public static void showExitAd()
    {
        AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
        if (jc != null)
        {
            jc.CallStatic("showExitDialog");
        }
        // Index 0 is not the blocked main-menu index, so an interstitial follows the exit dialog
        // unless ads are removed.
        showAd(0);
    }

    public static void removeAds()
    {
        // The flag is saved in PlayerPrefs so the removed state lasts across restarts;
        // areAdsRemoved reads it back with a default of 0.
        PlayerPrefs.SetInt("RemoveAds", 1);

        ConsoliAds.Instance.hideAllAds();
        ConsoliAds.Instance.HideBanner();
    }

    public static bool areAdsRemoved()
    {
        int removeAd = PlayerPrefs.GetInt("RemoveAds", 0);

        if (ConsoliAds.Instance == null)
        {//ConsoliDLL is still not initialized, so don't do any ads.
            Debug.Log("Consoli Instance is Null in RemoveAds Check.");
            return false;
        }

        // Either the saved flag or the SDK's own hide state counts as removed.
        if (removeAd == 1 || ConsoliAds.Instance.isHideAd())
        {
            Debug.Log("Ads are Hidden");
            return true;
        }
        Debug.Log("Ads are NOT Hidden");
        return false;
    }

    public static void showAd(int index)
    {
        // Index 1 is skipped whether or not ads are removed.
        if (index == 1)
        {//As Consoli.showAd is called on Every Scene, and index 1 is on Main Menu, Do not show interstitial on MainMenu
            Debug.Log("Interestitial Cannot be Shown on MainMenu.");
        }
        else if (!areAdsRemoved())
        {
            ConsoliAds.Instance.ShowInterstitial(index);
        }
        else
        {
            Debug.Log("Ads Are Removed. No Ads will be Shown.");
        }

    }

    public static void showBanner()
    {
        if (!areAdsRemoved())
        {
            ConsoliAds.Instance.ShowBanner(0);
        }
        else
        {
            Debug.Log("Ads Are Removed. Banner Ad will be Shown.");
        }
    }

    public static void hideBanner()
    {
        Debug.Log("Hiding Banner in Utils.");
        ConsoliAds.Instance.HideBanner();
    }

    public static void showRewardedVideo()
    {
        Debug.Log("Rewarded Button Clicked... showRewardedVideo");
        // Placement 4 is used for the check, the show and the reload; a load is requested in both
        // branches so a later request can find a video ready.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(4))
        {
            Debug.Log("Rewarded Button Clicked... IsRewardedVideoAvailable 4");
            ConsoliAds.Instance.ShowRewardedVideo(4);

            // Call Load for Network that was not Available to Load.
            ConsoliAds.Instance.LoadRewarded(4);
        }
        else
        {
            // Call Load for Network that was not Available to Load.
            ConsoliAds.Instance.LoadRewarded(4);

            // NO Network Loaded, Show Dialog to Try AGAIN.
            Debug.Log("Rewarded Button Clicked... NotRewardedVideoAvailable 4");
            AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
            if (jc != null)
            {
                jc.CallStatic("showToast", "No Video is Availble, Please Try Later.");
            }
        }
    }

    public static void openRateApp()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public static void sendFeedbackEmail()
    {
        string subject = "Please Type Your Feedback Below";
        // The body carries the product name and the platform enum's name, escaped the same way as
        // the subject.
        string body = MyEscapeURL("Issues With: " + Application.productName + " Platform: " + Application.platform);
        subject = MyEscapeURL(subject);

        Application.OpenURL("mailto:" + ConsoliAds.Instance.SupportEmail() + "?subject=" + subject + "&body=" + body);
    }

    public static string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static void log(string msg)
    {
        Debug.Log(msg);
    }

}
