/*
 * Drives scene 1 in free roam through xUnit facts, each starting from FreeRoam and then steering
 * the game with the command strings given to Do ("goto", "wait", "tap", "axis", "key", "gui").
 * Objects are read back by name through Find, Of and Get. The asserts check component state, log
 * lines, files and PlayerPrefs. The wanted level is checked both as FelonySystem.current_heatLevel
 * and as the fill of the FelonyStars image. A few facts reach the game's types directly, by
 * reflection, SendMessage or a probe component added to a camera.
 */
using System;
using System.IO;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>Scene 1's life: crowds, police, the wanted level, cars, the raft, cameras, pools and
/// the small scripts.</summary>
public class CityLifeTests : GameTest
{
    /// <summary>
    /// Every fact starts from this state: Level1CompletedOnce is stored before City builds the
    /// scene, and then six seconds are played before the first assert.
    /// </summary>
    static void FreeRoam()
    {
        PlayerPrefs.SetInt("Level1CompletedOnce", 1);
        City();
        Do("wait 6");
    }
    static T Of<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// The asserts expect 0.2 of fill per heat level: heat 2 gives 0.4, heat 1.5 gives 0.3, heat 1
    /// gives 0.2 and heat 0 gives 0.
    /// </summary>
    static float Stars => Of<Image>("FelonyStars").fillAmount;

    /// <summary>
    /// Near StreetLight exactly four walkers appear, Pedestrian0, Pedestrian1, Commuter and
    /// PoliceOfficer, but not Pedestrian2. All four are counted by currentPeds and by the player's
    /// enemiesInSight. The parked car fills its spot and one traffic car runs under AI.
    /// </summary>
    [Fact]
    public void NodesMetByTheZoneSpawnTheCrowdPoliceAndCarsAndLeavingRecyclesThem()
    {
        FreeRoam();
        var wm = Get<WorldManager>();
        Do("goto StreetLight", "wait 0.5");
        Assert.True(Shown("Pedestrian0") && Shown("Pedestrian1") && Shown("Commuter") && Shown("PoliceOfficer"));
        Assert.False(Shown("Pedestrian2"));
        Assert.Equal(4, wm.currentPeds);
        Assert.Equal(4, Get<PlayerScript>().enemiesInSight.Count(e => e.CompareTag("Pedestrian")));
        var walker = Of<PedestrianBehaviour>("Pedestrian0");
        var first = walker.currentTargetNode;
        Assert.Contains(first.name, new[] { "Sidewalk1", "BusStop" });
        // After 20.5 more seconds the walker has reached its first target, which becomes its
        // ParentNode, and it heads on to Sidewalk0.
        Do("wait 20.5");
        Assert.Same(first, walker.ParentNode);
        Assert.Equal("Sidewalk0", walker.currentTargetNode.name);
        var commuter = Of<Animator>("Commuter").GetCurrentAnimatorStateInfo(0);
        Assert.True(commuter.IsName("Talking") || commuter.IsName("Texting"));
        Assert.False(Of<PedestrianBehaviour>("Commuter").enabled);
        Assert.Same(Find("PolicePost").transform, Of<AICharacterControl>("PoliceOfficer").target);
        var spot = Of<Nodes>("ParkingSpot");
        Assert.Equal(Find("ParkedCar"), spot.OccupiedBy);
        Assert.Equal(spot.transform.position, spot.OccupiedBy.transform.position);
        var traffic = Of<CarScript>("TrafficCar");
        Assert.True(traffic.isAI);
        Assert.Equal(1, wm.currentTrafficCars);

        // Away from the zone the crowd, the police officer and the parked car are hidden and the
        // spot is freed. The traffic car stays shown.
        Do("goto DefaultSpawn0", "wait 0.5");
        Assert.False(Shown("Pedestrian0") || Shown("Commuter") || Shown("PoliceOfficer") || Shown("ParkedCar"));
        Assert.Equal(0, wm.currentPeds);
        Assert.False(spot.isOccupied);
        Assert.True(Shown("TrafficCar"));
    }

