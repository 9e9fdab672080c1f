/*
 * Plays the menu scene through host commands such as wait, tap and key, then reads visible
 * objects, logged calls, saved preferences and engine settings to check each flow. Each test
 * starts from a fresh game set up by the base class. Most tests begin with an eight-second wait so
 * the splash and the loading bar finish before any button is tapped. A purchase goes through once
 * its product is marked paid and otherwise logs an unpaid result. Ad, billing, link and native
 * calls are checked through the lines they log.
 */
using GSSAndroidInApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 0: the splash, the menu, settings, store, ads, exit dialog and rate-us prompt.</summary>
public class MainMenuTests : GameTest
{
    [Fact]
    public void LaunchShowsTheDisclaimerThenCountsTheBarThenOpensTheMenu()
    {
        Assert.True(Shown("Disclaimer"));
        Assert.False(Shown("MMPanel"));
        // At 3.1 s the disclaimer is still up but the hint has changed; by 6.1 s the disclaimer is
        // gone, a second hint shows and the bar has begun counting.
        Do("wait 3.1");
        Assert.Equal("Hint: the police come when pedestrians report you.", TextOf("Hint"));
        Do("wait 3");
        Assert.False(Shown("Disclaimer"));
        Assert.Equal("Hint: hospitals heal you for $50.", TextOf("Hint"));
        Assert.StartsWith("Loading 3", TextOf("LoadingPercent"));
        // After 7.6 s in all, the bar has finished and the menu is up; the eight-second waits in
        // other tests cover this span.
        Do("wait 1.5");
        Assert.False(Shown("LoadingPanel"));
        Assert.True(Shown("Play") && Shown("Settings") && Shown("MenuBackground"));
        Assert.False(Shown("FadePanel"));
    }

