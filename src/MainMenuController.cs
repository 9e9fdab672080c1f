/*
 * Runs the main menu. Start reads the unlocked level count, plays the fade and, on a fresh start,
 * the item animations. Buttons play a click sound and log analytics. Play fades, requests an
 * interstitial ad, swaps to the loading panel and loads build index 1 asynchronously; Update
 * mirrors that progress into the bar. The settings methods switch between the list and sub-panels,
 * and GraphicsSettings calls the Set methods to mark the current option.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Firebase.Analytics;
using UnityEngine.Analytics;

public class MainMenuController : MonoBehaviour
{

    [Header("==================== Data ====================")]
        public int LevelsUnlocked;

    [Header("==================== MainMenu Panels/Items ====================")]
        public GameObject[] MMItems;
        public GameObject MMPanel;
        public GameObject NG_Splash;
        public GameObject loading;
        public loading loadingScript;
        public GameObject FadePanel;
        /// <summary>
        /// Static flags survive scene loads. When either is set, Start skips the menu's intro
        /// animations.
        /// </summary>
        public static bool isGPtoLS;
        public static bool isGPtoMM = false;

        public AudioClip Button_Sound;

    [Header("==================== Settings Panel ====================")]
        public GameObject SettingsPanel;
        public GameObject Settings_Btn;
        public Text Settings_Title;

    [Header("==================== Graphics Settings ====================")]
        public GameObject Graphics_Btn;
        public GameObject GraphicsPanel;
        public Button[] textureQuality;
        public Button[] shadowOnOff;
        public Button[] shadowResolution;
        public Button[] antiAliasingOnOff;

    [Header("==================== Audio Settings ====================")]
        public GameObject Audio_Btn;
        public GameObject AudioPanel;

    [Header("==================== Controls Settings ====================")]
        public GameObject Controls_Btn;
        public GameObject ControlsPanel;

    float loadingVal;
    bool loadingGame;
    AsyncOperation loadingGameOperation;

    void Start()
    {
        // The WaitForSeconds calls in MMToLS and LSToMM use scaled time and would never finish at
        // a timeScale of 0.
        Time.timeScale = 1;

        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);

        // The intro fade; arriving from the game, this one toggle clears the black the game left.
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        if (isGPtoMM == false && isGPtoLS == false)
        {
            for (int i = 0; i < MMItems.Length; i++)
            {
                // Invoke runs PlayAnim by name after each item's own delay, staggering them.
                MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
            }
        }

        FirebaseAnalytics.LogEvent("MainMenu:Screen:Start");
        Analytics.CustomEvent("MainMenu-Screen-Start");
    }

    void Update()
    {
        if (loadingGame)
        {
            // A progress of 0.456 shows "Loading 46%" and fills the bar 45.6%. The "####" format
            // prints nothing for 0.
            loadingVal = loadingGameOperation.progress;
            loadingScript.loadingPercent.text = "Loading " + (loadingVal * 100f).ToString("####") + "%";
            loadingScript.loadingbar.fillAmount = loadingVal;
        }
    }
    public void PlayButton(){

        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);

        // Started by name so LSToMM can stop it with StopCoroutine(string).
        StartCoroutine("MMToLS");

        FirebaseAnalytics.LogEvent("MainMenu:Play:Clicked");
        Analytics.CustomEvent("MainMenu-Play-Clicked");
    }

    public void More()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        FirebaseAnalytics.LogEvent("MainMenu:More:Clicked");
        Analytics.CustomEvent("MainMenu-More-Clicked");
    }

    public void Rate()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.vegas.gangster.auto.theft");
        FirebaseAnalytics.LogEvent("MainMenu:Rate:Clicked");
        Analytics.CustomEvent("MainMenu-Rate-Clicked");
    }

    public void PrivacyPolicy()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://examplestudio.example/privacy.html");
        FirebaseAnalytics.LogEvent("MainMenu:PrivacyPolicy:Clicked");
        Analytics.CustomEvent("MainMenu-PrivacyPolicy-Clicked");
    }

    public IEnumerator MMToLS()
    {

        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }

        // Toggled twice, one second apart; the ad request and panel swap follow the second toggle.
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(1f);

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        ConsoliAds.Instance.ShowInterstitial(1);


        loading.SetActive(true);
        MMPanel.SetActive(false);

        loadingVal = 0f;
        // Any bar animation is stopped and the bar is reset to 0 before Update takes over.
        loadingScript.StopCoroutine("LoadingBar");
        loadingScript.loadingPercent.text = "Loading " + (loadingVal * 100f).ToString() + "%";
        loadingScript.loadingbar.fillAmount = loadingVal;

        yield return new WaitForSeconds(1);

        // Set in the same step as the operation, so Update never reads the flag without it.
        loadingGame = true;
        loadingGameOperation = SceneManager.LoadSceneAsync(1);

    }

    /// <summary>
    /// The way back of MMToLS: stops it, then the items' animations and the fade, then the
    /// loading panel is hidden and the menu panel shown.
    /// </summary>
    public IEnumerator LSToMM()
    {
        StopCoroutine("MMToLS");
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(false);
        MMPanel.SetActive(true);
    }

    private IEnumerator LoadingAd()
    {
        yield return new WaitForSecondsRealtime(0f);

        ConsoliAds.Instance.ShowInterstitial(2);
    }

    public void BackToMM()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("LSToMM");
    }

    /// <summary>
    /// Both opening and closing reset to the list view. The main panel shows only when val is
    /// false.
    /// </summary>
    public void Settings(bool val)
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        SettingsPanel.SetActive(val);
        Settings_Btn.SetActive(!val);

        Settings_Title.gameObject.SetActive(true);
        Graphics_Btn.SetActive(true);
        Audio_Btn.SetActive(true);
        Controls_Btn.SetActive(true);

        GraphicsPanel.SetActive(false);
        AudioPanel.SetActive(false);
        ControlsPanel.SetActive(false);

        MMPanel.SetActive(!val);
    }

    public void OpenGraphicsPanel()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Settings_Title.gameObject.SetActive(false);
        Graphics_Btn.SetActive(false);
        Audio_Btn.SetActive(false);
        Controls_Btn.SetActive(false);
        GraphicsPanel.SetActive(true);

    }

    public void OpenAudioPanel()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Settings_Title.gameObject.SetActive(false);
        Graphics_Btn.SetActive(false);
        Audio_Btn.SetActive(false);
        Controls_Btn.SetActive(false);
        AudioPanel.SetActive(true);
    }

    /// <summary>
    /// Re-enables every button, then greys out the chosen one. val outside the array throws.
    /// </summary>
    public void SetTextureQuality(int val)
    {
        for (int i = 0; i < textureQuality.Length; i++)
        {
            textureQuality[i].interactable = true;
        }
        textureQuality[val].interactable = false;
    }

    public void SetShadowsOnOff(int val)
    {
        for (int i = 0; i < shadowOnOff.Length; i++)
        {
            shadowOnOff[i].interactable = true;
        }
        shadowOnOff[val].interactable = false;
    }

    /// <summary>
    /// The order must match GraphicsSettings: 0 Low, 1 Medium, 2 VeryHigh.
    /// </summary>
    public void SetShadowsQuality(int val)
    {
        for (int i = 0; i < shadowResolution.Length; i++)
        {
            shadowResolution[i].interactable = true;
        }
        shadowResolution[val].interactable = false;
    }

    public void SetAntiAliasingOnOff(int val)
    {
        for (int i = 0; i < antiAliasingOnOff.Length; i++)
        {
            antiAliasingOnOff[i].interactable = true;
        }
        antiAliasingOnOff[val].interactable = false;
    }



}
