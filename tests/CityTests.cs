using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 1: the start, the HUD, missions, cutscenes, story points, shops and pickups.</summary>
public class CityTests : GameTest
{
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static GameManager GM => Get<GameManager>();
    static Vector3 PlayerAt => Find("Player").transform.position;

    /// <summary>Free roam with `unlocked` levels, the opening tutorial closed with OK.</summary>
    static void FreeRoam(int unlocked = 1, float cash = 500)
    {
        PlayerPrefs.SetInt("Level1CompletedOnce", 1);
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        PlayerPrefs.SetFloat("Cash", cash);
        City();
        Do("wait 5.5", "tap OK", "wait 1");
    }

    /// <summary>Buys lock picks, walks into mission 2's point and starts it with OK.</summary>
    static void StartMission2()
    {
        FreeRoam(2);
        Do("goto LockPickShop", "tap BuyButton", "goto DefaultSpawn0", "goto MissionPoint2", "tap OK", "wait 1.5");
    }

    [Fact]
    public void TheFirstRunStartsFrozenInMissionOneAndBriefsAfterTheTitle()
    {
        SceneManager.LoadScene(1);
        Do("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.Equal(GM.dayFogColor, RenderSettings.fogColor);
        Assert.Equal(GM.dayLightColor, GM.MainDirectionalLight.color);
        Assert.Equal(GM.dayFogColor, Find("CarCamera").GetComponent<Camera>().backgroundColor);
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
        GameManager.spawnState = GameManager.SpawnState.Hospital;
        FreeRoam(3);
        Assert.Equal(0, GameManager.currentActiveLevel);
        Assert.True(Shown("MissionPoint3") && Shown("FreeRoamPoint"));
        Assert.False(Shown("MissionPoint4"));
        Assert.Same(Find("MissionPoint3"), GM.missionMarkerRadar.trackedObjects[0]);
        Assert.Equal(new Vector3(-40, 0, 10), PlayerAt);
        Assert.Equal("$450", TextOf("CashText"));

        GameManager.spawnState = GameManager.SpawnState.PoliceStation;
        FreeRoam(3, 60);
        Assert.Equal(new Vector3(40, 0, 10), PlayerAt);
        Assert.Equal("$0", TextOf("CashText"));
    }

    [Fact]
    public void AllLevelsUnlockedOpensAllEightPoints()
    {
        PlayerPrefs.SetInt("AllLevelsUnlocked", 1);
        FreeRoam();
        for (int i = 1; i <= 8; i++) Assert.True(Shown("MissionPoint" + i));
        Assert.Same(Find("MissionPoint8"), GM.missionMarkerRadar.trackedObjects[0]);
    }

    [Fact]
    public void PauseResumeRestartMainMenuAndDriveInputDoWhatTheySay()
    {
        City();
        Do("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("Controls"));
        Assert.False(Find("CarCamera").GetComponent<AudioListener>().enabled);
        Assert.True(Logged("[Ads] Interstitial 3"));
        Do("tap Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Controls") && !Shown("PausePanel"));
        Assert.True(Find("CarCamera").GetComponent<AudioListener>().enabled);

        Get<UIController>().vehicleControls.SetActive(true);
        Do("tap ChangeDriveInput");
        Assert.True(Shown("SteeringWheel") && !Shown("DriveButtons"));
        Do("tap ChangeDriveInput");
        Assert.True(!Shown("SteeringWheel") && Shown("DriveButtons"));

        Do("tap Pause", "tap Restart", "wait 0.1");
        Assert.Equal(1, GameManager.currentActiveLevel);
        Assert.True(Shown("PausePanel") && Shown("ConversationPanel") == false);
        Do("tap MainMenu", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, GameManager.currentActiveLevel);
    }

    [Fact]
    public void AMissionRunsFromItsPointThroughTheBriefingToCompleteAndBackToFreeRoam()
    {
        FreeRoam(2);
        Do("goto LockPickShop", "tap BuyButton", "goto DefaultSpawn0", "goto MissionPoint2", "wait 1.1");
        Assert.Equal("Mission 2: the boss wants a word.", TextOf("ConversationText"));
        Do("tap Next", "wait 1", "tap Next", "wait 1");
        Assert.Equal("Press OK to start.", TextOf("ConversationText"));
        Assert.False(Shown("Next"));
        Do("tap OK", "wait 1.5");
        Assert.Equal(2, GameManager.currentActiveLevel);
        Assert.Equal("1", TextOf("LockPicksText"));
        Assert.Equal("$400", TextOf("CashText"));
        Assert.Equal(new Vector3(40, 0, 40), PlayerAt);
        Assert.Equal("Deliver the crates to the docks", TextOf("SummaryPointText"));
        Assert.Equal("Crates: 0 / 2", TextOf("CratesText"));
        Assert.False(Shown("MissionPoint1") || Shown("MissionPoint2") || Shown("ConversationPanel"));

        GM.IncrementObjective("Crates", 1);
        Assert.Equal("Crates: 1 / 2", TextOf("CratesText"));
        GM.IncrementObjective("Crates", 1);
        Assert.Equal("All crates delivered", TextOf("SummaryPointText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(600, PlayerPrefs.GetFloat("Cash"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsUnlocked"));
        Do("tap ContinueComplete", "wait 0.6");
        Assert.Equal(0, GameManager.currentActiveLevel);
        Assert.True(Shown("MissionPoint3") && Shown("PausePanel"));
    }

    [Fact]
    public void MissingRequirementsShowTheInsufficientPanelAndTakeNothing()
    {
        FreeRoam(2);
        Do("goto MissionPoint2", "tap OK", "wait 1");
        Assert.Equal("You need the following items to start this mission: LockPicks: 1", TextOf("InsufficientText"));
        Assert.Equal("$500", TextOf("CashText"));
        Assert.Equal(0, GameManager.currentActiveLevel);
    }

    [Fact]
    public void TwoKillsCompleteTheFirstMissionOnceAndContinueAsksForARating()
    {
        Do("wait 0.1");
        City();
        Do("wait 5.5", "tap OK", "wait 1.5");
        GM.EnemyKilled();
        Assert.Equal("1 / 2", TextOf("KillsText"));
        GM.EnemyKilled();
        Assert.Equal("2 / 2", TextOf("KillsText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1CompletedOnce"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(600, PlayerPrefs.GetFloat("Cash"));
        Do("tap ContinueComplete");
        Assert.True(Shown("RateUsPanel"));
    }

    [Fact]
    public void ObjectiveEventFiresOnlyAtTheExactValueButAJumpPastStillCompletes()
    {
        StartMission2();
        GM.IncrementObjective("Crates", 3);
        Assert.Equal("Deliver the crates to the docks", TextOf("SummaryPointText"));
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
    }

    [Fact]
    public void TheLastLevelCompletesWithoutUnlockingPastTotalLevels()
    {
        GameManager.currentActiveLevel = 8;
        PlayerPrefs.SetInt("LevelsUnlocked", 8);
        FreeRoam(8);
        GM.LevelComplete_Direct(1);
        Do("wait 1.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(8, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void DyingInFreeRoamFailsWithAFloatDelayAndRespawnsAtTheHospital()
    {
        FreeRoam();
        Get<vTopDownController>().CustomDamage(1000);
        Do("wait 2.1");
        Assert.True(Shown("LevelFailedPanel"));
        Do("tap ContinueFailed", "wait 0.6");
        Assert.Equal(new Vector3(-40, 0, 10), PlayerAt);
        Assert.Equal("$450", TextOf("CashText"));
    }

    [Fact]
    public void AMissionFailedByAnIntDelayUsesItsFailSpawn()
    {
        City();
        Do("wait 5.5", "tap OK", "wait 1.5");
        GM.LevelFailed_Direct(1);
        Do("wait 1.1");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(GameManager.SpawnState.Hospital, GameManager.spawnState);
    }
}
