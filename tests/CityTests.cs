/*
 * Drives the city scene through scripted steps and checks the HUD, the mission flow, cutscenes,
 * story points, shops and pickups. FreeRoam writes the tutorial flag, the unlocked level count and
 * the cash to PlayerPrefs before City loads the scene. It then waits out the title and closes the
 * tutorial with OK. StartMission2 and RestartInMission build on FreeRoam. Some tests set
 * GameManager's static currentActiveLevel or spawnState before loading, then assert the positions,
 * cash and levels that follow, and that completion, failure or the main menu write those statics
 * back.
 */
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 1: the start, the HUD, missions, cutscenes, story points, shops and pickups.</summary>
public class CityTests : GameTest
{
    /// <summary>
    /// An expression-bodied property, so the lookup runs on every use and reaches the manager of
    /// whichever scene is loaded, even after a reload.
    /// </summary>
    static GameManager GM => Get<GameManager>();
    /// <summary>
    /// Compared against exact vectors in the asserts, so a spawn must place the player precisely on
    /// its point.
    /// </summary>
    static Vector3 PlayerAt => Find("Player").transform.position;

    /// <summary>Free roam with `unlocked` levels, the opening tutorial closed with OK.</summary>
    static void FreeRoam(int unlocked = 1, float cash = 500)
    {
        // Without this flag the scene starts in mission one, which the first-run, two-kill and
        // fail tests rely on by leaving it unset.
        PlayerPrefs.SetInt("Level1CompletedOnce", 1);
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        PlayerPrefs.SetFloat("Cash", cash);
        // All three prefs have to be written before the scene loads for the asserts that follow to
        // hold.
        City();
        // The 5.5 seconds let the title pass before the tutorial's OK is tapped.
        Do("wait 5.5", "tap OK", "wait 1");
    }

    /// <summary>Buys lock picks, walks into mission 2's point and starts it with OK.</summary>
    static void StartMission2(float cash = 500)
    {
        // Mission 2 only shows its point once two levels are unlocked.
        FreeRoam(2, cash);
        // The lock pick costs 100, and the pick count goes from 2 to 1 when the mission starts.
        // With cash 150 the purchase leaves 50, below the 100 the mission asks for.
        Do("goto LockPickShop", "tap BuyButton", "goto DefaultSpawn0", "goto MissionPoint2", "tap OK", "wait 1.5");
    }

    /// <summary>Starts mission `level` directly, as a restart during it does, and lets the title pass.</summary>
    static void RestartInMission(int level)
    {
        // Set before FreeRoam loads the scene. FreeRoam(level) also unlocks that many levels, so
        // mission 8 leaves LevelsUnlocked at 8.
        GameManager.currentActiveLevel = level;
        FreeRoam(level);
    }

    [Fact]
    public void TheFirstRunStartsFrozenInMissionOneAndBriefsAfterTheTitle()
    {
        // Loads the scene directly with no prefs written, which is the first-run path into mission
        // one.
        SceneManager.LoadScene(1);
        Do("wait 0.1");
        // The game opens frozen and paused, with the day fog and light colours applied to the
        // render settings, the sun and the car camera.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.Equal(GM.dayFogColor, RenderSettings.fogColor);
        Assert.Equal(GM.dayLightColor, GM.MainDirectionalLight.color);
        Assert.Equal(GM.dayFogColor, Find("CarCamera").GetComponent<Camera>().backgroundColor);
        // Resume unfreezes time, and the 6 seconds cover the title before the mission one briefing
        // opens with the starting $500.
        Do("tap Resume", "wait 6");
        Assert.Equal(1, GameManager.currentActiveLevel);
        Assert.Equal("Mission 1", Get<UIController>().levelTitle.text);
        Assert.Equal("$500", TextOf("CashText"));
        Assert.True(Shown("ConversationPanel"));
        Assert.StartsWith("Mission 1:", TextOf("ConversationText"));
    }

