/*
 * Drives the in-level interface through a GameManager found by name. Start freezes time, plays the
 * level title and fade, then either starts the intro cutscene or shows the tutorial panel. Button
 * handlers pause and resume, show the level complete and failed panels, and save unlock progress
 * to PlayerPrefs. Scene loads follow a fade that runs on unscaled time, so it still plays while
 * time is stopped. Most handlers play a click sound and log to Firebase and Unity Analytics inside
 * an empty catch, so an analytics error never stops the action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using Firebase.Analytics;


public class UIController : MonoBehaviour {

    [HideInInspector]
    public GameManager gm;

    [Header("==================== Controls UI ====================")]
    public GameObject controls;
    public GameObject InGameUI;
    public GameObject vehicleControls;
    public GameObject steerUI_Car;
    public GameObject buttonUI_Car;
    public GameObject EnterCarDoor_UI;
    public GameObject ExitCarDoor_UI;
    public GameObject LockPick_UI;

    [Header("==================== Important Panels ====================")]
    public GameObject Tutorial_Intro_Panel;
    public GameObject LevelCompletePanel;
    public GameObject LevelFailedPanel;
    public GameObject PausePanel;
    public GameObject PointOfObjPanel;
    public GameObject FadePanel;

    public GameObject loading;
    public Text levelTitle;
    public GameObject blockedAreaText;
    public GameObject CutSceneUI_Holder;
    public GameObject insufficientResourcesPanel;
    public Text insufficientResourcesPanelText;

    [Header("==================== Mission Summary Panels ====================")]
    public GameObject SummaryPointUI;
    public Text SummaryPointText;

    [Header("==================== Discrete Mechanics Data ====================")]
    public Image FelonyStarsFill;
    public GameObject cash_text_UI;
    public GameObject people_text_UI;
    public GameObject lockPick_Count_UI;
    public Text throw_Count_UI;
    public Text gunAmmo_Count_UI;

    [Header("==================== Inventory UI ====================")]
    public GameObject InventoryPanel;
    public Image[] Detail_Section;
    public Sprite noWeaponImage;

    /// <summary>
    /// Static, so the chosen driving input survives scene reloads and is shared by every instance.
    /// </summary>
    public static bool isSteering = false;

    public AudioClip buttonPress;

    [Header("================= NEW WEAPON SYSTEM =================")]
    public PlayerWeaponButtonManager PWBM;

    private void Awake()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        // In video mode the controls stay active, but a CanvasGroup with alpha 0 makes them
        // invisible.
        if (gm.GameVideoMode)
        {
            CanvasGroup cg = controls.AddComponent<CanvasGroup>();
            cg.alpha = 0.0f;

            gm.playerObject.GetComponent<Invector.CharacterController.vTopDownController>().joystick.sticks[0].overrideColors = true;
        }
    }

    void Start () 
	{
        // The level starts with time frozen; ResumeGame sets the scale back to 1.
        Time.timeScale = 0.0f;

        // Levels is indexed from level 1, so level 3 reads Levels[2]; level 0 has no entry and
        // keeps its title as set.
        if (GameManager.currentActiveLevel > 0)
        {
            levelTitle.text = gm.Levels[GameManager.currentActiveLevel - 1].LevelTitle;
        }

        // Shows cash with a dollar sign, so 250 becomes "$250". Single throws unless exactly one
        // Cash entry exists.
        cash_text_UI.GetComponent<Text>().text = "$" + gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.Cash).resourceValue;
        StartCoroutine("StartingShashka");
		Cursor.visible = true;
    }

    public IEnumerator StartingShashka()
    {
        // Because && binds tighter than ||, this branch covers level 0 and every level without an
        // intro cutscene. The else branch covers levels that have one, and a negative level takes
        // neither.
        if (GameManager.currentActiveLevel > 0 && !gm.Levels[GameManager.currentActiveLevel - 1].hasIntroCutscene || GameManager.currentActiveLevel == 0)
        {
            CutSceneUI_Holder.SetActive(false);

            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(2.5f);
            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            levelTitle.GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(2.5f);

            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.player_Cam.GetComponent<Camera>().enabled = true;
            Tutorial_Intro_Panel.SetActive(true);
        }
        else if (GameManager.currentActiveLevel > 0 && gm.Levels[GameManager.currentActiveLevel - 1].hasIntroCutscene)
        {
            CutSceneUI_Holder.SetActive(true);

            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(2.5f);

            levelTitle.GetComponent<AudioSource>().Play();
            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(2.5f);

            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // Cutscene levels start their cutscenes from index 0 instead of enabling the player
            // camera and tutorial panel.
            gm.Levels[GameManager.currentActiveLevel - 1].StartCutScenes(0);
        }
    }

	public void PauseGame()
	{
        // Hides the controls, stops time and pauses player input with 0; ResumeGame reverses each
        // step with 1.
        controls.SetActive(false);
        PointOfObjPanel.SetActive(false);
		Time.timeScale = 0.0f;
        gm.playerObject.GetComponent<vThirdPersonInput>().PauseGame(0);

		// The car camera's listener is muted only when an object of that name exists; ResumeGame
		// re-enables it the same way.
		if (GameObject.Find("CarCamera") != null) {
			GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = false;
		}
        
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.SetActive(true);

        // Show Interstitial Ad
        ConsoliAds.Instance.ShowInterstitial(3);

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:Pause:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-Pause-Clicked");
        }
        catch (System.Exception)
        {
        }
    }

	public void ResumeGame() 
	{
        controls.SetActive(true);
        PointOfObjPanel.SetActive(true);
		Time.timeScale = 1.0f;
        gm.playerObject.GetComponent<vThirdPersonInput>().PauseGame(1);

		if (GameObject.Find("CarCamera") != null) {
			GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = true;
		}
        
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.SetActive(false);

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:Resume:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-Resume-Clicked");
        }
        catch (System.Exception)
        {
        }
    }

	public void LevelComplete()
	{
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
        PointOfObjPanel.SetActive(false);

        gm.minimapCam.SetActive(false);
        gm.minimapCam.GetComponent<GUIManager>().enabled = false;

        LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        // Unlocks the next level only when this one is the furthest reached and not the last. With
        // 10 levels, finishing level 3 with 3 stored saves 4; replaying level 2 with 4 stored
        // changes nothing; finishing level 10 saves nothing. A missing key reads as 0.
        if (PlayerPrefs.GetInt("LevelsUnlocked") <= GameManager.currentActiveLevel && GameManager.currentActiveLevel < GameManager.totalLevels)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", (GameManager.currentActiveLevel + 1));
        }

        // Show Interstitial Ad
        ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void LevelFailed()
    {
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
        PointOfObjPanel.SetActive(false);

        gm.minimapCam.SetActive(false);
        gm.minimapCam.GetComponent<GUIManager>().enabled = false;

        LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        // Show Interstitial Ad
        ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void LoadNextLevel()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);

        // Both branches start the same Loading coroutine.
        if (Application.loadedLevel == GameManager.totalLevels)
        {
            StartCoroutine("Loading");
        }
        else
        {
            StartCoroutine("Loading");
        }
    }

	public IEnumerator Loading()
	{
        // Unscaled animation and a realtime wait keep the fade moving while the time scale is 0,
        // as Start and PauseGame set it.
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1.0f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSecondsRealtime(2.0f);

        // Sets a static flag on MainMenuController before loading scene 0; GameFinishLoading sets
        // isGPtoMM instead.
        MainMenuController.isGPtoLS = true;
        SceneManager.LoadScene(0);
    }

    public IEnumerator GameFinishLoading()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1.0f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSecondsRealtime(2.0f);

        MainMenuController.isGPtoMM = true;
        SceneManager.LoadScene(0);
    }

    public void ContinueLC()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        StartCoroutine("ContinueLCLoading");

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:LevelCompleteContinue:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-LevelCompleteContinue-Clicked");
        }
        catch (System.Exception)
        {
        }
    }

    public IEnumerator ContinueLCLoading()
    {


        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.5f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(0.5f);

        LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // With the static level number reset to 0, the reloaded scene leaves the title unset and
        // StartingShashka takes the no-cutscene path.
        GameManager.currentActiveLevel = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ContinueLF()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        StartCoroutine("ContinueLFLoading");

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:LevelFailContinue:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-LevelFailContinue-Clicked");
        }
        catch (System.Exception)
        {
        }
    }

    public IEnumerator ContinueLFLoading()
    {


        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.5f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(0.5f);

        LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        GameManager.currentActiveLevel = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Restart()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:Restart:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-Restart-Clicked");
        }
        catch (System.Exception)
        {
        }

        // Reloads the scene by index without touching the static currentActiveLevel, so the same
        // level starts again.
        SceneManager.LoadScene(Application.loadedLevel);
    }

    public void GoToMainMenu()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Resets level state before scene 0 is loaded.
        gm.ResetLevelState();

        // Analytics Event
        try
        {
            FirebaseAnalytics.LogEvent("Gameplay:GoToMainMenu:Clicked");
            UnityEngine.Analytics.Analytics.CustomEvent("Gameplay-GoToMainMenu-Clicked");
        }
        catch (System.Exception)
        {
        }

        SceneManager.LoadScene(0);
    }

    // Car Control (Touch Steering / Touch Buttons)
    public void ChangeDriveInput()
    {
        // Flips the static flag and shows exactly one of the steering UI or the button UI.
        if (isSteering)
        {
            isSteering = false;
            steerUI_Car.SetActive(false);
            buttonUI_Car.SetActive(true);
        }
        else
        {
            isSteering = true;
            steerUI_Car.SetActive(true);
            buttonUI_Car.SetActive(false);
        }
    }
}
