// The city's life (scene 1): world nodes with their pooled pedestrians, police and cars, the
// player's detection zone, the wanted level, cars, the raft, street lights, pools, the cubemap
// probe and the small scripts the game places in its scenes.
using System.Collections.Generic;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using NpcType = EnemyAI_Alternate.NpcType;
using NodeType = Nodes.NodeType;

public static partial class Scenes
{
    static partial void CityLife(CityRefs c)
    {
        var gm = c.gm;
        var ui = c.ui;
        RenderSettings.fog = true;
        // The world manager is capped at one traffic car, and the crowd-panic source gets the
        // looping scream clip.
        gm.wm.maxTrafficCars = 1;
        gm.wm.panicDuration = 10;
        LifeSound(gm.wm.CrowdPanic, "CrowdScream", true);
        // The fs object gets its own AudioSource before its three dispatch clips are assigned.
        gm.fs.gameObject.AddComponent<AudioSource>();
        gm.fs.armedSuspect = Clip("ArmedSuspect");
        gm.fs.shotsFired = Clip("ShotsFired");
        gm.fs.inPursuit = Clip("InPursuit");
        LifeSound(Obj("BG_Police").AddComponent<AudioSource>(), "Siren", true);

        // the zone that follows the player and meets nodes, pedestrians and enemies
        var zone = Obj("PlayerZone");
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this 35-unit
        // trigger sphere. The kinematic Rigidbody added next lets the sphere report trigger
        // contacts with the world nodes' boxes, which have no Rigidbody, while physics never
        // pushes it. FollowCharacter gets the player's transform as its target.
        zone.layer = 2;
        var sphere = zone.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 35;
        zone.AddComponent<Rigidbody>().isKinematic = true;
        zone.AddComponent<enemyInSight>();
        zone.AddComponent<FollowCharacter>().MainTarget = c.player.transform;

        // the door buttons: enter, exit (raft), exit (car, shown at car stops) and lock pick
        void Door(GameObject button, UnityAction<CarDoorButton> click)
        {
            var d = button.AddComponent<CarDoorButton>();
            button.GetComponent<Button>().onClick.AddListener(() => click(d));
        }
        // The extra exit button is made inactive and stored in c.carExit before any car is built.
        // Every LifeCar call lists it in its door's disabledObjects_Exit, and the car stop below
        // receives it as carDoorButton.
        c.carExit = Btn("CarExitDoor", ui.vehicleControls, null, false).gameObject;
        Door(ui.EnterCarDoor_UI, d => d.enterexit(true));
        Door(ui.ExitCarDoor_UI, d => d.enterexit(false));
        // Both exit buttons call enterexit(false). ExitCarDoor_UI is also the button LifeRaft
        // shows while on the raft.
        Door(c.carExit, d => d.enterexit(false));
        Door(ui.LockPick_UI, d => d.PickCarLock());
        // The car camera's SmoothFollow is added but starts disabled.
        gm.car_Cam.AddComponent<SmoothFollow>().enabled = false;

        // Each copy of the hit-sparks prefab gets a DecalDestroyer with lifeTime 2. The transform
        // is stored in c before the first LifeCar call, because every car copies it into its
        // hitParticle.
        c.hitSparks = Engine.Prefab("HitSparks", go => go.AddComponent<DecalDestroyer>().lifeTime = 2).transform;
        var cars = Obj("VehiclesContainer");
        // The first car is kept so LifeEffects can hand its transform to the reflection probe.
        var car = LifeCar(c, "Hatchback", new Vector3(8, 0, -4), cars);
        // LifeCar returns the CarScript, and the EnterCar sits on its carDoor, so the lock can
        // only be set after the call returns.
        LifeCar(c, "LockedCar", new Vector3(8, 0, 6), cars).carDoor.GetComponent<EnterCar>().isLocked = true;
        // The car stop is centred between the two cars. Its 6×3×14 box spans x 5..11 and z -6..8,
        // so it covers both the hatchback at z=-4 and the locked car at z=6.
        var stop = Obj("CarStop", new Vector3(8, 0, 1));
        var stopBox = stop.AddComponent<BoxCollider>();
        stopBox.isTrigger = true;
        stopBox.size = new Vector3(6, 3, 14);
        stop.AddComponent<CarStop>().carDoorButton = c.carExit;

        // world nodes: a block of sidewalks, a bus stop, a police post, a parking spot and a road
        Nodes Node(string name, float x, float z, NodeType type, float yaw = 0)
        {
            var n = Obj(name, new Vector3(x, 0, z));
            n.tag = "WorldNode";
            n.transform.eulerAngles = new Vector3(0, yaw, 0);
            n.AddComponent<BoxCollider>().isTrigger = true;
            n.AddComponent<GizmoObject>().GColor = Color.green;
            var node = n.AddComponent<Nodes>();
            node.nodeType = type;
            return node;
        }
        // The sidewalk row lies on z=-40 at 10-unit steps: parking -20, bus stop -10, Sidewalk0 0,
        // Sidewalk1 10, police post 20 and Road0 30.
        var walk0 = Node("Sidewalk0", 0, -40, NodeType.Patrol);
        var walk1 = Node("Sidewalk1", 10, -40, NodeType.Patrol);
        var busStop = Node("BusStop", -10, -40, NodeType.Patrol);
        var post = Node("PolicePost", 20, -40, NodeType.Police);
        var parking = Node("ParkingSpot", -20, -40, NodeType.ParkedVehicle);
        var road0 = Node("Road0", 30, -40, NodeType.Traffic, 180);
        var road1 = Node("Road1", 30, -80, NodeType.Traffic, 270);
        var road2 = Node("Road2", 0, -80, NodeType.Traffic);
        // The chained assignment gives Sidewalk1 and the bus stop the very same array instance. No
        // node links to the police post or the parking spot. The road links form a loop (0→1→2→0),
        // and Road1 also links straight back to Road0.
        walk0.connect_Nodes = new[] { walk1.gameObject, busStop.gameObject };
        walk1.connect_Nodes = busStop.connect_Nodes = new[] { walk0.gameObject };
        post.connect_Nodes = new[] { walk1.gameObject };
        road0.connect_Nodes = new[] { road1.gameObject };
        road1.connect_Nodes = new[] { road2.gameObject, road0.gameObject };
        road2.connect_Nodes = new[] { road0.gameObject };
        // Sidewalk0 pools three pedestrians but allows two at once. Each is made inactive by
        // LifeNpc's default and parented to the node.
        walk0.concurrentSpawnedNPCs = 2;
        for (int i = 0; i < 3; i++) walk0.pooledNPCs.Add(LifeNpc("Pedestrian" + i, Vector3.zero, walk0.gameObject, NpcType.Pedestrian));
        // The bus stop and the police post spawn statically, one NPC each. The bus stop's anim set
        // names Talking and Texting, states that LifeNpc adds to every NPC's controller.
        busStop.isStaticSpawn = post.isStaticSpawn = true;
        busStop.spawnedAnimSet = new[] { "Talking", "Texting" };
        busStop.concurrentSpawnedNPCs = post.concurrentSpawnedNPCs = 1;
        busStop.pooledNPCs.Add(LifeNpc("Commuter", Vector3.zero, busStop.gameObject, NpcType.Pedestrian));
        post.pooledNPCs.Add(LifeNpc("PoliceOfficer", Vector3.zero, post.gameObject, NpcType.Police));
        // The parked and traffic cars are built inactive at their node's position, and the pools
        // store each car's root GameObject. Of the nodes, only Road0 has AllowSpawn set.
        parking.pooledVehicles.Add(LifeCar(c, "ParkedCar", parking.transform.position, parking.gameObject, false).gameObject);
        road0.AllowSpawn = true;
        road0.pooledVehicles.Add(LifeCar(c, "TrafficCar", road0.transform.position, road0.gameObject, false).gameObject);

        // The street light's Light starts disabled and shares its object with a 4×6×4 trigger box
        // and the streetLight component.
        var light = Obj("StreetLight", new Vector3(0, 0, -15));
        light.AddComponent<Light>().enabled = false;
        var lightBox = light.AddComponent<BoxCollider>();
        lightBox.isTrigger = true;
        lightBox.size = new Vector3(4, 6, 4);
        light.AddComponent<streetLight>();

        LifeRaft(c);
        // LifeEffects comes last because it needs the hatchback's transform.
        LifeEffects(c, car.transform);
    }