    [Fact]
    public void FreeRoamShowsTheUnlockedPointsAndChargesHospitalAndPoliceRespawns()
    {
        // With the hospital spawn set, the player appears at (-40, 0, 10) and the 500 cash shows
        // as $450, so the respawn costs 50. The state is then put back to Default.
        GameManager.spawnState = GameManager.SpawnState.Hospital;
        FreeRoam(3);
        Assert.Equal(0, GameManager.currentActiveLevel);
        Assert.True(Shown("MissionPoint3") && Shown("FreeRoamPoint"));
        Assert.False(Shown("MissionPoint4"));
        // The radar's first tracked object is the highest unlocked mission point: 3 here, and 8
        // when all levels are unlocked.
        Assert.Same(Find("MissionPoint3"), GM.missionMarkerRadar.trackedObjects[0]);
        Assert.Equal(new Vector3(-40, 0, 10), PlayerAt);
        Assert.Equal("$450", TextOf("CashText"));
        Assert.Equal(GameManager.SpawnState.Default, GameManager.spawnState);

        GameManager.spawnState = GameManager.SpawnState.PoliceStation;
        // A police station respawn puts the player at (40, 0, 10), and starting from 60 cash the
        // display ends at $0.
        FreeRoam(3, 60);
        Assert.Equal(new Vector3(40, 0, 10), PlayerAt);
        Assert.Equal("$0", TextOf("CashText"));
    }

    [Fact]
    public void AllLevelsUnlockedOpensAllEightPoints()
    {
        // This flag alone opens all eight points, even though FreeRoam leaves LevelsUnlocked at 1.
        PlayerPrefs.SetInt("AllLevelsUnlocked", 1);
        FreeRoam();
        for (int i = 1; i <= 8; i++) Assert.True(Shown("MissionPoint" + i));
        Assert.Same(Find("MissionPoint8"), GM.missionMarkerRadar.trackedObjects[0]);
    }

