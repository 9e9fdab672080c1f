/*
 * Drives one mission start point. When the player enters its trigger it shows a paged description,
 * and on confirmation it checks and spends the required resources. It then fades, turns on the
 * level's objects, spawns the player and deactivates itself. It also plays intro cutscenes: either
 * one Animation timed by fixed waits, or a chain of scene objects through a coroutine that
 * restarts itself for the next index. SkipCS can cut either route short. Completion and failure
 * write the spawn state and player position to GameManager statics, invoke inspector events and
 * log analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

using Firebase.Analytics;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Inspector data for one objective: current and required values, whether meeting it completes
    /// the level, progress text parts and a fulfilment event. Nothing in this class compares the
    /// values.
    /// </summary>
    [System.Serializable]
    public class LevelObjectives
    {
        public string objectiveName = string.Empty;
        public float currentValue;
        public float requiredValue;
        public bool levelCompleteIfFulfilled;

        [System.Serializable]
        public class PI_UIElements
        {
            public GameObject resourceUI;
            public Text resourceUIText;
            public string resourceUITextPrefix = string.Empty;
            public string resourceUITextSuffix = string.Empty;
        }

        public PI_UIElements UIElements;

        public CustomEvent onFulfilledEvent;

    }

    /// <summary>
    /// An argument-less UnityEvent made Serializable so the inspector can wire OnLevelStart and
    /// CutSceneEnd_Events.
    /// </summary>
    [System.Serializable]
    public class TriggerEvents : UnityEngine.Events.UnityEvent
    {
    }
    public enum LevelStatus
    {
        Active,
        Completed,
        Locked,
        Unlocked,
        New
    }

    [Header("==================== Level Info Stuff ====================")]
        public LevelStatus levelStatus;
        public int LevelNo;
        public string LevelTitle;
        public bool isFelonyAllowed;
        public string[] LevelDescription;
        /// <summary>
        /// Index of the next page UpdateLevelDescription shows. Entry moves it from 0 to 1 because
        /// page 0 goes straight into the panel. It returns to 0 on exit or after the last page.
        /// </summary>
        int descriptionIndex;
        public GameObject LevelDescription_Panel;

    public GameObject LevelDesignSet;

    /// <summary>
    /// When set, paging ends one page early: the Next button hides after page Length-2.
    /// </summary>
    public bool isDirectStarted;
    public Transform customSpawnPoint;

    public GameManager.ResourceRequirements[] resourceRequirements;

    public bool UpdateSummaryPoint;
    public string SummaryPoint;
    public GameObject nextPOI;

    [SerializeField]
    public TriggerEvents OnLevelStart;
    
    public Button NextButt;

    [Header("==================== Level Initialize Stuff ====================")]
        public GameManager.SpawnState levelStartPlayerSpawnState = GameManager.SpawnState.DontOverride;
        public string insufficientRequirementsText = "You need the following items to start this mission:";
        public bool enablePlayerControl = true;

    [Header("==================== Level End Stuff ====================")]
        public int enemiesDefeated;
        public int levelEnemies;
        public bool allKilledComplete;
        public GameManager.PlayerInventory[] levelCompleteRewards;
        public GameManager.SpawnState levelCompletePlayerSpawnState;
        public GameManager.SpawnState levelFailPlayerSpawnState;
        public bool useObjectivesForLevelComplete;
        [SerializeField]
        public List<LevelObjectives> levelObjectives;
        [Space(2)]
        [SerializeField]
        public CustomEvent levelCompleteEvent;
        [SerializeField]
        public CustomEvent levelFailEvent;

    [Header("==================== Cutscene System ====================")]
    public bool hasIntroCutscene;
    public bool hasAnimationComponent;
    public float AnimationSpeed1;

    public GameObject[] Intro_CutScenes;
    public Text cutscenes_Texts_Black;
    public Text cutscenes_Texts_Cam;

    public int currentCutScene;

    GameManager gm;

    [SerializeField]
    public TriggerEvents CutSceneEnd_Events;

        void Awake()
        {
            // Needs an object named exactly GameManager in the scene; without one, GetComponent on
            // null throws.
            gm = GameObject.Find("GameManager").GetComponent<GameManager>();

            // Page 0 is preloaded only while the Level1CompletedOnce key is 0 or missing.
            // LevelDescription must not be empty.
            if (PlayerPrefs.GetInt("Level1CompletedOnce", 0) == 0)
            {
                LevelDescription_Panel.GetComponentInChildren<AutoType>(true).story = LevelDescription[0];
            }

            if (descriptionIndex == 0)
            {
                descriptionIndex++;
            }
        }




    /// <summary>
    /// cutSceneNo matters only on the scene-chain route. Both coroutines start by name so SkipCS
    /// can stop them with StopCoroutine(string).
    /// </summary>
    public void StartCutScenes(int cutSceneNo)
    {
        if (hasAnimationComponent)
        {
            StartCoroutine("PlayCutScene2");
        }
        else
            StartCoroutine("PlayCutScene", cutSceneNo);
    }

   public IEnumerator PlayCutScene2()
    {
        gm.player_Cam.GetComponent<AudioListener>().enabled = false;

        Intro_CutScenes[0].SetActive(true);

        Intro_CutScenes[0].GetComponent<Animation>().Play();

        // Iterating an Animation yields its AnimationStates, so each clip gets AnimationSpeed1; at
        // 2, a 10-second clip plays in 5.
        foreach(AnimationState state in Intro_CutScenes[0].GetComponent<Animation>())
        {
            state.speed = AnimationSpeed1;
        }

        // This wait is fixed and ignores clip length and speed.
        yield return new WaitForSeconds(70f);
        // OpenCloseObjectAnimation toggles the fade panel. This call and the one at the end undo
        // each other, and the camera, audio and UI changes happen in between.
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(gm.uicontroller.FadePanel.GetComponent<EasyTween>().GetAnimationDuration());

        Intro_CutScenes[0].SetActive(false);

        gm.player_Cam.GetComponent<AudioListener>().enabled = true;
        gm.player_Cam.GetComponent<Camera>().enabled = true;

        EndEvents();
        yield return new WaitForSeconds(3f);
        gm.uicontroller.CutSceneUI_Holder.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        gm.uicontroller.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }


    void EndEvents()
    {
        CutSceneEnd_Events.Invoke();
    }

    public void SkipCutScene()
    {
        StartCoroutine("SkipCS");
    }

    /// <summary>
    /// Stops the running cutscene coroutine and then repeats its closing steps with a shorter final
    /// wait, so both routes end with the same camera, audio and UI state.
    /// </summary>
    IEnumerator SkipCS()
    {
        // Stopping by name also ends any PlayCutScene already restarted for a later index, because
        // every run shares the name.
        StopCoroutine("PlayCutScene2");
        StopCoroutine("PlayCutScene");

        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(gm.uicontroller.FadePanel.GetComponent<EasyTween>().GetAnimationDuration());

        // currentCutScene is the index the scene chain had reached, so only that object is
        // switched off.
        Intro_CutScenes[currentCutScene].SetActive(false);

        gm.uicontroller.gm.player_Cam.GetComponent<AudioListener>().enabled = true;
        gm.player_Cam.GetComponent<Camera>().enabled = true;

        EndEvents();

        yield return new WaitForSeconds(1f);
        gm.uicontroller.CutSceneUI_Holder.SetActive(false);

        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        gm.uicontroller.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    
   /// <summary>
   /// Plays one scene object, increments currentCutScene and restarts itself with it. cutSceneNo
   /// should equal currentCutScene on the first call for the chain to walk 0, 1, 2. With three
   /// scenes, the third run sees 3, which is past index 2, so it finishes.
   /// </summary>
   public IEnumerator PlayCutScene(int cutSceneNo)
    {
        Intro_CutScenes[cutSceneNo].SetActive(true);

        #region Cam Cutscene Text
        yield return new WaitForSeconds(1);
                
        // Each scene object needs Cutscene_Data. A null textCam skips both the show and hide
        // toggles, keeping them paired.
        if (Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textCam != null)
        {
            cutscenes_Texts_Cam.text = Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textCam;
            cutscenes_Texts_Cam.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        #endregion

        if (Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>())
        {
            Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>().Play();
        }

        // Timing starts after the one-second caption delay, so a scene with duration 5 stays up 6
        // seconds before the fade starts.
        float playTime = Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().duration;
        yield return new WaitForSeconds(playTime);

        #region Cam Text 
        if (Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textCam != null)
        {
            cutscenes_Texts_Cam.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        #endregion
                
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(gm.uicontroller.FadePanel.GetComponent<EasyTween>().GetAnimationDuration());


        #region Black Cutscene Text
        if (Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textBlack != null)
        {
            cutscenes_Texts_Black.text = Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textBlack;
            cutscenes_Texts_Black.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(2);

        if (Intro_CutScenes[cutSceneNo].GetComponent<Cutscene_Data>().textBlack != null)
        {
            cutscenes_Texts_Black.gameObject.SetActive(false);
        }
        #endregion

        Intro_CutScenes[cutSceneNo].SetActive(false);

        /// Fade Out
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        currentCutScene++;

        if (currentCutScene <= (Intro_CutScenes.Length - 1))
        {
            StartCoroutine("PlayCutScene", currentCutScene);
        }
        else
        {
            // After the last scene, the camera and tutorial panel return and fog turns off. This
            // route does not invoke CutSceneEnd_Events or touch the AudioListener.
            gm.player_Cam.GetComponent<Camera>().enabled = true;
            gm.uicontroller.CutSceneUI_Holder.SetActive(false);

            gm.uicontroller.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            // GameObject.Find sees only active objects, so an inactive CutScenes_Samaan is left as
            // it is.
            if (GameObject.Find("CutScenes_Samaan"))
            {
                GameObject.Find("CutScenes_Samaan").SetActive(false);
            }

            RenderSettings.fog = false;
        }
    }

    /// <summary>
    /// Each entry restarts the pages at 0 and sets this instance as gm.currentLevelManager; exit
    /// clears it.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            LevelDescription_Panel.GetComponentInChildren<AutoType>(true).story = LevelDescription[0];

            if (descriptionIndex == 0)
            {
                descriptionIndex++;
            }

            LevelDescription_Panel.SetActive(true);
            gm.currentLevelManager = this;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // Exit resets paging and re-shows Next, so the next entry begins at page 1 with paging
            // enabled.
            LevelDescription_Panel.GetComponentInChildren<AutoType>(true).story = null;
            descriptionIndex = 0;
            LevelDescription_Panel.SetActive(false);
            gm.currentLevelManager = null;
            NextButt.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With four pages and isDirectStarted false, successive calls show pages 1, 2 and 3. After
    /// page 3 the index reaches 4, Next hides and the index wraps to 0.
    /// </summary>
    public void UpdateLevelDescription()
    {
        if (descriptionIndex < LevelDescription.Length)
        {
            LevelDescription_Panel.transform.GetComponentInChildren<AutoType>().story = string.Empty;
            LevelDescription_Panel.transform.GetComponentInChildren<Text>().text = string.Empty;
            LevelDescription_Panel.transform.GetComponentInChildren<AutoType>().StopCoroutine("PlayText");
            LevelDescription_Panel.transform.GetComponentInChildren<AutoType>().story = LevelDescription[descriptionIndex];
            LevelDescription_Panel.transform.GetComponentInChildren<AutoType>().StartCoroutine("PlayText");
            descriptionIndex++;

            if(descriptionIndex == (LevelDescription.Length) && !isDirectStarted)
            {
                NextButt.gameObject.SetActive(false);
                descriptionIndex = 0;
            }else if(isDirectStarted && descriptionIndex == (LevelDescription.Length - 1))
            {
                NextButt.gameObject.SetActive(false);
                descriptionIndex = 0;
            }
        }
    }

    public void ConversationCompleted_OK()
    {
        // The first pass only checks, so a shortfall leaves the inventory untouched.
        bool resourcesAvailable = true;
        string insufficientResourcesText = insufficientRequirementsText;

        for (int i = 0; i < resourceRequirements.Length; i++)
        {

            // A requirement fails only when an inventory entry of that name holds less than
            // requiredValue; a missing entry passes. Needing Cash 100 while holding 60 appends "
            // Cash: 100". Single and SingleOrDefault throw if two entries share a name.
            if (resourceRequirements[i].requirementType == GameManager.ResourceRequirements.RequirementType.Overall &&
            gm.playerInventory.SingleOrDefault(x => x.resourceName == resourceRequirements[i].resourceName) != null &&
            gm.playerInventory.Single(x => x.resourceName == resourceRequirements[i].resourceName).resourceValue < resourceRequirements[i].requiredValue)
            {
                resourcesAvailable = false;

                insufficientResourcesText = insufficientResourcesText + " " + resourceRequirements[i].resourceName + ": " + resourceRequirements[i].requiredValue;
            }
        }

        if (resourcesAvailable)
        {
            insufficientResourcesText = string.Empty;

            // The second pass spends only consumable Overall requirements that exist in the
            // inventory.
            for (int i = 0; i < resourceRequirements.Length; i++)
            {
                if (resourceRequirements[i].requirementType == GameManager.ResourceRequirements.RequirementType.Overall && resourceRequirements[i].consumable &&
                gm.playerInventory.SingleOrDefault(x => x.resourceName == resourceRequirements[i].resourceName) != null)
                {
                    gm.UseResource(resourceRequirements[i].resourceName, resourceRequirements[i].requiredValue);
                }
            }
            StartCoroutine("LevelInitialization");
        }
        else
        {
            gm.uicontroller.insufficientResourcesPanelText.text = insufficientResourcesText;
            gm.uicontroller.insufficientResourcesPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Fades out, swaps the description panel for game UI, turns on the level set, spawns the
    /// player, fades back in, then deactivates this start point.
    /// </summary>
    private IEnumerator LevelInitialization()
    {
        GameManager.currentActiveLevel = LevelNo;

        gm.uicontroller.InGameUI.SetActive(false);
        gm.minimapCam.GetComponent<GUIManager>().enabled = false;
        gm.minimapCam.SetActive(false);

        // Both fades are forced to 0.5 s, and each wait reads the duration back so the swaps
        // happen between toggles.
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.50f);
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(gm.uicontroller.FadePanel.GetComponent<EasyTween>().GetAnimationDuration());

        yield return new WaitForSeconds(0f);

        LevelDescription_Panel.SetActive(false);
        gm.uicontroller.InGameUI.SetActive(true);

        if (enablePlayerControl)
        {
            gm.uicontroller.controls.SetActive(true);
            gm.LockUnlockPlayerMovement(false);
        }

        gm.uicontroller.SummaryPointUI.SetActive(true);
        NextButt.gameObject.SetActive(true);
        // GetChild(0) throws if this object has no children.
        GetComponent<BoxCollider>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);

        LevelDesignSet.SetActive(true);

        if(nextPOI)nextPOI.SetActive(true);

        gm.ToggleLevelPointsState(false);

        // Level Specific Code After this.
        gm.SpawnPlayer(levelStartPlayerSpawnState);

        // Listeners run after SpawnPlayer is called.
        OnLevelStart.Invoke();

        if (UpdateSummaryPoint && gm)
        {
            gm.SummaryPointUpdate(SummaryPoint);
        }

        yield return new WaitForSeconds(0.25f);

        gm.uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.50f);
        gm.uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(gm.uicontroller.FadePanel.GetComponent<EasyTween>().GetAnimationDuration());

        gm.minimapCam.GetComponent<GUIManager>().enabled = true;
        gm.minimapCam.SetActive(true);

        // The catch keeps an analytics exception from stopping the coroutine before this object
        // deactivates.
        try
        {
            // The label joins the level number, for example FreeRoamMode3.
            FirebaseAnalytics.LogEvent("LevelProgression", "Completed", "FreeRoamMode" + LevelNo);
            FirebaseAnalytics.LogEvent("LevelProgression", "Start", LevelNo);
            UnityEngine.Analytics.Analytics.CustomEvent("FreeRomeMode - End");
            UnityEngine.Analytics.Analytics.CustomEvent("Level" + LevelNo + " - Start");
        }
        catch (Exception e)
        {

        }



        this.gameObject.SetActive(false);
    }

    public void OnLevelComplete()
    {
        // The statics are set before rewards and the event, so levelCompleteEvent listeners
        // already see them.
        GameManager.spawnState = levelCompletePlayerSpawnState;
        GameManager.lastPlayerPosition = gm.player.transform.position;

        for (int i = 0; i < levelCompleteRewards.Length; i++)
        {

            gm.AddResource(levelCompleteRewards[i].resourceName, levelCompleteRewards[i].resourceValue);
        }

        levelCompleteEvent.Invoke();

        try
        {


            FirebaseAnalytics.LogEvent("LevelProgression", "Completed", "LevelComplete" + LevelNo);
            FirebaseAnalytics.LogEvent("LevelProgression", "Start", LevelNo);
            UnityEngine.Analytics.Analytics.CustomEvent("Level" + LevelNo + " - Complete");
        }
        catch (Exception e)
        {

        }
    }

    public void OnLevelFail()
    {
        GameManager.spawnState = levelFailPlayerSpawnState;
        GameManager.lastPlayerPosition = gm.player.transform.position;
        levelFailEvent.Invoke();

        try
        {


            FirebaseAnalytics.LogEvent("LevelProgression", "Completed", "Levelfailed" + LevelNo);
            FirebaseAnalytics.LogEvent("LevelProgression", "Start", LevelNo);
            UnityEngine.Analytics.Analytics.CustomEvent("Level" + LevelNo + " - Fail");
        }
        catch (Exception e)
        {

        }
    }
}