    /// <summary>
    /// LifeSound sets the clip and the loop flag on a source it was given and turns playOnAwake
    /// off, so nothing sounds until something plays the source. It returns the same source, so
    /// callers can store it, as LifeCar does with carAlarm.
    /// </summary>
    static AudioSource LifeSound(AudioSource source, string clip, bool loop = false)
    {
        source.clip = Clip(clip);
        source.loop = loop;
        source.playOnAwake = false;
        return source;
    }

    /// <summary>A pooled pedestrian, police officer or enemy: steered through its
    /// AICharacterControl, with the animator states EnemyAI_Alternate plays.</summary>
    public static GameObject LifeNpc(string name, Vector3 at, GameObject parent, NpcType type, bool active = false)
    {
        var go = Obj(name, at, parent, active);
        // Only enemies get the "Enemy" tag; pedestrians and police both get "Pedestrian".
        go.tag = type == NpcType.Enemy ? "Enemy" : "Pedestrian";
        // With Unity's default capsule height of 2, a centre at y=1 puts the capsule's bottom at
        // the object's origin.
        go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        go.AddComponent<Rigidbody>();
        var ac = go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Npc" };
        ac.AddState("Grounded");
        ac.AddState("Talking");
        ac.AddState("Texting");
        // Of the two states given extra arguments, only GetHit names Grounded as a follow-up;
        // Death names none.
        ac.AddState("GetHit", 0.6f, false, "Grounded");
        ac.AddState("Death", 1.5f, false);
        var nma = go.AddComponent<NavMeshAgent>();
        go.AddComponent<ThirdPersonCharacter>();
        var aicc = go.AddComponent<AICharacterControl>();
        go.AddComponent<HealthManager>().health = 50;
        var eai = go.AddComponent<EnemyAI_Alternate>();
        eai.NPCType = type;
        eai.runSpeed = 2;
        // The early returns layer the components by type. An enemy stops here. A pedestrian also
        // gets PedestrianBehaviour. Police additionally get the punch state and fists.
        if (type == NpcType.Enemy) return go;
        var pb = go.AddComponent<PedestrianBehaviour>();
        // PedestrianBehaviour is handed the NavMeshAgent and AICharacterControl already added
        // above, not new ones.
        pb.nma = nma;
        pb.aicc = aicc;
        if (type != NpcType.Police) return go;
        // The punch behaviour's values are ordered startDamage 0.3, endDamage 0.6, then
        // allowMovementAt 0.9. It is attached to a "Punch" state that names Grounded as its
        // follow-up.
        var punch = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        punch.characterType = MeleeAttack_StateScript.CharacterType.EnemyAlternate_AI;
        punch.startDamage = 0.3f;
        punch.endDamage = 0.6f;
        punch.allowMovementAt = 0.9f;
        State(ac, "Punch", 1, "Grounded", behaviour: punch);
        // The fists trigger sits 1 up and 0.6 forward of the NPC. EnemyHit ties it to this NPC's
        // EnemyAI_Alternate with 10, 1.2 and the state name "Punch", and the returned hit is
        // marked hand-to-hand.
        var fists = Obj("Fists", go);
        fists.transform.localPosition = new Vector3(0, 1, 0.6f);
        fists.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHit(fists, eai, 10, 1.2f, "Punch").Attack_Type = HitCheck.AttackType.Hand2Hand;
        return go;
    }