    [Fact]
    public void PauseResumeRestartMainMenuAndDriveInputDoWhatTheySay()
    {
        City();
        // The motor keeps its own timeScale, which pausing zeroes along with Time.timeScale and
        // Resume restores to 1.
        var motor = Find("Player").GetComponent<Invector.vThirdPersonMotor>();
        Do("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, motor.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("Controls"));
        // The car camera's audio listener is off while paused and back on after Resume.
        Assert.False(Find("CarCamera").GetComponent<AudioListener>().enabled);
        Assert.True(Logged("[Ads] Interstitial 3"));
        Do("tap Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, motor.timeScale);
        Assert.True(Shown("Controls") && !Shown("PausePanel"));
        Assert.True(Find("CarCamera").GetComponent<AudioListener>().enabled);

        // Vehicle controls are forced on so the drive-input toggle can be checked outside a car.
        // Each tap swaps the steering wheel for the drive buttons.
        Get<UIController>().vehicleControls.SetActive(true);
        Do("tap ChangeDriveInput");
        Assert.True(Shown("SteeringWheel") && !Shown("DriveButtons"));
        Do("tap ChangeDriveInput");
        Assert.True(!Shown("SteeringWheel") && Shown("DriveButtons"));

        // Restarting from this unflagged run reopens mission one paused, with the blaster and
        // blades item buttons hidden.
        Do("tap Pause", "tap Restart", "wait 0.1");
        Assert.True(Shown("PausePanel") && Shown("Resume"));
        Assert.False(Shown("BlasterItem") || Shown("BladesItem"));
        Assert.Equal(1, GameManager.currentActiveLevel);
        // The main menu is build index 0, and going there resets both the active level and the
        // spawn state.
        Do("tap MainMenu", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, GameManager.currentActiveLevel);
        Assert.Equal(GameManager.SpawnState.Default, GameManager.spawnState);
    }

    [Fact]
    public void AMissionRunsFromItsPointThroughTheBriefingToCompleteAndBackToFreeRoam()
    {
        FreeRoam(2);
        Do("goto LockPickShop", "tap BuyButton", "goto DefaultSpawn0", "goto MissionPoint2", "wait 1.1");
        Assert.Equal("Mission 2: the boss wants a word.", TextOf("ConversationText"));
        // Each Next, with a second to show the line, steps the briefing forward. On its last line
        // Next hides and OK starts the mission.
        Do("tap Next", "wait 1", "tap Next", "wait 1");
        Assert.Equal("Press OK to start.", TextOf("ConversationText"));
        Assert.False(Shown("Next"));
        Do("tap OK", "wait 1.5");
        Assert.Equal(2, GameManager.currentActiveLevel);
        Assert.Equal("1", TextOf("LockPicksText"));
        // $400 is the 500 start less the 100 lock pick.
        Assert.Equal("$400", TextOf("CashText"));
        Assert.Equal(new Vector3(40, 0, 40), PlayerAt);
        Assert.Equal("Deliver the crates to the docks", TextOf("SummaryPointText"));
        Assert.Equal("Crates: 0 / 2", TextOf("CratesText"));
        Assert.False(Shown("MissionPoint1") || Shown("MissionPoint2") || Shown("ConversationPanel"));

        // Objectives can be pushed directly. The second increment reaches the target of 2, changes
        // the summary, and about a second later the complete panel opens.
        GM.IncrementObjective("Crates", 1);
        Assert.Equal("Crates: 1 / 2", TextOf("CratesText"));
        GM.IncrementObjective("Crates", 1);
        Assert.Equal("All crates delivered", TextOf("SummaryPointText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        // Completion saves 600, which is 200 more than the 400 held, and unlocks level 3.
        Assert.Equal(600, PlayerPrefs.GetFloat("Cash"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsUnlocked"));
        // Continue returns to free roam (level 0), paused, with mission point 3 now shown.
        Do("tap ContinueComplete", "wait 0.6");
        Assert.Equal(0, GameManager.currentActiveLevel);
        Assert.True(Shown("MissionPoint3") && Shown("PausePanel"));
    }

    [Fact]
    public void MissingRequirementsShowTheInsufficientPanelAndTakeNothing()
    {
        StartMission2(150);
        Assert.Equal("You need the following items to start this mission: Cash: 100", TextOf("InsufficientText"));
        Assert.Equal("2", TextOf("LockPicksText"));
        // Nothing is taken on a failed check: the level stays 0 and the pick count stays at 2.
        Assert.Equal(0, GameManager.currentActiveLevel);
    }

    [Fact]
    public void TwoKillsCompleteTheFirstMissionOnceAndContinueAsksForARating()
    {
        Do("wait 0.1"); // the menu's first frame keeps the rate-us manager across loads
        City();
        // The flag is left unset, so this runs as mission one, whose kill target is 2.
        Do("wait 5.5", "tap OK", "wait 1.5");
        GM.EnemyKilled();
        Assert.Equal("1 / 2", TextOf("KillsText"));
        GM.EnemyKilled();
        Assert.Equal("2 / 2", TextOf("KillsText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1CompletedOnce"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        // Mission one pays 100 on top of the 500 start, sets the completed-once flag and unlocks
        // level 2.
        Assert.Equal(600, PlayerPrefs.GetFloat("Cash"));
        Do("tap ContinueComplete");
        // Continuing after the first mission offers the rating panel.
        Assert.True(Shown("RateUsPanel"));
    }

    [Fact]
    public void ObjectiveEventFiresOnlyAtTheExactValueButAJumpPastStillCompletes()
    {
        StartMission2();
        // A jump from 0 to 3 skips the exact value 2. The event that rewrites the summary never
        // fires, yet the mission still completes.
        GM.IncrementObjective("Crates", 3);
        Assert.Equal("Deliver the crates to the docks", TextOf("SummaryPointText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
    }

    [Fact]
    public void TheLastLevelCompletesWithoutUnlockingPastTotalLevels()
    {
        RestartInMission(8);
        // Level 8 is the last one, so completing it leaves LevelsUnlocked at 8 rather than 9.
        GM.LevelComplete_Direct(1);
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(8, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void AMissionFailedByAnIntDelayUsesItsFailSpawn()
    {
        City();
        Do("wait 5.5", "tap OK", "wait 1.5");
        // The int overload with a 1 second delay. Mission one's fail spawn is the hospital.
        GM.LevelFailed_Direct(1);
        Do("wait 1.1");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(GameManager.SpawnState.Hospital, GameManager.spawnState);
    }

    [Fact]
    public void IntroCutscenesChainTheirCaptionsThenHandBackToThePlayer()
    {
        // Mission 3 opens on cutscene 3a with its camera caption. The black caption follows after
        // 3.6 s, 3b replaces 3a 3 s later, and its caption comes 2.3 s after that.
        RestartInMission(3);
        Assert.True(Shown("CutScene3a"));
        Assert.Equal("Downtown, 2 AM", TextOf("CutSceneCamText"));
        Do("wait 3.6");
        Assert.Equal("Meanwhile, at the docks...", TextOf("CutSceneBlackText"));
        Do("wait 3");
        Assert.True(Shown("CutScene3b") && !Shown("CutScene3a"));
        Do("wait 2.3");
        Assert.Equal("Later that night", TextOf("CutSceneBlackText"));
        // About 2.5 s after the last caption the cutscene objects and fade are gone, the briefing
        // is up and the player camera is enabled again.
        Do("wait 2.5");
        Assert.False(Shown("CutSceneUI") || Shown("CutScenes_Samaan") || Shown("FadePanel"));
        Assert.True(Shown("ConversationPanel"));
        Assert.True(Find("PlayerCamera").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void SkipEndsTheAnimatedOrTheCaptionedCutsceneAtOnce()
    {
        // Mission 4's cutscene is an Animation clip played at 1.5 speed. The player camera's
        // listener stays off while it runs.
        RestartInMission(4);
        var film = Find("CutScene4").GetComponent<Animation>();
        Assert.True(film.isPlaying);
        Assert.Equal(1.5f, film["HeistIntro"].speed);
        Assert.False(Find("PlayerCamera").GetComponent<AudioListener>().enabled);
        // Skip, plus 2 seconds, clears the cutscene, the UI and the fade, restores the listener
        // and sets the mission's first summary.
        Do("tap SkipCutScene", "wait 2");
        Assert.False(Shown("CutScene4") || Shown("CutSceneUI") || Shown("FadePanel"));
        Assert.True(Shown("ConversationPanel") && Find("PlayerCamera").GetComponent<AudioListener>().enabled);
        Assert.Equal("Follow the van", TextOf("SummaryPointText"));

        RestartInMission(3);
        // On the captioned chain, skipping likewise removes both cutscenes and the fade and opens
        // the briefing.
        Do("tap SkipCutScene", "wait 10");
        Assert.False(Shown("CutScene3a") || Shown("CutScene3b") || Shown("FadePanel"));
        Assert.True(Shown("ConversationPanel"));
    }

    [Fact]
    public void AStoryPointChecksItsRequirementsThenLocksThePlayerUntilOK()
    {
        StartMission2();
        // Entering the informant before any crate is delivered lists the missing crate and does
        // not start the story.
        Do("goto Informant");
        Assert.Equal("You need the following items to start this mission: Crates: 1", TextOf("InsufficientText"));
        Do("tap CloseInsufficient", "goto CrateSpot", "tap Action", "goto CrateZone", "tap Action", "wait 0.1");
        Assert.Equal("Crates: 1 / 2", TextOf("CratesText"));
        // Once one crate is delivered the point starts and takes 100 from the 400 left after
        // StartMission2, saving 300. It hides the in-game UI and locks movement.
        Do("goto Informant", "wait 1.1");
        Assert.Equal("Informant", GM.currentAreaOfBreak.name);
        Assert.Equal(300, PlayerPrefs.GetFloat("Cash"));
        Assert.False(Shown("InGameUI"));
        Assert.True(Get<vTopDownController>().LockMovement);
        Assert.Equal("The crates are in the warehouse.", TextOf("StoryText"));
        Do("tap Next", "wait 1", "tap Next", "wait 1");
        Assert.Equal("Now go.", TextOf("StoryText"));
        Assert.False(Shown("Next"));
        // OK ends the story, unlocks movement, restores the UI, reveals the warehouse and sets the
        // next summary.
        Do("tap OK", "wait 0.6");
        Assert.False(Shown("StoryPanel") || Get<vTopDownController>().LockMovement);
        Assert.True(Shown("InGameUI") && Shown("Warehouse"));
        Assert.Equal("Go to the warehouse", TextOf("SummaryPointText"));
    }

    [Fact]
    public void TriggerZonesActOnTheirObjectsAndTextsOnEnterAndExit()
    {
        FreeRoam();
        // Entering the garage opens the door, lights the lamp, drops the barrier and sets the
        // controller's timeScale to 0 while the sign shows.
        Do("goto GarageZone");
        Assert.True(Shown("GarageDoorOpen") && Shown("GarageLamp") && !Shown("GarageBarrier"));
        Assert.Equal(0, Get<vTopDownController>().timeScale);
        Assert.Equal("Garage: repairs and respray.", TextOf("PointText"));
        // Two Next taps reach the sign's last line, where Next hides. Closing it restores
        // timeScale after about half a second.
        Do("tap Next", "tap Next");
        Assert.Equal("Cash only.", TextOf("PointText"));
        Assert.False(Shown("Next"));
        Do("tap CloseSign", "wait 0.6");
        Assert.Equal(1, Get<vTopDownController>().timeScale);
        Assert.False(Shown("GarageSign"));
        // Leaving the zone turns the lamp off and raises the barrier again.
        Do("goto DefaultSpawn0");
        Assert.True(!Shown("GarageLamp") && Shown("GarageBarrier"));

        // The alarm zone shows its light and summary on entry and hides both on exit.
        Do("goto AlarmZone");
        Assert.True(Shown("AlarmLight"));
        Assert.Equal("Restricted area: turn back", TextOf("SummaryPointText"));
        Do("goto DefaultSpawn0");
        Assert.False(Shown("AlarmLight") || Shown("SummaryPoint"));

        // Four seconds in, the timed actions have run: the van is destroyed, the crusher's
        // collider is off, and the cousin is turned to 90 degrees and made kinematic.
        Do("wait 4");
        Assert.Null(Find("Van"));
        Assert.False(Find("Crusher").GetComponent<Collider>().enabled);
        Assert.Equal(90, Find("Cousin").transform.localEulerAngles.y, 3);
        Assert.True(Find("Cousin").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheHealthDrinkSellsBelowFullHealthAndIsOfferedAgainAfterASecond()
    {
        FreeRoam();
        var player = Get<vTopDownController>();
        Do("goto HealthDrink");
        // At full health the drink is refused and its buy button is not interactable.
        Assert.Equal("Health is full !", TextOf("BuyText"));
        Assert.False(Interactable("BuyButton"));
        Do("goto DefaultSpawn0");
        // Starting from 100, 40 damage leaves 60. The 50 dollar drink brings health to 90 and cash
        // to $450, and the HUD follows.
        player.CustomDamage(40);
        Do("goto HealthDrink");
        Assert.Equal("Buy for 50$", TextOf("BuyText"));
        Do("tap BuyButton");
        Assert.Equal(90, player.currentHealth);
        Assert.Equal(90, Get<vHUDController>().health);
        Assert.Equal("$450", TextOf("CashText"));
        Assert.Equal("Thanks for buying!", TextOf("ReceiptText"));
        Assert.False(Shown("BuyButton"));
        // The button comes back after about a second. The second drink adds another 30, taking
        // health to 120.
        Do("wait 1.1", "tap BuyButton");
        Assert.Equal(120, player.currentHealth);
        Assert.Equal("Two drinks: you feel great", TextOf("SummaryPointText"));
    }

    [Fact]
    public void ShopsAddLockPicksSellWeaponsByNameRefillAtHalfPriceAndAskForCash()
    {
        // With a 700 start and dynamite at 80 (refilled at half, 40): 700 − 100 picks − 150 axe −
        // 80 = 370, then 370 − 40 − 300 shotgun = 30.
        FreeRoam(1, 700);
        var ps = Get<PlayerScript>();
        Do("goto LockPickShop", "tap BuyButton");
        Assert.Equal("2", TextOf("LockPicksText"));
        Do("goto DefaultSpawn0", "goto Shop_melee_Axe", "tap BuyButton");
        Assert.True(ps.MeleeWeaponMeshes[1].isAvailable);
        Do("wait 1.1");
        // An owned melee weapon is offered as already owned instead of being sold again.
        Assert.Equal("Weapon already have", TextOf("BuyText"));
        Do("goto DefaultSpawn0", "goto Shop_throwable_Dynamite", "tap BuyButton");
        Assert.Equal(2, ps.ThrowWeaponPrefabs[1].roundLeft);
        Assert.Equal("$370", TextOf("CashText"));
        // Dropping to one round turns the dynamite offer into a refill that brings it back to 2.
        ps.ThrowWeaponPrefabs[1].roundLeft = 1;
        Do("wait 1.1");
        Assert.Equal("Refill for 40", TextOf("BuyText"));
        Do("tap BuyButton");
        Assert.Equal(2, ps.ThrowWeaponPrefabs[1].roundLeft);
        Do("goto DefaultSpawn0", "goto Shop_ranged_Shotgun", "tap BuyButton");
        Assert.True(ps.RangedWeaponMeshes[1].isAvailable);
        Assert.Equal(2, ps.RangedWeaponMeshes[1].roundLeft);
        Assert.Equal("$30", TextOf("CashText"));
        Do("goto DefaultSpawn0", "goto LockPickShop");
        // With $30, below the lock pick's 100, the shop asks for cash.
        Assert.Equal("Need 100$ to buy", TextOf("BuyText"));
    }

    [Fact]
    public void PickupsPayCashOnceAddAmmoAndATreeFallsAfterEnoughHits()
    {
        FreeRoam();
        // Entering the cash bag twice pays 250 only once, taking 500 to 750, and the bag is gone 2
        // s later.
        Do("goto CashBag", "goto DefaultSpawn0", "goto CashBag");
        Assert.Equal("$750", TextOf("CashText"));
        Do("wait 2");
        Assert.Null(Find("CashBag"));
        Do("goto AmmoBox");
        Assert.Equal(30, Get<PlayerScript>().PlayerWeapons[2].RW_TotalAmmo);

        var tree = Find("WoodTree").GetComponent<ResourceCollectionItem>();
        var player = Find("Player").transform;
        // The first two hits leave the tree standing with no Rigidbody. The third shows the wood
        // pile and untags it.
        tree.ApplyHitDamage(player);
        tree.ApplyHitDamage(player);
        Assert.False(Shown("WoodPile") || tree.GetComponent<Rigidbody>() != null);
        tree.ApplyHitDamage(player);
        Assert.True(Shown("WoodPile"));
        Assert.Equal("Untagged", tree.tag);
        var at = tree.transform.position;
        Do("wait 1");
        // The falling tree moves toward −x and is hidden about five seconds after the third hit.
        Assert.True(tree.transform.position.x < at.x);
        Do("wait 4.1");
        Assert.False(Shown("WoodTree"));
    }

    [Fact]
    public void TheRewardedVideoPays50OnceASecondAfterItIsWatched()
    {
        FreeRoam();
        // The reward is logged at once, but the 50 arrives about a second later and is never paid
        // twice.
        Do("tap WatchVideo");
        Assert.True(Logged("[Ads] RewardedVideo 4 completed"));
        Assert.Equal("$500", TextOf("CashText"));
        Do("wait 1.1");
        Assert.Equal("$550", TextOf("CashText"));
        Do("wait 2");
        Assert.Equal("$550", TextOf("CashText"));
    }

    [Fact]
    public void StrafingSwitchesCameraAndAnimator()
    {
        FreeRoam();
        var cam = Find("PlayerCamera").GetComponent<v3rdPersonCamera>();
        // Slot 2 is equipped first because strafing with a weapon switches the camera state, the
        // animator float and that weapon's laser.
        Get<PlayerScript>().CurrentEquippedWeapon = 2;
        Do("tap Strafe");
        Assert.Equal("Strafing", cam.currentState.Name);
        Assert.Equal(1, Find("Player").GetComponent<Animator>().GetFloat("WeaponStrafing"));
        Assert.True(Get<PlayerScript>().PlayerWeapons[2].laserMesh.activeSelf);
        Do("tap Strafe");
        Assert.Equal("Default", cam.currentState.Name);
        Assert.Equal(0, Find("Player").GetComponent<Animator>().GetFloat("WeaponStrafing"));
        Assert.False(Get<PlayerScript>().PlayerWeapons[2].laserMesh.activeSelf);
    }
}
