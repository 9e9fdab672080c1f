/*
 * Runs one scene of the game. In Awake it loads saved cash and unlocked levels from PlayerPrefs,
 * marks each level trigger point as completed or new, and then either enters the saved active
 * level or places the player in free roam at the spawn point picked by the static spawnState.
 * AddResource and UseResource handle every inventory change: they refresh the bound UI text and
 * save the value under the resource's name. Kills, objective increments and item purchases update
 * counters that can start the LevelComplete coroutine, while LevelFailed freezes the player and,
 * in free roam, selects the hospital spawn. Static fields keep the active level and spawn choice
 * across scene loads, and the remaining methods pass UI events on to the player, cameras and
 * lighting.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

/// <summary>
/// Most of its work happens in Awake, so inspector references such as Levels, missionMarkerRadar,
/// NoActiveMissionPoint and MainDirectionalLight must already be assigned before the scene starts.
/// </summary>
public class GameManager : MonoBehaviour
{

    [Header("==================== Important References ====================")]
    public GameObject minimapCam;
    public GameObject playerObject;
    /// <summary>
    /// Used for spawning and for strafing settings; the purchase and input forwarding methods read
    /// components from playerObject instead.
    /// </summary>
    public PlayerScript player;
    public GameObject player_Cam;
    public GameObject car_Cam;
    public GameObject currentCar;
    public Radar missionMarkerRadar;
    public TriggerActionScript_Old NoActiveMissionPoint;
    /// <summary>
    /// When set, conversation callbacks go to this point before the level manager or the free-roam
    /// point.
    /// </summary>
    public TriggerActionScript_Old currentAreaOfBreak;
    /// <summary>
    /// Null in free roam and again after LevelComplete or LevelFailed runs; the objective methods
    /// check currentActiveLevel rather than this reference.
    /// </summary>
    public LevelManager currentLevelManager;
    public UIController uicontroller;
    [Tooltip("Current Interactable Item in your Range")]
    public vHealthItem currentItem;
    public WorldManager wm;
    public FelonySystem fs;

    [Header("==================== Soft Currency / Data ====================")]
    [HideInInspector]
    public static int totalLevels;
    /// <summary>
    /// Number of level points shown on the map; the last one of them is the new, not yet completed
    /// level.
    /// </summary>
    public int LevelsUnlocked;
    /// <summary>
    /// One-based index into Levels, where 0 means free roam. Being static, it keeps its value when
    /// the scene is loaded again.
    /// </summary>
    public static int currentActiveLevel;
    /// <summary>
    /// Every resource name must appear exactly once, because lookups use Single and throw on no
    /// match or on several matches.
    /// </summary>
    [SerializeField] public List<PlayerInventory> playerInventory;
    /// <summary>
    /// Counts drinks bought; UseItem compares it with an item's noOfBought to raise that item's
    /// event.
    /// </summary>
    public int HealthConsumed;

    public Light MainDirectionalLight;
    /// <summary>
    /// Captured in Awake and used by DimDL as the level to fade back to.
    /// </summary>
    float MDL_OriginalIntensity;

    /// <summary>
    /// Only element 0 is used, as the sound played when a resource is added.
    /// </summary>
    public AudioSource[] audioManager;

    /// <summary>
    /// When true, SummaryPointUpdate still sets the text but does not show the summary panel.
    /// </summary>
    [HideInInspector]
    public bool GameVideoMode;
    private int graphicsQuality;

    /// <summary>
    /// Indexed by level number minus one, so level 3 is Levels[2]; it needs at least as many
    /// entries as LevelsUnlocked can reach, which is 8 when every level is unlocked.
    /// </summary>
    public LevelManager[] Levels;

    //spawn Points
    public Transform[] defaultSpawnPoints;
    /// <summary>
    /// Used by the Hospital spawn, which also charges 50 cash.
    /// </summary>
    public Transform[] hospitalSpawnPoints;
    /// <summary>
    /// Used by the PoliceStation spawn, which also charges 100 cash.
    /// </summary>
    public Transform[] policeStationSpawnPoints;

    /// <summary>
    /// Static, so a choice made before a scene reload, such as Hospital after a free-roam failure,
    /// is applied by the next initialization.
    /// </summary>
    [Header("==================== Spawn Setting ====================")]
    public static SpawnState spawnState = SpawnState.Default;
    /// <summary>
    /// Read only by the LastPosition spawn, which sets the position and keeps the current rotation.
    /// </summary>
    public static Vector3 lastPlayerPosition = Vector3.zero;

    [Header("==================== Lighting (Lightmaps Settings) ====================")]
    public bool isDayTime;
    [Header("Daytime Settings")]
    public Color dayLightColor;        //Main Directional Light Color
    public Color dayFogColor;          //Scene Fog Color.
    public LayerMask dayLayerMask;     //Lightmaps should be built with this environment to visible in scene view
    [Header("Nighttime Settings")]
    public Color nightLightColor;
    public Color nightFogColor;
    public LayerMask nightLayerMask;
    /// <summary>
    /// Filled in Start from the scene's baked lightmaps; night mode puts these back after day mode
    /// has cleared them.
    /// </summary>
    LightmapData[] lightmapDataOriginal;
    [SerializeField]
    public LightmapData[] newData;

    /// <summary>
    /// Applies either the day or the night colour, culling mask and fog to the light, the fog and
    /// both camera backgrounds. Day also removes the baked lightmaps and night restores them.
    /// </summary>
    public void ToggleDayNight()
    {
        if (isDayTime)
        {
            MainDirectionalLight.color = dayLightColor;
            MainDirectionalLight.cullingMask = dayLayerMask;
            RenderSettings.fogColor = dayFogColor;
            player_Cam.GetComponent<Camera>().backgroundColor = dayFogColor;
            car_Cam.GetComponent<Camera>().backgroundColor = dayFogColor;
            ToggleLightmaps(false);
        }
        else
        {
            MainDirectionalLight.color = nightLightColor;
            MainDirectionalLight.cullingMask = nightLayerMask;
            RenderSettings.fogColor = nightFogColor;
            player_Cam.GetComponent<Camera>().backgroundColor = nightFogColor;
            car_Cam.GetComponent<Camera>().backgroundColor = nightFogColor;
            ToggleLightmaps(true);
        }
    }
    /// <summary>
    /// true restores the lightmaps captured in Start and false sets an empty array, leaving the
    /// scene with no baked lighting. Calling it with true before Start has run would assign an
    /// unset array.
    /// </summary>
    public void ToggleLightmaps(bool state)
    {
        if (state)
        {
            LightmapSettings.lightmaps = lightmapDataOriginal;
            print("raat ho gai");
        }
        else
        {
            LightmapSettings.lightmaps = new LightmapData[0];
            print("din ho gaya");
        }
    }

    /// <summary>
    /// Awake runs before Start, so cash and level state are ready before lighting is captured and
    /// applied.
    /// </summary>
    void Awake()
    {
        // GameManagerInitialization reads this value when AllLevelsUnlocked is set, so it must be
        // assigned first.
        totalLevels = 8;
        Screen.SetResolution(1024, 576, true);

        // Loads saved cash, starting at 500 when nothing is saved. The cash UI text is not
        // refreshed here; the next AddResource or UseResource does that.
        playerInventory.Where(x => x.resourceName == ResourceType.Cash).Single().resourceValue
            = PlayerPrefs.GetFloat(ResourceType.Cash, 500);

        GameManagerInitialization();
        // Read after initialization and before any dimming, so it holds the intensity set in the
        // scene.
        MDL_OriginalIntensity = MainDirectionalLight.intensity;
    }
    /// <summary>
    /// Shows the unlocked level points first, then either starts the active level or sets up free
    /// roam; only free roam spawns the player from here.
    /// </summary>
    public void GameManagerInitialization()
    {
        // Defaults to 1, so a fresh save shows only the first level point.
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        if (PlayerPrefs.GetInt("AllLevelsUnlocked") == 1)
        {
            LevelsUnlocked = totalLevels;
        }
        // Example: with LevelsUnlocked = 3, Levels[0] and Levels[1] become Completed, Levels[2]
        // becomes New and the radar marker points at it. Levels beyond that keep their state from
        // the scene.
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            Levels[i].levelStatus = LevelManager.LevelStatus.Completed;
            if (i == LevelsUnlocked - 1)
            {
                Levels[i].levelStatus = LevelManager.LevelStatus.New;
                missionMarkerRadar.trackedObjects[0] = Levels[i].gameObject;
                missionMarkerRadar.enabled = true;
            }

            Levels[i].GetComponent<BoxCollider>().enabled = true;
            Levels[i].gameObject.SetActive(true);
        }
        // Until the first level has been completed once, the game always starts straight into
        // level 1, whatever the saved active level is.
        if (PlayerPrefs.GetInt("Level1CompletedOnce", 0) == 0)
        {
            currentActiveLevel = 1;
        }

        // The active level's trigger collider and first child are switched off and its level
        // design is switched on. Its spawn state is copied into the static spawnState but is not
        // applied here. If that level is Locked, neither branch runs.
        if (currentActiveLevel > 0 && Levels[currentActiveLevel - 1].levelStatus != LevelManager.LevelStatus.Locked)
        {
            Levels[currentActiveLevel - 1].GetComponent<Collider>().enabled = false;
            Levels[currentActiveLevel - 1].transform.GetChild(0).gameObject.SetActive(false);
            Levels[currentActiveLevel - 1].LevelDesignSet.SetActive(true);
            currentLevelManager = Levels[currentActiveLevel - 1];
            currentLevelManager.isDirectStarted = true;
            spawnState = currentLevelManager.levelStartPlayerSpawnState;
            // With a level active, the free-roam conversation point is hidden.
            NoActiveMissionPoint.gameObject.SetActive(false);
        }
        else if (currentActiveLevel == 0)
        {

            // Free roam: the free-roam conversation point is shown and any area of break is
            // cleared.
            NoActiveMissionPoint.gameObject.SetActive(true);
            currentAreaOfBreak = null;
            // Any exception from the analytics calls is caught and ignored, so initialization
            // carries on even if logging fails.
            try
            {
                FirebaseAnalytics.LogEvent("LevelProgression", "Started", "Levelfailed" + currentLevelManager.LevelNo);
                FirebaseAnalytics.LogEvent("LevelProgression", "Start", currentLevelManager.LevelNo);
            }
            catch (System.Exception)
            {

            }
        }
        print(spawnState + " " + lastPlayerPosition);


        // SpawnPlayer runs only in free roam. Example: after a free-roam failure, spawnState is
        // Hospital, so the player appears at a hospital point and loses 50 cash.
        if (currentActiveLevel == 0)
        {
            SpawnPlayer(spawnState);
        }
    }

    /// <summary>
    /// Each branch sets the static spawnState back to Default, so a spawn choice such as Hospital
    /// is used only once.
    /// </summary>
    public void SpawnPlayer(SpawnState state)
    {
        if (state == SpawnState.Default)
        {
            // The static spawnState goes back to Default, so a later reload spawns here again.
            spawnState = SpawnState.Default;

            // Position and rotation come from one random spawn point. An empty array throws.
            Transform point = defaultSpawnPoints[Random.Range(0, defaultSpawnPoints.Length)];
            player.transform.position = point.position;
            player.transform.eulerAngles = point.eulerAngles;
        }
        else if (state == SpawnState.LastPosition)
        {
            // Only the position is restored; the player keeps its current rotation.
            spawnState = SpawnState.Default;
            player.transform.position = lastPlayerPosition;
        }
        else if (state == SpawnState.Hospital)
        {
            spawnState = SpawnState.Default;
            // Random.Range with int arguments excludes the upper bound, so every index is valid as
            // long as the array is not empty.
            Transform point = hospitalSpawnPoints[Random.Range(0, hospitalSpawnPoints.Length)];
            player.transform.position = point.position;
            player.transform.eulerAngles = point.eulerAngles;
            // The fee is clamped by UseResource, so 30 cash becomes 0 instead of going negative.
            UseResource(ResourceType.Cash, 50);
        }
        else if (state == SpawnState.PoliceStation)
        {
            spawnState = SpawnState.Default;
            Transform point = policeStationSpawnPoints[Random.Range(0, policeStationSpawnPoints.Length)];
            player.transform.position = point.position;
            player.transform.eulerAngles = point.eulerAngles;
            UseResource(ResourceType.Cash, 100);
        }
        else if (state == SpawnState.Custom)
        {
            // Needs currentLevelManager and its customSpawnPoint to be set.
            spawnState = SpawnState.Default;
            player.transform.position = currentLevelManager.customSpawnPoint.position;
            player.transform.eulerAngles = currentLevelManager.customSpawnPoint.eulerAngles;
        }
        else if (state == SpawnState.DontOverride)
        {
            // Leaves the player wherever it already is and only resets the choice.
            spawnState = SpawnState.Default;
        }

    }

    /// <summary>
    /// Shows or hides every level point except the active one. In free roam currentActiveLevel - 1
    /// is -1, which matches no index, so all of them change.
    /// </summary>
    public void ToggleLevelPointsState(bool state)
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i != currentActiveLevel - 1)
            {
                Levels[i].GetComponent<BoxCollider>().enabled = state;
                Levels[i].gameObject.SetActive(state);
            }
        }

    }

    /// <summary>
    /// The lightmaps have to be stored before ToggleDayNight runs, or night mode would have nothing
    /// to restore.
    /// </summary>
    void Start()
    {
        lightmapDataOriginal = LightmapSettings.lightmaps;
        ToggleDayNight();
    }

    public void FirstLevelCompleted()
    {
        // Once this flag is saved, initialization stops forcing level 1 as the active level.
        PlayerPrefs.SetInt("Level1CompletedOnce", 1);
    }

    /// <summary>
    /// Flashes the ambient light white and grey twice after a 5 second wait, then starts itself
    /// again, so it loops until stopped. Real-time waits keep it running while the time scale is 0.
    /// </summary>
    IEnumerator Thunder()
    {
        yield return new WaitForSecondsRealtime(5f);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime(.1f);
        RenderSettings.ambientLight = Color.grey;
        yield return new WaitForSecondsRealtime(.1f);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime(.1f);
        RenderSettings.ambientLight = Color.grey;
        // Started by name, so StopCoroutine("Thunder") can stop the loop.
        StartCoroutine("Thunder");
    }
    /// <summary>
    /// Plays the pickup sound first, then adds value to the named resource, updates its UI text and
    /// saves the new total under the resource name.
    /// </summary>
    public void AddResource(string name, float value)
    {
        audioManager[0].Play();
        // Single throws unless exactly one entry has this name, so the null check after it is only
        // reached with a match.
        PlayerInventory r = playerInventory.Where(x => x.resourceName == name).Single();
        if (r != null)
        {
            r.resourceValue += value;
            if (r.UIElements.resourceUI)
            {
                r.UIElements.resourceUI.text = r.UIElements.resourceUITextPrefix + r.resourceValue + r.UIElements.resourceUITextSuffix;
            }
            // The PlayerPrefs key is the resource name, the same key Awake reads cash from.
            PlayerPrefs.SetFloat(r.resourceName, r.resourceValue);
        }
    }

    /// <summary>
    /// Subtracts value from the named resource, clamps it at zero, refreshes the UI text and saves
    /// it. There is no check that enough was available, so purchases always go through.
    /// </summary>
    public void UseResource(string name, float value)
    {
        PlayerInventory r = playerInventory.Where(x => x.resourceName == name).Single();
        if (r != null)
        {
            r.resourceValue -= value;
            if (r.resourceValue < 0)
            {
                r.resourceValue = 0;
            }
            if (r.UIElements.resourceUI)
            {
                r.UIElements.resourceUI.text = r.UIElements.resourceUITextPrefix + r.resourceValue + r.UIElements.resourceUITextSuffix;
            }
            PlayerPrefs.SetFloat(r.resourceName, r.resourceValue);
        }
    }

    /// <summary>
    /// Does nothing in free roam. In a level it raises the kill count, shows it as "defeated /
    /// total" and checks whether the level is won.
    /// </summary>
    public void EnemyKilled()
    {
        if (currentActiveLevel > 0)
        {
            currentLevelManager.enemiesDefeated += 1;
            uicontroller.people_text_UI.GetComponent<UnityEngine.UI.Text>().text = currentLevelManager.enemiesDefeated + " / " + currentLevelManager.levelEnemies;
            CheckObjectivesPuranaWala();
        }
    }
    /// <summary>
    /// Starts LevelComplete after 1 second when the level is won by killing everyone and the count
    /// equals levelEnemies exactly; a count that goes past the total does not start it.
    /// </summary>
    public void CheckObjectivesPuranaWala()
    {
        if (currentActiveLevel > 0)
            if (currentLevelManager.allKilledComplete && currentLevelManager.enemiesDefeated == currentLevelManager.levelEnemies)
                StartCoroutine("LevelComplete", 1);
    }
    /// <summary>
    /// Raises the named objective by value, shows its UI, fires its fulfilled event on reaching the
    /// requirement, then checks the whole level. The level must have objectives and exactly one
    /// must have this name.
    /// </summary>
    public void IncrementObjective(string name, float value)
    {
        if (currentActiveLevel > 0)
            if (currentLevelManager.levelObjectives.Count > 0)
            {
                LevelManager.LevelObjectives r = currentLevelManager.levelObjectives.Where(x => x.objectiveName == name).Single();
                if (r != null)
                {
                    r.currentValue += value;
                    if (r.UIElements.resourceUI)
                    {
                        r.UIElements.resourceUI.SetActive(true);
                    }
                    if (r.UIElements.resourceUIText)
                    {
                        r.UIElements.resourceUIText.text = r.UIElements.resourceUITextPrefix + r.currentValue + r.UIElements.resourceUITextSuffix;
                    }
                    // Exact equality: with requiredValue 3 and steps of 1, the event fires at 3. A
                    // step that jumps from 2 to 4 never fires it.
                    if (r.currentValue == r.requiredValue)
                    {
                        r.onFulfilledEvent.Invoke();
                    }
                }
                CheckObjectives();
            }
    }

    /// <summary>
    /// Completes the level once every objective marked levelCompleteIfFulfilled has reached its
    /// required value; unmarked objectives are ignored. It returns early in free roam or when the
    /// level does not use objectives.
    /// </summary>
    public void CheckObjectives()
    {
        if (currentActiveLevel > 0)
        {
            if (!currentLevelManager.useObjectivesForLevelComplete)
                return;
        }
        else
        {
            return;
        }
        bool isAllFed = true;
        if (currentActiveLevel > 0)
        {
            // The loop stops at the first marked objective still below its requirement. If no
            // objective is marked, isAllFed stays true and the level completes.
            for (int i = 0; i < currentLevelManager.levelObjectives.Count && isAllFed; i++)
            {
                if (currentLevelManager.levelObjectives[i].levelCompleteIfFulfilled)
                    if (currentLevelManager.levelObjectives[i].currentValue < currentLevelManager.levelObjectives[i].requiredValue)
                    {
                        isAllFed = false;
                    }
            }
            if (isAllFed)
            {
                StartCoroutine("LevelComplete", 1);
            }
        }
    }

    /// <summary>
    /// Carries out the purchase for the item in range according to its type. Every type plays the
    /// item's sound, disables its collider, hides its buy UI and calls ActivateItemUse on it after
    /// 1 second.
    /// </summary>
    public void UseItem()
    {
        if (currentItem)
        {
            if (currentItem.Item_Type == vHealthItem.ItemType.Drink_Item)
            {
                GameObject player = playerObject;
                Invector.vCharacter player_char = player.GetComponent<Invector.vCharacter>();
                float tempHealth = player_char.currentHealth + currentItem.value;
                // A drink is bought only below max health; the item's value is added in full, and
                // the health bar and cash follow.
                if (player_char.currentHealth < player_char.maxHealth)
                {
                    HealthConsumed += 1;
                    player_char.currentHealth += currentItem.value;
                    currentItem.hud.GetComponent<vHUDController>().GetHealth(player_char.currentHealth);
                    UseResource(ResourceType.Cash, currentItem.item_cost);
                    currentItem.GetComponent<AudioSource>().Play();
                    currentItem.GetComponent<Collider>().enabled = false;
                    currentItem.buyButton.SetActive(false);
                    currentItem.buyText.text = string.Empty;
                    currentItem.Invoke("ActivateItemUse", 1);
                    // The NoOfBought event fires once, when the running drink count equals the
                    // item's noOfBought.
                    if (HealthConsumed == currentItem.noOfBought)
                    {
                        currentItem.NoOfBought.Invoke();
                    }
                    currentItem.ThisBought.Invoke();
                }
                else
                {
                }
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.LockPick)
            {
                // The lock pick count goes up by the item's value cast to int, and the cost is
                // taken from cash.
                AddResource(ResourceType.LockPicks, (int)currentItem.value);
                UseResource(ResourceType.Cash, currentItem.item_cost);
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = string.Empty;
                currentItem.Invoke("ActivateItemUse", 1);
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.MeleeWeapon)
            {

                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = string.Empty;
                currentItem.Invoke("ActivateItemUse", 1);
                // The weapon unlocks and the cost is charged only when the object's name contains
                // "melee"; buyid selects the weapon in the player's list.
                if (currentItem.name.Contains("melee"))
                {

                    playerObject.GetComponent<PlayerScript>().MeleeWeaponMeshes[currentItem.buyid].isAvailable = true;
                    UseResource(ResourceType.Cash, currentItem.item_cost);

                }
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.ThrowWeapon)
            {
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = string.Empty;
                currentItem.Invoke("ActivateItemUse", 1);
                if (currentItem.name.Contains("throwable"))
                {
                    // The first purchase charges full cost, marks the weapon available and fills
                    // its rounds. Later purchases charge half and refill only, so an item costing
                    // 200 costs 100 to refill.
                    if (!playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable)
                    {
                        UseResource(ResourceType.Cash, currentItem.item_cost);
                        playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable = true;
                        playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
                    }
                    else
                    {
                        UseResource(ResourceType.Cash, currentItem.item_cost / 2);
                        playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = playerObject.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
                    }
                }
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.RangedWeapon)
            {
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = string.Empty;
                currentItem.Invoke("ActivateItemUse", 1);
                if (currentItem.name.Contains("ranged"))
                {
                    // Same pricing as thrown weapons: full cost to unlock with full rounds, half
                    // cost to refill.
                    if (playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable == false)
                    {
                        UseResource(ResourceType.Cash, currentItem.item_cost);
                        playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable = true;
                        playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;
                    }
                    else
                    {
                        UseResource(ResourceType.Cash, currentItem.item_cost / 2);
                        playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = playerObject.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;

                    }
                }
            }
        }

    }

    /// <summary>
    /// Waits delay seconds of scaled time, stops the player's motor, lets the level run its
    /// completion and clears it, then shows the completion UI.
    /// </summary>
    public IEnumerator LevelComplete(int delay)
    {
        yield return new WaitForSeconds(delay);
        playerObject.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
        if (currentActiveLevel > 0)
        {
            currentLevelManager.OnLevelComplete();
            // Clearing the manager means any later level callbacks need a new level to be set up.
            currentLevelManager = null;
        }
        uicontroller.LevelComplete();
    }

    /// <summary>
    /// Waits delay seconds, then freezes the player's motor, or the whole game through
    /// Time.timeScale if there is no player object. It ends the level or, in free roam, marks the
    /// next spawn as the hospital, then shows the failure UI.
    /// </summary>
    public IEnumerator LevelFailed(float delay)
    {

        yield return new WaitForSeconds(delay);
        if (playerObject)
        {
            playerObject.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
        }
        else
        {
            Time.timeScale = 0;
        }
        if (currentActiveLevel > 0)
        {
            currentLevelManager.OnLevelFail();
            currentLevelManager = null;
        }
        else
        {
            // Read at the next initialization, which spawns free roam at a hospital point and
            // charges 50 cash.
            spawnState = SpawnState.Hospital;
        }
        uicontroller.LevelFailed();
    }

    public void LevelComplete_Direct(int delay)
    {
        // Started by name, so StopCoroutine("LevelComplete") can cancel it during the delay.
        StartCoroutine("LevelComplete", delay);
    }

    public void LevelFailed_Direct(int delay)
    {
        StartCoroutine("LevelFailed", delay);
    }

    public void PauseGame(int val)
    {
        playerObject.GetComponent<vTopDownController>().PauseGame(val);
    }



    #region UI and Direct Events
    /// <summary>
    /// Passes the end of a conversation to the first available receiver: the area of break, then
    /// the level manager, then the free-roam point.
    /// </summary>
    public void ConversationComplete()
    {
        if (currentAreaOfBreak != null)
        {
            currentAreaOfBreak.ConversationCompleted_OK();
        }
        else if (currentAreaOfBreak == null && currentLevelManager)
        {
            currentLevelManager.ConversationCompleted_OK();
        }
        else if (currentActiveLevel == 0 && currentAreaOfBreak == null)
        {
            NoActiveMissionPoint.ConversationCompleted_OK();
        }
    }

    /// <summary>
    /// Uses the same order as ConversationComplete, asking the chosen receiver to refresh its text.
    /// </summary>
    public void ConversationUpdate()
    {
        print("yoyo");
        if (currentAreaOfBreak != null)
        {
            currentAreaOfBreak.UpdatePointText();
        }
        else if (currentAreaOfBreak == null && currentLevelManager)
        {
            currentLevelManager.UpdateLevelDescription();
        }
        else if (currentActiveLevel == 0 && currentAreaOfBreak == null)
        {
            NoActiveMissionPoint.UpdatePointText();
        }
    }
    /// <summary>
    /// A null text hides the summary panel; any other text, including an empty one, is shown unless
    /// GameVideoMode is on.
    /// </summary>
    public void SummaryPointUpdate(string SummaryText)
    {
        uicontroller.SummaryPointText.text = SummaryText;
        if (SummaryText != null)
        {
            if (!GameVideoMode)
                uicontroller.SummaryPointUI.SetActive(true);
        }
        else
        {
            uicontroller.SummaryPointUI.SetActive(false);
        }
    }
    public void LockUnlockPlayerMovement(bool val)
    {
        playerObject.GetComponent<Invector.vThirdPersonMotor>().LockMovement = val;
    }
    public void Player_SwitchMeleeWeapon()
    {
        playerObject.GetComponent<PlayerScript>().NextMeleeWeapon();
    }
    public void Player_SwitchRangedWeapon()
    {
        playerObject.GetComponent<PlayerScript>().NextRangedWeapon();
    }
    public void Player_SwitchThrowableWeapon()
    {
        playerObject.GetComponent<PlayerScript>().NextThrowableWeapon();
    }

    public void Player_SpecialAttack()
    {
        playerObject.GetComponent<PlayerScript>().SpecialAttack();
    }
    public void Player_WalkRun()
    {
        playerObject.GetComponent<vTopDownController>().WalkRun();
    }

    public void Player_PauseInvector(int val)
    {
        playerObject.GetComponent<vTopDownController>().PauseGame(val);
    }

    public void Player_Firing(bool val)
    {
        if (val) { playerObject.GetComponent<PlayerScript>().Firing(); }
        else { playerObject.GetComponent<PlayerScript>().StopFiring(); }
    }

    public void Player_MeleeAttackStart()
    {
        playerObject.GetComponent<PlayerScript>().MeleeAttack_Start();
    }

    public void Player_ThrowWeaponAttackStart()
    {
        playerObject.GetComponent<PlayerScript>().ThrowWeaponAttack_Start();
    }

    public void W_SwitchWeapon()
    {
    }

    public void W_UseRangedWeapon(bool isUsing)
    {
        playerObject.GetComponent<PlayerScript>().W_UseRangedWeapon(isUsing);
    }
    public void W_ReloadWeapon()
    {
        playerObject.GetComponent<PlayerScript>().W_Reload();
    }

    /// <summary>
    /// Each call toggles the light: at full intensity it fades out, below full it fades back in.
    /// </summary>
    public void DimDirectionalLight()
    {
        StartCoroutine(DimDL());
    }

    /// <summary>
    /// Changes intensity by 0.05 every 0.05 seconds, so an original intensity of 1 takes about 20
    /// steps, or one second, each way.
    /// </summary>
    IEnumerator DimDL()
    {
        // Exact comparison: an intensity above the stored original matches neither branch and
        // stays unchanged.
        if (MainDirectionalLight.intensity == MDL_OriginalIntensity)
        {
            while (MainDirectionalLight.intensity > 0)
            {
                yield return new WaitForSeconds(.05f);
                MainDirectionalLight.intensity -= .05f;
            }
            // The last step can overshoot, so the value is clamped to the target.
            if (MainDirectionalLight.intensity < 0)
            {
                MainDirectionalLight.intensity = 0f;
            }
        }
        else if (MainDirectionalLight.intensity < MDL_OriginalIntensity)
        {
            while (MainDirectionalLight.intensity < MDL_OriginalIntensity)
            {
                yield return new WaitForSeconds(.05f);
                MainDirectionalLight.intensity += .05f;
            }
            if (MainDirectionalLight.intensity > MDL_OriginalIntensity)
            {
                MainDirectionalLight.intensity = MDL_OriginalIntensity;
            }
        }
    }

    /// <summary>
    /// Needs an active level; in free roam the index would be -1.
    /// </summary>
    public void SkipCutScene()
    {
        Levels[currentActiveLevel - 1].SkipCutScene();
    }
    /// <summary>
    /// Flips the controller's strafing flag first, so SetStrafingSettings receives the new state.
    /// </summary>
    public void ToggleStrafing()
    {
        playerObject.GetComponent<vTopDownController>().strafing = !playerObject.GetComponent<vTopDownController>().strafing;
        SetStrafingSettings(playerObject.GetComponent<vTopDownController>().strafing);
    }
    /// <summary>
    /// true switches the camera to the "Strafing" state, sets the animator's WeaponStrafing to 1
    /// and shows the equipped weapon's laser if it has one; false reverts all three.
    /// </summary>
    public void SetStrafingSettings(bool state)
    {
        if (state)
        {
            player_Cam.GetComponent<v3rdPersonCamera>().ChangeState("Strafing", true);
            playerObject.GetComponent<Animator>().SetFloat("WeaponStrafing", 1);
            if (player.PlayerWeapons[player.CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh)
            {
                player.PlayerWeapons[player.CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh.SetActive(true);
            }
            print(player_Cam.GetComponent<v3rdPersonCamera>().currentState.Name);
        }
        else
        {
            player_Cam.GetComponent<v3rdPersonCamera>().ChangeState("Default", true);
            playerObject.GetComponent<Animator>().SetFloat("WeaponStrafing", 0);
            if (player.PlayerWeapons[player.CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh)
            {
                player.PlayerWeapons[player.CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh.SetActive(false);
            }
            print(player_Cam.GetComponent<v3rdPersonCamera>().currentState.Name);
        }


    }

    /// <summary>
    /// Puts the statics back to free roam with a default spawn, so the next initialization skips
    /// any level start.
    /// </summary>
    public void ResetLevelState()
    {
        spawnState = SpawnState.Default;
        currentActiveLevel = 0;
    }
    #endregion

    #region Resources
    /// <summary>
    /// Its names act both as the key to find the inventory entry and as the PlayerPrefs key.
    /// </summary>
    [System.Serializable]
    public class ResourceType
    {
        public static string Cash = "Cash";
        public static string LockPicks = "LockPicks";
    }

    /// <summary>
    /// One inventory slot; its UI text is built as prefix + value + suffix every time the value
    /// changes.
    /// </summary>
    [System.Serializable]
    public class PlayerInventory
    {
        /// <summary>
        /// Must match a ResourceType name to be found by AddResource, UseResource or Awake.
        /// </summary>
        public string resourceName = string.Empty;
        public float resourceValue;
        public PI_UIElements UIElements;
        [System.Serializable]
        public class PI_UIElements
        {
            public Text resourceUI;
            public string resourceUITextPrefix = string.Empty;
            public string resourceUITextSuffix = string.Empty;
        }
        
    }

    /// <summary>
    /// Describes a required amount of a named resource, its scope, which defaults to Overall, and
    /// whether meeting it uses the resource up.
    /// </summary>
    [System.Serializable]
    public class ResourceRequirements
    {
        public enum RequirementType
        {
            LevelBased,
            Overall,
            Objectives
        }
        public string resourceName = string.Empty;
        public RequirementType requirementType = RequirementType.Overall;
        public float requiredValue;
        public bool consumable;
    }

    /// <summary>
    /// Each value chooses a branch in SpawnPlayer; DontOverride keeps the player where it is.
    /// </summary>
    public enum SpawnState
    {
        Default, LastPosition, Hospital, PoliceStation, Custom, DontOverride
    }
    #endregion
}