    /// <summary>A car: body, "Car" collider two levels down, door trigger with EnterCar, alarm,
    /// lights, driver pinned to the wheel; a destroyed car raises the heat, which cools down.</summary>
    static CarScript LifeCar(CityRefs c, string name, Vector3 at, GameObject parent, bool active = true)
    {
        // Cars built for node pools pass active=false; the scene's own cars stay active.
        var root = Obj(name, at, parent, active);
        root.tag = "Car";
        var rb = root.AddComponent<Rigidbody>();
        rb.mass = 1200;
        // FreezeAll stops physics from moving or turning the 1200-mass body at all.
        rb.constraints = RigidbodyConstraints.FreezeAll;
        LifeSound(root.AddComponent<AudioSource>(), "CarDoor");
        var cs = root.AddComponent<CarScript>();
        cs.hm = root.AddComponent<HealthManager>();
        cs.hm.health = 100;
        var vc = root.AddComponent<VehicleController>();
        cs.CarBodyMesh = Obj("Body", root);
        var body = cs.CarBodyMesh.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        body.AddState("Idle");
        body.AddState("Passied_Damage", 0.5f, false, "Idle");
        // The collider is a child of Body, so it moves with the animated body. It is also what
        // EnterCar receives as carCollider.
        var col = Obj("Collider", cs.CarBodyMesh);
        col.tag = "Car";
        var box = col.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.75f, 0);
        box.size = new Vector3(2, 1.5f, 4);
        // Every car shares the single hit-sparks transform stored in c.
        cs.hitParticle = c.hitSparks;
        cs.fireParticle = Obj("Fire", root, false);
        cs.explosionParticle = Obj("Explosion", root, false);
        cs.getHitAudio = new[] { Clip("CarHit") };
        cs.carAlarm = LifeSound(Obj("Alarm", root).AddComponent<AudioSource>(), "CarAlarm");
        cs.carAlarm.clip.length = 5;
        cs.backLight = new[] { Obj("BackLight", root, false) };
        cs.backLight[0].AddComponent<Light>().color = Color.red;
        var heads = Obj("HeadLights", root, false);
        heads.AddComponent<Light>();
        // The two listeners run in the order added: the heat rises by 1, then CoolDown starts on
        // fs. Because the coroutine is started by name, fs must have a coroutine method named
        // exactly "CoolDown".
        cs.AfterDestroyed.AddListener(() => c.gm.fs.IncreaseHeatLevel(1));
        cs.AfterDestroyed.AddListener(() => c.gm.fs.StartCoroutine("CoolDown"));