    [Fact]
    public void NodesWithin18AreSkippedAndMaxPedsCapsTheCrowd()
    {
        FreeRoam();
        Do("goto BusStop", "wait 0.5");
        Assert.False(Shown("Commuter") || Shown("Pedestrian0") || Shown("ParkedCar"));
        Assert.True(Shown("PoliceOfficer"));
        Do("goto DefaultSpawn0", "wait 0.5");
        // The cap is set while the crowd is despawned. The return to StreetLight then shows
        // exactly two of the same four candidates.
        Get<WorldManager>().maxPeds = 2;
        Do("goto StreetLight", "wait 0.5");
        Assert.Equal(2, Get<WorldManager>().currentPeds);
        Assert.Equal(2, new[] { "Pedestrian0", "Pedestrian1", "Commuter", "PoliceOfficer" }.Count(Shown));
    }

    [Fact]
    public void EnemiesWakeInTheZoneAndSleepOutsideUnlessTheySawThePlayer()
    {
        FreeRoam();
        GameObject enemy = null;
        // The extra enemy is built through Engine.Build at (5, 0, -45), close enough to
        // StreetLight to be woken there.
        Engine.Build(() => enemy = Scenes.LifeNpc("Thug", new Vector3(5, 0, -45), null, EnemyAI_Alternate.NpcType.Enemy, true));
        var ai = enemy.GetComponent<EnemyAI_Alternate>();
        Do("goto StreetLight", "wait 0.2");
        Assert.Contains(enemy, Get<PlayerScript>().enemiesInSight);
        Do("goto DefaultSpawn0", "wait 0.2");
        // Asleep, the enemy has its AI, Animator and NavMeshAgent off and a kinematic Rigidbody,
        // and it leaves enemiesInSight.
        Assert.False(ai.enabled || enemy.GetComponent<Animator>().enabled || enemy.GetComponent<NavMeshAgent>().enabled);
        Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
        Assert.DoesNotContain(enemy, Get<PlayerScript>().enemiesInSight);
        Do("goto StreetLight", "wait 0.2");
        Assert.True(ai.enabled && enemy.GetComponent<AICharacterControl>().enabled && !enemy.GetComponent<Rigidbody>().isKinematic);
        // Once PlayerDetected has run, leaving the zone no longer puts the enemy to sleep.
        ai.PlayerDetected();
        Do("goto DefaultSpawn0", "wait 0.2");
        Assert.True(ai.enabled && enemy.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void AShotPanicsTheCrowdAndTheReportRaisesTheWantedLevel()
    {
        FreeRoam();
        Do("goto StreetLight", "wait 0.5");
        var wm = Get<WorldManager>();
        var fs = Get<FelonySystem>();
        // One panic raises the heat to 2 and plays the armedSuspect report once, as the single
        // one-shot. It also starts the police background sound, makes pedestrians run, sends the
        // commuter to Sidewalk0 and points the officer at the player.
        wm.StartPanic();
        Assert.Equal(WorldManager.PedsStatus.Panic, wm.pedsStatus);
        Assert.True(wm.CrowdPanic.isPlaying);
        Assert.Equal(2, fs.current_heatLevel);
        Assert.Equal(0.4f, Stars, 3);
        Assert.Same(fs.armedSuspect, Assert.Single(fs.GetComponent<AudioSource>().OneShots));
        Assert.True(Of<AudioSource>("BG_Police").isPlaying);
        var walker = Of<EnemyAI_Alternate>("Pedestrian0");
        Assert.True(walker.panicOnced);
        Assert.Equal(EnemyAI_Alternate.NPC_STATE.Running, walker.NPCState);
        Assert.Same(Find("Sidewalk0").transform, Of<AICharacterControl>("Commuter").target);
        Assert.True(Of<EnemyAI_Alternate>("PoliceOfficer").playerDetected);
        Assert.Same(Find("Player").transform, Of<AICharacterControl>("PoliceOfficer").target);
        var minimap = Of<Camera>("MinimapCamera");
        Do("wait 1.1");
        // The cast is needed because Color32 and Color are compared as Color. The minimap
        // background is red-tinted after 1.1 s, blue-tinted a second later, and grey again once
        // the panic ends.
        Assert.Equal((Color)new Color32(135, 70, 70, 5), minimap.backgroundColor);
        Do("wait 1");
        Assert.Equal((Color)new Color32(70, 70, 135, 5), minimap.backgroundColor);

        // A second StartPanic during the panic leaves the heat at 2 and plays no second report.
        wm.StartPanic();
        Assert.Equal(2, fs.current_heatLevel);
        Assert.Single(fs.GetComponent<AudioSource>().OneShots);
        Do("wait 8");
        Assert.Equal(WorldManager.PedsStatus.Normal, wm.pedsStatus);
        Assert.False(wm.CrowdPanic.isPlaying);
        Assert.Equal(Color.grey, minimap.backgroundColor);
        // The heat falls from 2 by 0.5 to 1.5, and the stars read 0.3.
        fs.DecreaseHeatLevel(0.5f);
        Assert.Equal(1.5f, fs.current_heatLevel);
        Assert.Equal(0.3f, Stars, 3);
    }

    [Fact]
    public void ALockPickOpensALockedCarThatTheDoorButtonDrivesAndLeaves()
    {
        FreeRoam();
        Do("goto LockedCarDoor");
        Assert.True(Shown("LockPick") && Shown("EnterCarDoor"));
        Assert.False(Of<Button>("EnterCarDoor").interactable);
        var door = Of<EnterCar>("LockedCarDoor");
        // With no lock picks the first tap leaves the door locked. After one pick is added, the
        // tap unlocks the door, hides the LockPick button and shows a count of "0".
        Do("tap LockPick");
        Assert.True(door.isLocked);
        Get<GameManager>().AddResource(GameManager.ResourceType.LockPicks, 1);
        Do("tap LockPick");
        Assert.False(door.isLocked || Shown("LockPick"));
        Assert.Equal("0", TextOf("LockPicksText"));
        Assert.True(door.GetComponent<AudioSource>().isPlaying);

        // On entering, the car takes the PlayerCar tag and leaves its parent. The vehicle camera
        // and the minimap camera both follow it, and the driver's left-hand IK goal sits on
        // WheelLeft.
        Do("tap EnterCarDoor", "wait 1.5");
        var car = Find("LockedCar");
        var gm = Get<GameManager>();
        Assert.False(Shown("Player") || Shown("InGameUI"));
        Assert.True(Shown("VehicleControls") && Shown("HeadLights") && Shown("CarExitDoor"));
        Assert.Equal("PlayerCar", car.tag);
        Assert.Null(car.transform.parent);
        Assert.Same(car.transform, gm.car_Cam.GetComponent<VehicleCameraController>().target);
        Assert.Same(car.transform, gm.minimapCam.transform.parent);
        Assert.Equal(car.transform.Find("WheelLeft").position, Of<Animator>("Driver").GetIKPosition(AvatarIKGoal.LeftHand));
        // With Vertical held at 1 for 1.5 s the car passes z 10. The player object keeps the car's
        // z to one decimal place, and the exit door is hidden while driving.
        Do("axis Vertical 1", "wait 1.5");
        Assert.True(car.transform.position.z > 10);
        Assert.Equal(car.transform.position.z, gm.playerObject.transform.position.z, 1);
        Assert.False(Shown("CarExitDoor"));
        Do("axis Horizontal 1", "wait 0.5", "axis Vertical 0", "axis Horizontal 0");
        Assert.InRange(car.transform.eulerAngles.y, 20, 40);
        var enterDoor = Get<UIController>().EnterCarDoor_UI;
        // Placing the car on RaftDeck shows the enter-door UI. Moving it to (8, 0, 6) brings back
        // the exit door and hides the enter door.
        car.transform.position = Find("RaftDeck").transform.position;
        Do("wait 0.1");
        Assert.True(enterDoor.activeSelf);
        car.transform.position = new Vector3(8, 0, 6);
        Do("wait 0.1");
        Assert.True(Shown("CarExitDoor"));
        Assert.False(enterDoor.activeSelf);

        // After leaving, the car is tagged Car again, frozen on all axes, its CarScript is off and
        // it is parented under VehiclesContainer. Vertical input then leaves its position
        // unchanged.
        Do("tap CarExitDoor", "wait 1.5");
        Assert.True(Shown("Player") && Shown("InGameUI"));
        Assert.False(Shown("VehicleControls") || Shown("Driver"));
        Assert.Equal("Car", car.tag);
        Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
        Assert.False(car.GetComponent<CarScript>().enabled);
        Assert.Same(Find("VehiclesContainer").transform, car.transform.parent);
        Assert.True(Shown("EnterCarDoor"));
        var at = car.transform.position;
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(at, car.transform.position);
    }

    [Fact]
    public void HitsSoundTheAlarmBurnTheCarAt60AndExplodeItOnceRaisingTheHeat()
    {
        FreeRoam();
        var car = Of<CarScript>("Hatchback");
        var player = Find("Player").transform;
        var fs = Get<FelonySystem>();
        Do("goto HatchbackDoor");
        Assert.Equal(100, car.hm.maxHealth);
        car.GetHit(20, player);
        Assert.True(car.carAlarm.isPlaying && Shown("BackLight") && Shown("HitSparks(Clone)"));
        Assert.True(car.CarBodyMesh.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Passied_Damage"));
        // The back light blinks: it is off 0.3 s after the hit and on again by 0.55 s.
        Do("wait 0.3");
        Assert.False(Shown("BackLight"));
        Do("wait 0.25");
        Assert.True(Shown("BackLight"));
        car.GetHit(20, player);
        Assert.True(Shown("Fire"));
        Assert.False(car.carAlarm.isPlaying);
        Do("wait 2.2");
        Assert.False(Shown("HitSparks(Clone)") || Shown("BackLight"));

        car.GetHit(60, player);
        car.GetHit(60, player);
        Assert.True(car.isDead && Shown("Explosion"));
        Assert.False(Shown("Fire") || Shown("HatchbackDoor") || Shown("EnterCarDoor"));
        Assert.Equal(1, fs.current_heatLevel);
        Assert.Equal(0.2f, Stars, 3);
        // Sixty seconds without new felonies bring the heat from 1 back to 0.
        Do("wait 60");
        Assert.Equal(0, fs.current_heatLevel);
        Assert.Equal(0, Stars);
    }

    [Fact]
    public void TrafficDrivesToEachNodesFirstConnectionAndCarsLeavingOrTakenOverLetGo()
    {
        FreeRoam();
        Do("goto StreetLight", "wait 0.5");
        var traffic = Of<CarScript>("TrafficCar");
        // The traffic car starts toward Road1 with no steering. After 7.5 s it is within 4 units
        // of Road1, heads for Road2 and steers by more than 0.5.
        Assert.Equal(Find("Road1"), traffic.waypoint);
        Assert.Equal(0, traffic.steerMagnitude, 3);
        Do("wait 7.5");
        Assert.Equal(Find("Road2"), traffic.waypoint);
        Assert.InRange(Vector3.Distance(Find("Road1").transform.position, traffic.transform.position), 0, 4);
        Assert.True(traffic.steerMagnitude > 0.5f);
        var spot = Of<Nodes>("ParkingSpot");
        // Moving the parked car 6 units off its spot frees the spot within 0.1 s.
        Find("ParkedCar").transform.position += new Vector3(0, 0, 6);
        Do("wait 0.1");
        Assert.False(spot.isOccupied);
        Assert.Null(spot.OccupiedBy);
        // Taken over by the player, the traffic car drops its AI and takes the PlayerCar tag.
        Do("goto TrafficCarDoor", "tap EnterCarDoor", "wait 1.5");
        Assert.False(traffic.isAI);
        Assert.Equal("PlayerCar", traffic.tag);
    }

    [Fact]
    public void TheRaftBoardsSailsLandsAndCompletesTheLevelOnceAtTheRiverEnd()
    {
        FreeRoam();
        Do("goto RaftDeck");
        Assert.True(Shown("EnterCarDoor"));
        // Boarding hides the player and the enter door and shows the rider and the exit door.
        // SmoothFollow and the minimap then both track CameraFollowTransform.
        Do("tap EnterCarDoor", "wait 1.5");
        Assert.False(Shown("Player") || Shown("EnterCarDoor"));
        Assert.True(Shown("RaftRider") && Shown("ExitCarDoor"));
        var follow = Find("CameraFollowTransform").transform;
        var cam = Get<SmoothFollow>();
        Assert.True(cam.enabled);
        Assert.Same(follow, cam.target);
        Assert.Same(follow, Get<miniCameraScript>().MiniMapTarget);
        var raft = Find("Raft").transform;
        // Two seconds of forward input carry the raft past z 23 and play its first splash clip.
        // The camera trails the follow point by 10 units in z, to one decimal place.
        Do("axis Vertical 1", "wait 2", "axis Vertical 0");
        Assert.True(raft.position.z > 23);
        Assert.Contains(raft.GetComponent<RaftController>().splashAudio[0], raft.GetComponent<AudioSource>().OneShots);
        Assert.Equal(follow.position.z - 10, cam.transform.position.z, 1);
        // Leaving puts the player on land, with z between 25 and the raft's z. It hides the rider
        // and turns SmoothFollow off.
        Do("tap ExitCarDoor", "wait 1.5");
        Assert.True(Shown("Player") && Shown("EnterCarDoor"));
        Assert.False(Shown("RaftRider") || Shown("ExitCarDoor") || cam.enabled);
        Assert.InRange(Find("Player").transform.position.z, 25, raft.position.z);

        // Ten seconds of sailing reach the river end. The level-complete panel shows, the RiverEnd
        // trigger hides, and the interstitial line is logged exactly once. Steering still turns
        // the raft afterwards.
        Do("tap EnterCarDoor", "wait 1.5", "axis Vertical 1", "wait 10");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.False(Shown("RiverEnd"));
        Assert.Equal(1, Count("[Ads] Interstitial 4"));
        Do("axis Horizontal 1", "wait 1");
        Assert.InRange(raft.eulerAngles.y, 10, 40);
    }

    [Fact]
    public void CamerasAndProbesFollowTheirTargetsAndTheMinimapIsDrawnEachFrame()
    {
        FreeRoam();
        int drawn = Graphics.TexturesDrawn;
        // One second of Horizontal input moves the player past x 3. The minimap camera, a child of
        // PlayerCamera, then sits above the player at height 5 to 6, looking straight down.
        Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        var player = Find("Player").transform;
        Assert.True(player.position.x > 3);
        var mini = Find("MinimapCamera").transform;
        Assert.Same(Find("PlayerCamera").transform, mini.parent);
        Assert.Equal(new Vector3(player.position.x, mini.position.y, player.position.z), mini.position);
        Assert.InRange(mini.position.y, 5, 6);
        Assert.Equal(90, mini.eulerAngles.x, 1);
        // PlayerZone follows the player's x and z on the ground and copies the player's yaw.
        var zone = Find("PlayerZone").transform;
        Assert.Equal(new Vector3(player.position.x, 0, player.position.z), zone.position);
        Assert.Equal(player.eulerAngles.y, zone.eulerAngles.y, 1);
        // The test name and this range expect one minimap texture drawn per frame over the
        // one-second wait.
        Assert.InRange(Graphics.TexturesDrawn - drawn, 60, 62);
        Assert.Equal(Find("MissionPoint1"), Get<Radar>().trackedObjects[0]);
        var cam = Find("PlayerCamera").transform.position;
        // With zero decimal places, the probe must sit within about half a unit of the camera's
        // ground point.
        Assert.Equal(0, Vector3.Distance(new Vector3(cam.x, 0, cam.z), Find("ReflectionProbe").transform.position), 0);

        var render = Get<RealtimeCubeMapRender>();
        var cubeCam = Find("CubemapCamera").GetComponent<Camera>();
        // The first entry, 63, is all six face bits together (1+2+4+8+16+32). The last six entries
        // are the single faces of the latest frames.
        Assert.Equal(63, cubeCam.RenderedFaces[0]);
        Assert.Equal(new[] { 1, 2, 4, 8, 16, 32 }, cubeCam.RenderedFaces.TakeLast(6).OrderBy(f => f));
        render.bit1 = false;
        Do("wait 0.1");
        // With bit1 off, the mask 1 in the last six entries is replaced by 0.
        Assert.Equal(new[] { 0, 2, 4, 8, 16, 32 }, cubeCam.RenderedFaces.TakeLast(6).OrderBy(f => f));
        render.enabled = false;
        // Disabling the renderer destroys the cube camera, so the Unity-style null comparison
        // gives true.
        Assert.True(cubeCam == null);
        Assert.False(Shown("CubemapCamera"));
    }

    /// <summary>
    /// Records RenderSettings.fog at the moment the camera it sits on is about to render.
    /// </summary>
    class FogProbe : MonoBehaviour { public bool fogDuringRender = true; void OnPreRender() => fogDuringRender = RenderSettings.fog; }

    [Fact]
    public void FogIsOffOnlyForTheMinimapRenderAndRiverScrollsAndStreetLightsFollowThePlayer()
    {
        FreeRoam();
        var probe = Find("MinimapCamera").AddComponent<FogProbe>();
        var offset = Of<MeshRenderer>("River").material.mainTextureOffset;
        Do("wait 1");
        // Fog is off while the minimap renders but on again afterwards.
        Assert.False(probe.fogDuringRender);
        Assert.True(RenderSettings.fog);
        var next = Of<MeshRenderer>("River").material.mainTextureOffset;
        Assert.Equal(0.05f, next.x - offset.x, 3);
        // Adding 1 and taking % 1 accepts a y offset that wrapped. Both +0.2 and -0.8 give 0.2.
        Assert.Equal(0.2f, (next.y - offset.y + 1) % 1, 3);
        Do("goto StreetLight");
        Assert.True(Of<Light>("StreetLight").enabled);
        Do("goto DefaultSpawn0");
        Assert.False(Of<Light>("StreetLight").enabled);
    }

    [Fact]
    public void TrafficPoolFillsInTurnAndTracksComeBackCarryingTheirOvershoot()
    {
        FreeRoam();
        var pool = Get<TrafficPool>();
        // The pool alternates its tracks, A, B, A, and starts with eight inactive objects.
        Assert.Equal(new[] { "TrackA(Clone)", "TrackB(Clone)" }, pool.pooledObjects.Take(3).Select(o => o.name).Distinct());
        Assert.Equal("TrackA(Clone)", pool.pooledObjects[2].name);
        Assert.Equal(8, pool.pooledObjects.Count(o => !o.activeSelf));
        Do("goto HighwayEntrance");
        Assert.False(Shown("HighwayEntrance"));
        // Entering the highway hides the entrance and lays out six tracks at x 50 to 300, 50
        // apart. The next object handed out is entry 6, the first after the six active ones.
        Assert.Equal(new float[] { 50, 100, 150, 200, 250, 300 }, pool.pooledObjects.Where(o => o.activeSelf).Select(o => o.transform.position.x));
        Assert.Equal(pool.pooledObjects[6], pool.GetPooledObject());
        Do("wait 4.95");
        var track = pool.pooledObjects[0].transform;
        Assert.True(track.gameObject.activeSelf);
        // After 4.95 s the first track is active again at local x 50, with z between 0.3 and 1.5.
        // Six tracks are still active.
        Assert.Equal(50, track.localPosition.x);
        Assert.InRange(track.localPosition.z, 0.3f, 1.5f);
        Assert.Equal(6, pool.pooledObjects.Count(o => o.activeSelf));
    }

    [Fact]
    public void PoolHandsOutItsObjectsAndRefillsDestroyedSlots()
    {
        FreeRoam();
        var pool = Get<Pool>();
        // A pool of two hands out two distinct active objects and then null. Destroying one lets
        // GetObject make a fresh Decal clone.
        pool.CreatePool(Engine.Prefab("Decal"), 2);
        var a = pool.GetObject();
        var b = pool.GetObject();
        Assert.True(a.activeSelf && b.activeSelf && a != b);
        Assert.Null(pool.GetObject());
        UnityEngine.Object.Destroy(a);
        var c = pool.GetObject();
        Assert.Equal("Decal(Clone)", c.name);
        Assert.True(c.activeSelf && c != a);
    }

    [Fact]
    public void StartupScriptsSetTheFrameRateShowTheHintHideWallsAndReportTheLevel()
    {
        FreeRoam();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(Shown("ControlsHintText"));
        // The wall renderers are off while their colliders stay on.
        Assert.False(Of<MeshRenderer>("Wall0").enabled || Of<MeshRenderer>("Wall1").enabled);
        Assert.True(Of<BoxCollider>("Wall0").enabled);
        Assert.True(Logged("[Firebase] LevelProgression Started=1"));
        Assert.True(Logged("[Firebase] MainMenu:RateUsClicked"));
        // Two K presses write Screenshot1.png and Screenshot2.png. The Screenshot counter goes 1,
        // 2 and ends at 3.
        Do("key K", "key K");
        Assert.True(File.Exists(Path.Combine(dir, "Screenshot1.png")) && File.Exists(Path.Combine(dir, "Screenshot2.png")));
        Assert.Equal(3, PlayerPrefs.GetInt("Screenshot"));
    }

    [Fact]
    public void RestartReloadsTheCityKeepingTheFirstEnvironment()
    {
        FreeRoam();
        var environment = Find("Environment");
        // After Restart the game is paused at time scale 0 with PausePanel shown. Exactly one
        // SingletonEnvironment exists, and it is the first one.
        Do("gui Restart", "wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.Same(environment, UnityEngine.Object.FindObjectsOfType<SingletonEnvironment>().Single().gameObject);
    }

    [Fact]
    public void ArrowKeysDriveTheDebugCameraNoiseStaysSmoothAndGizmosTakeTheirColor()
    {
        FreeRoam();
        var cam = Find("DebugCamera").transform;
        Do("axis Vertical 1", "wait 1", "axis Vertical 0", "axis Horizontal 1", "wait 1", "axis Horizontal 0");
        // One second forward and one second of turning leave the debug camera at z between -10 and
        // -9.6, turned 60 to 62 degrees.
        Assert.InRange(cam.position.z, -10, -9.6f);
        Assert.InRange(cam.eulerAngles.y, 60, 62);

        // Noise is reached by reflection through its name in the game's assembly and built with
        // the argument 1f.
        var type = typeof(GameManager).Assembly.GetType("Noise");
        var noise = Activator.CreateInstance(type, 1f);
        var update = type.GetMethod("Update");
        // Each sample waits 0.016 s and then calls Update, so the 120 samples cover about 1.9 s.
        // They must stay within -1 to 1, move at most 0.1 per step and spread by more than 0.1.
        var values = Enumerable.Range(0, 120).Select(_ => { Do("wait 0.016"); return (float)update.Invoke(noise, null); }).ToArray();
        Assert.All(values, v => Assert.InRange(v, -1, 1));
        Assert.All(values.Zip(values.Skip(1)), p => Assert.InRange(Math.Abs(p.First - p.Second), 0, 0.1f));
        Assert.True(values.Max() - values.Min() > 0.1f);

        // Sending OnDrawGizmos to Sidewalk0 leaves Gizmos.color green.
        Find("Sidewalk0").SendMessage("OnDrawGizmos");
        Assert.Equal(Color.green, Gizmos.color);
    }
}