    [Fact]
    public void PlayFadesShowsTheAdAndLoadsTheCityFollowingTheProgress()
    {
        // The fade after Play takes about a second before the loading panel and the interstitial
        // appear.
        Do("wait 8", "tap Play", "wait 1.1");
        Assert.Contains(Get<MainMenuController>().Button_Sound, Find("MainMenuController").GetComponent<AudioSource>().OneShots);
        Assert.True(Logged("[Ads] Interstitial 1"));
        Assert.True(Shown("LoadingPanel"));
        Assert.False(Shown("MMPanel"));
        Do("wait 1.5");
        // The scene change waits on the bar: at 55% scene 0 is still active, and one more second
        // brings scene 1.
        Assert.Equal("Loading 55%", TextOf("LoadingPercent"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BackFromTheLoadingPanelReturnsToTheMenu()
    {
        // Finishing a level and tapping NextLevel returns to scene 0 with the static flag set, so
        // the menu opens straight on the loading panel with no fade.
        City();
        Get<GameManager>().LevelComplete_Direct(1);
        Do("wait 1.1", "tap NextLevel", "wait 2.6");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(MainMenuController.isGPtoLS);
        Assert.True(Shown("LoadingPanel"));
        Assert.False(Shown("FadePanel"));
        Do("tap Back", "wait 1.6");
        Assert.False(Shown("LoadingPanel") || Shown("FadePanel"));
        Assert.True(Shown("MMPanel") && Shown("Play"));
        // Back pressed during a load started from Play also stops the city from loading, since
        // scene 0 is still active 3 s later.
        Do("tap Play", "wait 1.2", "tap Back", "wait 3");
        Assert.True(Shown("MMPanel"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SettingsOpenAndCloseTheirPanels()
    {
        // Each settings button hides what it replaces: first the main panel, then the title and
        // the other section button; CloseSettings brings back the menu.
        Do("wait 8", "tap Settings");
        Assert.True(Shown("SettingsPanel"));
        Assert.False(Shown("MMPanel") || Shown("SettingsItem") || Shown("GraphicsPanel"));
        Do("tap Graphics");
        Assert.True(Shown("GraphicsPanel"));
        Assert.False(Shown("SettingsTitle") || Shown("Audio"));
        Do("tap CloseSettings", "tap Settings", "tap Audio");
        Assert.True(Shown("AudioPanel"));
        Assert.False(Shown("GraphicsPanel") || Shown("Graphics"));
        Do("tap CloseSettings");
        Assert.False(Shown("SettingsPanel"));
        Assert.True(Shown("MMPanel") && Shown("Settings"));
    }

    [Fact]
    public void GraphicsOptionsApplySaveAndMarkTheChosenButton()
    {
        // In these checks, TextureQuality2 gives a texture limit of 2, Shadows0 turns shadows off,
        // ShadowResolution2 gives VeryHigh and AntiAliasing1 gives 4 samples.
        Do("wait 8", "tap Settings", "tap Graphics", "tap TextureQuality2", "tap Shadows0", "tap ShadowResolution2", "tap AntiAliasing1");
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
        Assert.Equal(4, QualitySettings.antiAliasing);
        // The chosen button is marked by making it non-interactable, while the other buttons stay
        // tappable.
        Assert.False(Interactable("TextureQuality2"));
        Assert.True(Interactable("TextureQuality0"));
        Assert.Equal(1, PlayerPrefs.GetInt("AntiAliasingOnOff"));
        // Turning anti-aliasing off leaves the shadow setting unchanged.
        Do("tap AntiAliasing0");
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
    }

    [Fact]
    public void OpeningGraphicsReappliesTheSavedTextureShadowAndResolution()
    {
        // Preferences written before a restart are applied again when the graphics panel opens,
        // and the button for the saved resolution is marked as chosen.
        PlayerPrefs.SetInt("TextureQuality", 1);
        PlayerPrefs.SetInt("ShadowOnOff", 0);
        PlayerPrefs.SetInt("ShadowRes", 2);
        Restart();
        Do("wait 8", "tap Settings", "tap Graphics");
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
        Assert.False(Interactable("ShadowResolution2"));
    }

    [Fact]
    public void LinksOpenTheirUrlsAndTheFeedbackMailHasSubjectThenBody()
    {
        // Each of the three links shows up as an OpenURL call in the log: the developer page, the
        // app page and the privacy page.
        Do("wait 8", "tap More", "tap Rate", "tap PrivacyPolicy");
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/developer?id="));
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id="));
        Assert.True(Logged("OpenURL http://examplestudio.example/privacy.html"));
        ConsoliPELDERIXUtills.openRateApp();
        Assert.True(Logged("OpenURL " + ConsoliAds.Instance.RateUsURL()));
        // The mail link percent-escapes a subject and the start of a body as query parameters,
        // with the subject first.
        ConsoliPELDERIXUtills.sendFeedbackEmail();
        Assert.True(Logged("OpenURL mailto:" + ConsoliAds.Instance.SupportEmail() + "?subject=Please%20Type%20Your%20Feedback%20Below&body=Issues%20With%3A%20"));
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing()
    {
        // Each of the three store buttons logs an unpaid result and saves no flag, so the buttons
        // stay and ads are not removed.
        Do("wait 8", "tap RemoveAds", "tap UnlockAllLevels", "tap DoBoth");
        Assert.Equal(3, Count("-> unpaid"));
        Assert.True(Shown("RemoveAds") && Shown("UnlockAllLevels") && Shown("DoBoth"));
        Assert.False(PlayerPrefs.HasKey("ShowAds") || PlayerPrefs.HasKey("AllLevelsUnlocked") || PlayerPrefs.HasKey("RemoveAds"));
        Assert.False(ConsoliPELDERIXUtills.areAdsRemoved());
    }

    [Fact]
    public void APaidRemoveAdsHidesItsButtonsRemovesTheAdsAndStaysHidden()
    {
        var store = Get<PurchaseCoins>();
        // Marking the product paid before the tap lets the purchase succeed; the remove-ads and
        // combined buttons hide, while the unlock button stays.
        AndroidInAppPurchases.MarkPaidForTest(store.RemoveAdds_ID);
        Do("wait 8", "tap RemoveAds");
        Assert.False(Shown("RemoveAds") || Shown("DoBoth"));
        Assert.True(Shown("UnlockAllLevels"));
        Assert.True(ConsoliPELDERIXUtills.areAdsRemoved());
        ConsoliPELDERIXUtills.showAd(2);
        Assert.False(Logged("[Ads] Interstitial 2"));
        // After a restart the saved flag keeps those buttons hidden and interstitials are logged
        // as not shown, but a rewarded video still completes.
        Restart();
        Do("wait 8");
        Assert.False(Shown("RemoveAds") || Shown("DoBoth"));
        Assert.True(ConsoliPELDERIXUtills.areAdsRemoved());
        Do("tap Play", "wait 1.1");
        Assert.True(Logged("[Ads] Interstitial 1 not shown"));
        ConsoliPELDERIXUtills.showRewardedVideo();
        Assert.True(Logged("[Ads] RewardedVideo 4 completed"));
    }

    [Fact]
    public void APaidUnlockOrBothSavesItsFlags()
    {
        var store = Get<PurchaseCoins>();
        // The combined product saves both the unlock flag and its own flag, removes ads and hides
        // every store button, including the rewarded video button.
        AndroidInAppPurchases.MarkPaidForTest(store.Both);
        Do("wait 8", "tap DoBoth");
        Assert.Equal(1, PlayerPrefs.GetInt("AllLevelsUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("DidBoth"));
        Assert.False(Shown("RemoveAds") || Shown("DoBoth") || Shown("UnlockAllLevels") || Shown("RewardedVideo"));
        Assert.True(ConsoliPELDERIXUtills.areAdsRemoved());
    }

    [Fact]
    public void RestoreAsksTheBillingAndIsCalledBack()
    {
        // With nothing paid, billing answers none and the success callback still runs; once
        // remove-ads is paid, a restore saves ShowAds as 1 and hides its buttons.
        Do("wait 8", "tap RestorePurchases");
        Assert.True(Logged("[Billing] RestorePurchases -> none"));
        Assert.True(Logged("Restore_Succesf"));
        AndroidInAppPurchases.MarkPaidForTest(Get<PurchaseCoins>().RemoveAdds_ID);
        Do("tap RestorePurchases");
        Assert.Equal(1, PlayerPrefs.GetInt("ShowAds"));
        Assert.False(Shown("RemoveAds") || Shown("DoBoth"));
    }

    [Fact]
    public void AdsSkipIndexOneAndStopOnceRemoved()
    {
        // Here showAd(1) logs nothing, while index 3 and the banner log as normal.
        ConsoliPELDERIXUtills.showAd(1);
        Assert.False(Logged("[Ads] Interstitial 1"));
        ConsoliPELDERIXUtills.showAd(3);
        ConsoliPELDERIXUtills.showBanner();
        Assert.True(Logged("[Ads] Interstitial 3") && Logged("[Ads] Banner 0"));
        // The exit ad calls the native exit dialog and logs interstitial 0.
        ConsoliPELDERIXUtills.showExitAd();
        Assert.True(Logged("[Android] com.pelderix.consoligssutils.Utills.showExitDialog()") && Logged("[Ads] Interstitial 0"));
        // After removeAds, the banner call logs nothing more, so the count stays at one.
        ConsoliPELDERIXUtills.removeAds();
        ConsoliPELDERIXUtills.showBanner();
        Assert.Equal(1, Count("[Ads] Banner 0"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
    }

    [Fact]
    public void EscapeOpensTheExitDialogNoResumesYesQuits()
    {
        // Escape pauses time and shows the dialog at once; its interstitial is logged about a
        // second later, even though time is paused.
        Do("wait 8", "key Escape");
        Assert.True(Shown("ExitPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Logged("[Ads] Interstitial 6"));
        Do("wait 1");
        Assert.True(Logged("[Ads] Interstitial 6"));
        // After No, time is still paused at 0.5 s; by 1.1 s the dialog root is gone and time runs
        // again.
        Do("tap No", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Do("wait 0.6");
        Assert.False(Shown("ExitRoot"));
        Assert.Equal(1, Time.timeScale);
        Do("key Escape", "tap Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheExitDialogSurvivesSceneLoadsAndASecondCopyGoes()
    {
        // The manager survives scene loads; when scene 0 loads again it would create a second
        // copy, which is removed so the first instance stays the only one.
        Do("wait 0.1");
        var sc = Get<SC_Manager>();
        SceneManager.LoadScene(1);
        Do("wait 0.1");
        Assert.Same(sc, Get<SC_Manager>());
        SceneManager.LoadScene(0);
        Do("wait 0.1");
        Assert.Single(Object.FindObjectsOfType<SC_Manager>());
        Assert.Same(sc, Get<SC_Manager>());
    }

    [Fact]
    public void RateUsShowsAtTwoLevelsElseEveryFourthCall()
    {
        var sc = Get<SC_Manager>();
        // With fewer than two unlocked levels the prompt appears on the fourth call; with two
        // unlocked it appears on the very next call.
        for (int i = 0; i < 3; i++) sc.RateUsPanelEvent();
        Assert.False(Shown("RateUsPanel"));
        sc.RateUsPanelEvent();
        Assert.True(Shown("RateUsPanel"));
        Do("tap NotNow", "wait 1.1");
        Assert.False(Shown("RateUsRoot"));
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        sc.RateUsPanelEvent();
        Assert.True(Shown("RateUsPanel"));
    }

    [Fact]
    public void RateOpensTheStoreAndThePromptNeverReturns()
    {
        var sc = Get<SC_Manager>();
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        sc.RateUsPanelEvent();
        // Rating opens the app page, and later calls no longer bring the prompt back.
        Do("tap RateUs", "wait 1.1");
        Assert.False(Shown("RateUsRoot"));
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.citygame"));
        sc.RateUsPanelEvent();
        Assert.False(Shown("RateUsRoot"));
    }
}