        // The driver starts inactive. EnterCar's enabledObjects_Enter turns it on, and
        // disabledObjects_Exit turns it off again.
        var driver = Obj("Driver", root, false);
        driver.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        var vpa = driver.AddComponent<VehiclePlayerAnimator>();
        vpa.PlayerBodyMesh = driver.transform;
        vpa.ikActive = true;
        // Point makes a child of root at a local offset. The wheel grips are 0.4 apart at height
        // 1.1, and the pedals are lower (0.3) and further forward (1.2). All of them sit at
        // negative x, the same side as the door at x=-1.5.
        Transform Point(string n, float x, float y, float z) { var p = Obj(n, root).transform; p.localPosition = new Vector3(x, y, z); return p; }
        vpa.IKPoints.Hand_Left = Point("WheelLeft", -0.6f, 1.1f, 0.6f);
        vpa.IKPoints.Hand_Right = Point("WheelRight", -0.2f, 1.1f, 0.6f);
        vpa.IKPoints.Foot_Left = Point("PedalLeft", -0.5f, 0.3f, 1.2f);
        vpa.IKPoints.Foot_Right = Point("PedalRight", -0.3f, 0.3f, 1.2f);

        // The door is named after the car, for example "HatchbackDoor". Its 1.5×2×3 trigger,
        // centred 1 up, spans local x -2.25..-0.75 beside the car.
        var door = cs.carDoor = Obj(name + "Door", root);
        door.transform.localPosition = new Vector3(-1.5f, 0, 0);
        var trigger = door.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 1, 0);
        trigger.size = new Vector3(1.5f, 2, 3);
        LifeSound(door.AddComponent<AudioSource>(), "LockPick");
        var enter = door.AddComponent<EnterCar>();
        enter.PlayerVehicleRoot = root;
        enter.carCollider = col;
        enter.isAvailable = true;
        // The input object starts inactive, and its VehicleStandardInput drives this car's own
        // VehicleController. It and the headlights form the carControllers pair.
        var input = Obj("VehicleInput", root, false);
        input.AddComponent<VehicleStandardInput>().target = vc;
        enter.carControllers = new[] { heads, input };
        enter.enabledObjects_Enter = new[] { driver };
        // Because c.carExit is shared, leaving any car hides the one extra exit button.
        enter.disabledObjects_Exit = new[] { driver, c.carExit };
        return cs;
    }

    /// <summary>The raft: boarding deck, rider, camera follow point, and the river's end.</summary>
    static void LifeRaft(CityRefs c)
    {
        var ui = c.ui;
        // The raft starts at z=20, the river's middle lies at z=30 and its end at z=40, all on
        // x=-30.
        var raft = Obj("Raft", new Vector3(-30, 0, 20));
        var rb = raft.AddComponent<Rigidbody>();
        rb.mass = 50;
        rb.drag = rb.angularDrag = 1;
        LifeSound(raft.AddComponent<AudioSource>(), "RaftBoard");
        var rc = raft.AddComponent<RaftController>();
        // The raft is steered by the same joystick as the tdc controller.
        rc.leftStick = c.tdc.joystick;
        rc.splashAudio = new[] { Clip("Splash") };
        rc.player = Obj("RaftRider", raft, false);
        rc.player.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        // The camera follow point sits 2 up and 1 back on the raft.
        Obj("CameraFollowTransform", raft).transform.localPosition = new Vector3(0, 2, -1);
        var deck = Obj("RaftDeck", raft);
        var box = deck.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(3, 2, 4);
        // EnterRaft reuses the car UI. Boarding shows the exit-door button and hides the enter
        // button, and leaving hides the exit button again. The car's exit button therefore also
        // leaves the raft.
        var er = deck.AddComponent<EnterRaft>();
        er.uicontroller = ui;
        er.gm = c.gm;
        er.raftControllers = new[] { rc.player };
        er.enabledObjects_Enter = new[] { ui.ExitCarDoor_UI };
        er.disabledObjects_Enter = new[] { ui.EnterCarDoor_UI };
        er.disabledObjects_Exit = new[] { ui.ExitCarDoor_UI };

        // The river's end is an 8×4×2 trigger tagged "LevelCompleteTarget".
        var end = Obj("RiverEnd", new Vector3(-30, 0, 40));
        end.tag = "LevelCompleteTarget";
        var endBox = end.AddComponent<BoxCollider>();
        endBox.isTrigger = true;
        endBox.size = new Vector3(8, 4, 2);
        var river = Obj("River", new Vector3(-30, 0, 30));
        // PanMaterial receives the river's own MeshRenderer and a pan of (0.05, 0.2).
        var pan = river.AddComponent<PanMaterial>();
        pan.renderer = river.AddComponent<MeshRenderer>();
        pan.Pan = new Vector2(0.05f, 0.2f);
    }

    /// <summary>The cubemap probe, fog, pools and the scene's small utility scripts.</summary>
    static void LifeEffects(CityRefs c, Transform car)
    {
        var probe = Obj("ReflectionProbe");
        var pos = probe.AddComponent<RealtimeCubeMapPosUpdate>();
        // The probe gets both the player camera and the hatchback as reference transforms, and its
        // mode is CamXZ_GroundY.
        pos.ReflectionProbePosition = RealtimeCubeMapPosUpdate.Position.CamXZ_GroundY;
        pos.mainCamPos = c.gm.player_Cam.transform;
        pos.carPos = car;
        var cube = probe.AddComponent<RealtimeCubeMapRender>();
        // The probe renders one face per frame with the replacement shader found by name, and all
        // six bit flags are on.
        cube.oneFacePerFrame = true;
        cube.replacementRender = Shader.Find("ReflectionReplacement");
        cube.bit1 = cube.bit2 = cube.bit3 = cube.bit4 = cube.bit5 = cube.bit6 = true;
        // The minimap camera's DisableFog is told the scene has fog, matching RenderSettings.fog =
        // true in CityLife.
        c.gm.minimapCam.AddComponent<DisableFog>().doWeHaveFogInScene = true;

        // The traffic pool and its start marker both sit at z=300. The marker is a child of the
        // pool.
        var pool = Obj("TrafficPool", new Vector3(0, 0, 300));
        var tp = pool.AddComponent<TrafficPool>();
        // Track wraps a prefab whose copies each get a PooledTrack with trackSpeed 20. The two
        // prefabs are pooled with amountToPool 8.
        GameObject Track(string name) => Engine.Prefab(name, go => go.AddComponent<PooledTrack>().trackSpeed = 20);
        tp.objectsToPool = new[] { Track("TrackA"), Track("TrackB") };
        tp.amountToPool = 8;
        tp.poolStartPos = Obj("TrackStart", new Vector3(0, 0, 300), pool);
        // the road's entrance puts the first tracks on the road, once
        var entrance = Obj("HighwayEntrance", new Vector3(0, 0, 295));
        entrance.AddComponent<BoxCollider>().isTrigger = true;
        var e = entrance.AddComponent<TriggerActionEvents>();
        // Either the player or the player's car can trip the entrance, which sits 5 units before
        // the pool's start at z=295.
        e.activatorTags = new List<string> { "Player", "PlayerCar" };
        e.disableOnTriggerEnter = true;
        e.TriggerEnter_Events.AddListener(tp.InitialTracks);
        Obj("DecalPool").AddComponent<Pool>();

        Obj("TargetFPS").AddComponent<TargetFPS>();
        Obj("ScreenCapture").AddComponent<CaptureScreen>();
        Obj("RestartLevel").AddComponent<RestartLevel>();
        Obj("Analytics").AddComponent<GameAnalyCall>();
        Obj("Environment").AddComponent<SingletonEnvironment>();
        // The global:: qualifier selects the top-level Player type for the debug camera.
        Obj("DebugCamera", new Vector3(0, 20, -20)).AddComponent<global::Player>();
        // DisableAllMeshes sits on the parent of the two invisible walls, which carry
        // MeshRenderers and colliders.
        var walls = Obj("InvisibleWalls", new Vector3(0, 0, -120));
        walls.AddComponent<DisableAllMeshes>();
        for (int i = 0; i < 2; i++)
        {
            // i=0 puts a wall at x=-20 and i=1 at x=20. Each is 1×4×40, so together they close a
            // 40-unit gap at z=-120.
            var wall = Obj("Wall" + i, new Vector3(40 * i - 20, 0, -120), walls);
            wall.AddComponent<MeshRenderer>();
            wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 40);
        }
        // The hint's text starts inactive. ActivateOnEnable gets the tween built from the hint and
        // its text.
        var hint = UI("ControlsHint", c.canvas);
        var hintText = Txt("ControlsHintText", hint, "Walk to a car and tap the door to drive.", false).gameObject;
        hint.AddComponent<ActivateOnEnable>().EasyTweenStart = Tween(hint, hintText);
    }
}
