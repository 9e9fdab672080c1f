// The host's scene 1, the city: the game manager, the HUD, the player and the cameras, with the
// mission points, story points, shops, pickups, combat and city life added by the other parts.
using System.Collections.Generic;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What the city's parts hand each other while the scene is built.</summary>
    public class CityRefs
    {
        /// <summary>
        /// City fills these in build order: gm first, then ui, canvas, hud and pwbm in CityUI, then
        /// player, ps, tdc and playerAnimator in Player. Each later part only reads what an earlier
        /// part has already set.
        /// </summary>
        public GameManager gm;
        public UIController ui;
        public GameObject canvas, player, hud, carExit;
        public Transform hitSparks;
        public PlayerScript ps;
        public vTopDownController tdc;
        public RuntimeAnimatorController playerAnimator;
        public PlayerWeaponButtonManager pwbm;
    }

    /// <summary>
    /// The steps must run in this order. Player reads c.ui.controls and c.pwbm's special-attack
    /// button, Cameras follow c.player, FelonySystem reads gm.minimapCam, and Combat reads c.ps and
    /// c.playerAnimator.
    /// </summary>
    static void City()
    {
        var c = new CityRefs();
        var gmObj = Obj("GameManager");
        var gm = c.gm = gmObj.AddComponent<GameManager>();
        // The game manager gets a one-element array of audio sources, and that source sits on its
        // own object.
        gm.audioManager = new[] { gmObj.AddComponent<AudioSource>() };
        var sun = Obj("Directional Light", new Vector3(0, 10, 0)).AddComponent<Light>();
        sun.type = LightType.Directional;
        gm.MainDirectionalLight = sun;
        // The game starts in daytime. Each of the two colour pairs gives the light and fog used
        // for day and for night.
        gm.isDayTime = true;
        gm.dayLightColor = new Color(1, 0.96f, 0.84f);
        gm.dayFogColor = new Color(0.6f, 0.7f, 0.8f);
        gm.nightLightColor = new Color(0.3f, 0.35f, 0.5f);
        gm.nightFogColor = new Color(0.05f, 0.05f, 0.1f);
        // Each position becomes one object, named with its index. Points("HospitalSpawn", p) makes
        // a single object called "HospitalSpawn0", so each spawn list here holds one transform.
        Transform[] Points(string name, params Vector3[] at) => at.Select((p, i) => Obj(name + i, p).transform).ToArray();
        gm.defaultSpawnPoints = Points("DefaultSpawn", new Vector3(0, 0, 0));
        gm.hospitalSpawnPoints = Points("HospitalSpawn", new Vector3(-40, 0, 10));
        gm.policeStationSpawnPoints = Points("PoliceSpawn", new Vector3(40, 0, 10));

        // CityUI must come first: it creates the controls, the conversation panel and the weapon
        // HUD that the later steps hook into.
        CityUI(c);
        Player(c);
        Cameras(c);
        // WorldManager's CrowdPanic audio source is added to the WorldManager's own object.
        gm.wm = Obj("WorldManager").AddComponent<WorldManager>();
        gm.wm.CrowdPanic = gm.wm.gameObject.AddComponent<AudioSource>();
        gm.fs = Obj("FelonySystem").AddComponent<FelonySystem>();
        gm.fs.max_HeatLevel = 5;
        // This reads the minimap camera that Cameras created, so it must come after Cameras(c).
        gm.fs.minimap = gm.minimapCam.GetComponent<Camera>();
        gm.missionMarkerRadar = Obj("Radar").AddComponent<Radar>();
        // The radar gets one tracked-object slot, and that element is left null here.
        gm.missionMarkerRadar.trackedObjects = new GameObject[1];

        MissionPoints(c);
        Combat(c);
        Missions(c);
        CityLife(c);
    }

    // the other parts of the city (each in its own file)
    static partial void Missions(CityRefs c);
    /// <summary>
    /// Because these are partial void methods, each call in City compiles to nothing unless some
    /// declaration gives it a body. Combat's body is the one below.
    /// </summary>
    static partial void Combat(CityRefs c);
    static partial void CityLife(CityRefs c);

    /// <summary>The HUD: controls, panels, texts and the weapon HUD, held by "UIController".</summary>
    static void CityUI(CityRefs c)
    {
        var gm = c.gm;
        var uiObj = Obj("UIController");
        uiObj.AddComponent<AudioSource>();
        // One UIController is stored both in c.ui and in gm.uicontroller, so the builders and the
        // game manager reach the same instance.
        var ui = c.ui = gm.uicontroller = uiObj.AddComponent<UIController>();
        ui.buttonPress = Clip("ButtonPress");
        ui.noWeaponImage = Sprite("NoWeapon");
        var canvas = c.canvas = UI("Canvas", uiObj);
        c.hud = UI("HUD", canvas);
        c.hud.AddComponent<vHUDController>();

        ui.InGameUI = UI("InGameUI", canvas);
        ui.controls = UI("Controls", ui.InGameUI);
        Btn("Pause", ui.controls, ui.PauseGame);
        ui.PointOfObjPanel = UI("PointOfObjPanel", ui.InGameUI);
        ui.SummaryPointUI = UI("SummaryPoint", ui.PointOfObjPanel, false);
        ui.SummaryPointText = Txt("SummaryPointText", ui.SummaryPointUI);
        // For the cash, lock-pick and kill texts, the GameObject is stored rather than the Text.
        // playerInventory below fetches the Text again with GetComponent.
        ui.cash_text_UI = Txt("CashText", ui.InGameUI).gameObject;
        ui.lockPick_Count_UI = Txt("LockPicksText", ui.InGameUI).gameObject;
        ui.people_text_UI = Txt("KillsText", ui.InGameUI).gameObject;
        ui.throw_Count_UI = Txt("ThrowCount", ui.InGameUI);
        ui.gunAmmo_Count_UI = Txt("GunAmmoCount", ui.InGameUI);
        ui.FelonyStarsFill = Fill("FelonyStars", ui.InGameUI);
        ui.blockedAreaText = Txt("BlockedAreaText", ui.InGameUI, "", false).gameObject;
        ui.InventoryPanel = UI("InventoryPanel", ui.InGameUI, false);
        // There are three detail images in the order melee, ranged, throwable.
        ui.Detail_Section = new[] { UI("DetailMelee", ui.InventoryPanel).AddComponent<Image>(), UI("DetailRanged", ui.InventoryPanel).AddComponent<Image>(), UI("DetailThrowable", ui.InventoryPanel).AddComponent<Image>() };
        // These three buttons are given no action here.
        ui.EnterCarDoor_UI = Btn("EnterCarDoor", ui.controls, null, false).gameObject;
        ui.ExitCarDoor_UI = Btn("ExitCarDoor", ui.controls, null, false).gameObject;
        ui.LockPick_UI = Btn("LockPick", ui.controls, null, false).gameObject;

        ui.vehicleControls = UI("VehicleControls", canvas, false);
        ui.steerUI_Car = UI("SteeringWheel", ui.vehicleControls, false);
        ui.buttonUI_Car = UI("DriveButtons", ui.vehicleControls);
        Btn("ChangeDriveInput", ui.vehicleControls, ui.ChangeDriveInput);

        // the opening panel holds the button that starts time
        ui.PausePanel = UI("PausePanel", canvas);
        Btn("Resume", ui.PausePanel, ui.ResumeGame);
        Btn("Restart", ui.PausePanel, ui.Restart);
        Btn("MainMenu", ui.PausePanel, ui.GoToMainMenu);

        // The title's text starts as "Free Roam". It gets its own audio source and a tween.
        ui.levelTitle = Txt("LevelTitle", canvas, "Free Roam", false);
        ui.levelTitle.gameObject.AddComponent<AudioSource>();
        Tween(ui.levelTitle.gameObject);
        // one conversation panel: the opening tutorial, the mission briefings and the story points
        ui.Tutorial_Intro_Panel = Conversation("Conversation", canvas, gm);
        ui.CutSceneUI_Holder = UI("CutSceneUI", canvas, false);
        // Skip calls the game manager directly, not the UI controller.
        Btn("SkipCutScene", ui.CutSceneUI_Holder, gm.SkipCutScene);

        ui.LevelCompletePanel = UI("LevelCompletePanel", canvas, false);
        Tween(ui.LevelCompletePanel);
        Txt("LevelCompleteText", ui.LevelCompletePanel, "Mission complete");
        var cont = Btn("ContinueComplete", ui.LevelCompletePanel, ui.ContinueLC);
        // Continue gets a second listener. It only calls RateUsPanelEvent when an SC_Manager
        // instance exists, because the Unity object test is false for a missing or destroyed
        // instance.
        cont.onClick.AddListener(() => { if (SC_Manager.SC_Instance) SC_Manager.SC_Instance.RateUsPanelEvent(); });
        Btn("NextLevel", ui.LevelCompletePanel, ui.LoadNextLevel);
        ui.LevelFailedPanel = UI("LevelFailedPanel", canvas, false);
        Tween(ui.LevelFailedPanel);
        Txt("LevelFailedText", ui.LevelFailedPanel, "Mission failed");
        Btn("ContinueFailed", ui.LevelFailedPanel, ui.ContinueLF);
        Btn("RestartFailed", ui.LevelFailedPanel, ui.Restart);

        ui.insufficientResourcesPanel = UI("InsufficientPanel", canvas, false);
        ui.insufficientResourcesPanelText = Txt("InsufficientText", ui.insufficientResourcesPanel);
        // Closing only hides the panel itself. No UIController method is involved.
        Btn("CloseInsufficient", ui.insufficientResourcesPanel, () => ui.insufficientResourcesPanel.SetActive(false));

        ui.loading = UI("Loading", canvas, false);
        ui.FadePanel = UI("FadePanel", canvas);
        // A black image covers the canvas area for fades.
        ui.FadePanel.AddComponent<Image>().color = Color.black;
        Tween(ui.FadePanel);

        // Only cash and lock picks are inventory resources shown in text. Cash is shown with a "$"
        // prefix, and lock picks have none. The kills text is not in this list.
        gm.playerInventory = new List<GameManager.PlayerInventory>
        {
            new GameManager.PlayerInventory { resourceName = GameManager.ResourceType.Cash, UIElements = new GameManager.PlayerInventory.PI_UIElements { resourceUI = ui.cash_text_UI.GetComponent<Text>(), resourceUITextPrefix = "$" } },
            new GameManager.PlayerInventory { resourceName = GameManager.ResourceType.LockPicks, UIElements = new GameManager.PlayerInventory.PI_UIElements { resourceUI = ui.lockPick_Count_UI.GetComponent<Text>() } },
        };
        // This runs after ui.controls exists, because the weapon HUD is parented under it.
        WeaponHUD(c);
    }

    /// <summary>A conversation panel: tweened, its text typed out, Next and OK.</summary>
    static GameObject Conversation(string name, GameObject canvas, GameManager gm)
    {
        // The panel, text and button names come from name. Conversation("Conversation", ...) gives
        // "ConversationPanel" and "ConversationText".
        var panel = UI(name + "Panel", canvas, false);
        Tween(panel);
        Txt(name + "Text", panel).gameObject.AddComponent<AutoType>();
        // MissionPoints finds this button by the child name "Next", so renaming it breaks the
        // mission briefings.
        Btn("Next", panel, gm.ConversationUpdate);
        Btn("OK", panel, gm.ConversationComplete);
        return panel;
    }

    /// <summary>The weapon HUD: the two inventory lists, the use buttons and the ammo rings.</summary>
    static void WeaponHUD(CityRefs c)
    {
        // One PlayerWeaponButtonManager is stored in both c.pwbm and ui.PWBM. It sits under the
        // on-screen controls.
        var p = c.pwbm = c.ui.PWBM = UI("WeaponHUD", c.ui.controls).AddComponent<PlayerWeaponButtonManager>();
        p.WS_MR_IC = UI("MeleeRangedInventory", p.gameObject).AddComponent<WS_InventoryContent>();
        p.WS_T_IC = UI("ThrowableInventory", p.gameObject).AddComponent<WS_InventoryContent>();
        p.MR_Selection = (RectTransform)UI("MeleeRangedSelection", p.gameObject, false).transform;
        p.T_Selection = (RectTransform)UI("ThrowableSelection", p.gameObject, false).transform;
        // The inventory button's template has an icon child, and its click goes to the item's own
        // OnItemButtonPressed. InventoryItemName renames each copy at Start so "tap" can reach it.
        // The template is left inactive.
        p.WS_ItemButtonPrefab = Engine.Prefab("InventoryItem", go =>
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>();
            var item = go.AddComponent<WS_InventoryItem>();
            item.Item_Icon = UI("Icon", go).AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(item.OnItemButtonPressed);
            go.AddComponent<InventoryItemName>();
            go.SetActive(false);
        });
        p.CurrentWeaponImage = UI("CurrentWeapon", p.gameObject).AddComponent<Image>();
        p.HH_Button = Btn("Punch", p.gameObject, c.gm.Player_MeleeAttackStart).gameObject;
        // The special-attack button starts hidden and not interactable. Player hands this same
        // button to the special-attack zone.
        var special = Btn("SpecialAttack", p.gameObject, c.gm.Player_SpecialAttack, false);
        special.interactable = false;
        p.HH_SpecialAttack = special.gameObject;
        p.MW_ButtonHolder = UI("MeleeButtons", p.gameObject, false);
        p.MW_UseButton = Btn("MeleeAttack", p.MW_ButtonHolder, c.gm.Player_MeleeAttackStart).gameObject;
        p.RW_ButtonHolder = UI("RangedButtons", p.gameObject, false);
        // Fire gets two listeners. The host's "tap" invokes onClick once, so one tap runs
        // W_UseRangedWeapon(true) and then W_UseRangedWeapon(false), acting as a press followed by
        // a release.
        var fire = Btn("Fire", p.RW_ButtonHolder, () => c.gm.W_UseRangedWeapon(true));
        fire.onClick.AddListener(() => c.gm.W_UseRangedWeapon(false));
        p.RW_UseButton = fire.gameObject;
        Btn("Reload", p.RW_ButtonHolder, c.gm.W_ReloadWeapon);
        p.RW_AmmoCount = Txt("AmmoCount", p.RW_ButtonHolder);
        p.TW_ButtonHolder = UI("ThrowButtons", p.gameObject, false);
        p.TW_UseButton = Btn("Throw", p.TW_ButtonHolder, c.gm.Player_ThrowWeaponAttackStart).gameObject;
        p.RW_AmmoSlotHolder = UI("RangedAmmoSlots", p.RW_ButtonHolder).AddComponent<AmmoSlotHolder>();
        p.TW_AmmoSlotHolder = UI("ThrowAmmoSlots", p.TW_ButtonHolder).AddComponent<AmmoSlotHolder>();
        // One ammo-slot template serves both ranged and throwable slots. Its image is Filled, so
        // "show" lists each slot with its fill amount.
        p.RW_AmmoSlotPrefab = p.TW_AmmoSlotPrefab = Engine.Prefab("AmmoSlot", go =>
        {
            go.AddComponent<RectTransform>();
            var slot = go.AddComponent<AmmoSlotObject>();
            slot.SlotTransform = slot.transform;
            slot.SlotImage = go.AddComponent<Image>();
            slot.SlotImage.type = Image.Type.Filled;
            slot.CG = go.AddComponent<CanvasGroup>();
            slot.FadeSpeed = 2;
        });
    }

    /// <summary>The player: controller, input, animator, audio, joystick, zones and fists.</summary>
    static void Player(CityRefs c)
    {
        // The player is stored in c.player and gm.playerObject and placed at the origin. The
        // "Player" tag is what the host's "goto" and the free-roam point's activator tags look
        // for.
        var player = c.player = c.gm.playerObject = Obj("Player", Vector3.zero);
        player.tag = "Player";
        var col = player.AddComponent<CapsuleCollider>();
        // Raising the capsule's centre by 1 puts its base near the player's feet rather than
        // centring it on them.
        col.center = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>().isKinematic = true;
        var anim = player.AddComponent<Animator>();
        Obj("Chest", player).transform.localPosition = new Vector3(0, 1.4f, 0);
        // The controller starts with only the two locomotion states. Combat adds the attack states
        // to this same controller through c.playerAnimator.
        var ac = c.playerAnimator = anim.runtimeAnimatorController = new RuntimeAnimatorController();
        ac.AddState("Free Movement");
        ac.AddState("Free Crouch");
        player.AddComponent<AudioSource>();
        var tdc = c.tdc = player.AddComponent<vTopDownController>();
        // The joystick is a UI object under the controls, and the top-down controller reads it.
        tdc.joystick = UI("Joystick", c.ui.controls).AddComponent<TouchController>();
        player.AddComponent<vThirdPersonInput>();
        var ps = c.ps = c.gm.player = player.AddComponent<PlayerScript>();
        ps.CanShoot = true;
        // The death event's argument is ignored; the listener just calls OnDeath.
        tdc.onDead.AddListener(_ => ps.OnDeath());
        var zone = Obj("SpecialAttackZone", player);
        zone.transform.localPosition = new Vector3(0, 1, 1);
        // Layer 2 is Unity's built-in Ignore Raycast layer, so this trigger box does not block
        // raycasts.
        zone.layer = 2;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var saz = ps.saz = zone.AddComponent<SpecialAttackZoneScript>();
        saz.targetTags = new List<string> { "Enemy" };
        saz.Player_parent = player;
        // This reads the button WeaponHUD made, which works because CityUI already ran WeaponHUD.
        saz.Special_button = c.pwbm.HH_SpecialAttack.GetComponent<Button>();
        saz.Action_button = Btn("Action", c.ui.controls, ps.DynamicActionButton, false);
        ps.SpecialAttack_Button = c.pwbm.HH_SpecialAttack;
        ps.Attack_Button = c.pwbm.HH_Button;

        // The fists are added first, so they are PlayerWeapons[0]. Combat relies on that index.
        var fists = Obj("Fists", player).AddComponent<PlayerWeaponObject>();
        fists.W_Type = PlayerWeaponObject.WeaponType.HandToHand;
        fists.W_IsAvailable = true;
        fists.W_DamageAmount = 10;
        fists.W_Icon = Sprite("FistsIcon");
        fists.W_ButtonSprite = Sprite("FistsButton");
        fists.PlayerPref_ID = "Null";
        fists.W_AudioSource = fists.gameObject.AddComponent<AudioSource>();
        fists.ProjectileDirection = Obj("FistsDirection", fists.gameObject).transform;
        fists.ProjectileDirection.gameObject.AddComponent<LineRenderer>();
        fists.TargetTags = new List<string> { "Enemy" };
        ps.PlayerWeapons.Add(fists);
    }

    /// <summary>The player, car and minimap cameras.</summary>
    static void Cameras(CityRefs c)
    {
        // The player camera starts at (0, 6, -6) with its Camera component disabled.
        var cam = c.gm.player_Cam = Obj("PlayerCamera", new Vector3(0, 6, -6));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().enabled = false;
        cam.AddComponent<AudioListener>();
        // it looks down 56 degrees from 20 behind, so the minimap under it (tilted 34 more) looks
        // straight down from above the ground
        var follow = cam.AddComponent<v3rdPersonCamera>();
        follow.target = c.player.transform;
        follow.pitch = 56;
        // The first preset state becomes the current one. Its distance and maximum distance are
        // both set to 20.
        var view = follow.currentState = follow.states[0];
        view.distance = view.maxDistance = 20;
        var car = c.gm.car_Cam = Obj("CarCamera", new Vector3(0, 6, -8));
        car.AddComponent<Camera>().enabled = false;
        // The car camera's audio listener starts disabled, which leaves the player camera's
        // listener as the only enabled one here.
        car.AddComponent<AudioListener>().enabled = false;
        car.AddComponent<EVP.VehicleCameraController>();
        // where the game's exit from a car or the raft puts it
        var mini = c.gm.minimapCam = Obj("MinimapCamera", cam);
        // The minimap camera is a child of the player camera. Its 34-degree local tilt adds to the
        // player camera's 56-degree pitch to make 90 degrees.
        mini.transform.localPosition = new Vector3(0, 0, 15);
        mini.transform.localEulerAngles = new Vector3(34, 0, 0);
        mini.AddComponent<Camera>().orthographic = true;
        mini.AddComponent<miniCameraScript>().MiniMapTarget = c.player.transform;
        var gui = mini.AddComponent<GUIManager>();
        // The minimap renders into a 256 × 256 texture with a 16-bit depth buffer.
        gui.MiniMapTexture = new RenderTexture(256, 256, 16);
        gui.MiniMapMaterial = new Material { name = "MiniMap" };
    }

    /// <summary>The 8 mission points (GameManager.totalLevels) and the free-roam story point,
    /// all talking through the conversation panel.</summary>
    static void MissionPoints(CityRefs c)
    {
        var gm = c.gm;
        var briefing = c.ui.Tutorial_Intro_Panel;
        // This is the "Next" button that Conversation added. It is shared by every mission's
        // briefing.
        var next = briefing.transform.Find("Next").GetComponent<Button>();
        gm.Levels = new LevelManager[8];
        for (int i = 0; i < 8; i++)
        {
            // Points are laid out in a 4 × 2 grid. x is 20·(i%4)+20 and z is 30·(i/4)+30, so i=0
            // sits at (20, 0, 30) and i=5 at (40, 0, 60).
            var point = Obj("MissionPoint" + (i + 1), new Vector3(20 * (i % 4) + 20, 0, 30 * (i / 4) + 30), null, false);
            var box = point.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // The 3 × 3 × 3 trigger box is the area the player walks into.
            box.size = new Vector3(3, 3, 3);
            Obj("Marker", point);
            var lm = gm.Levels[i] = point.AddComponent<LevelManager>();
            // Level numbers run from 1 to 8, while the array index runs from 0 to 7.
            lm.LevelNo = i + 1;
            lm.LevelTitle = "Mission " + (i + 1);
            lm.LevelDescription = new[] { "Mission " + (i + 1) + ": the boss wants a word.", "Meet the crew downtown.", "Press OK to start." };
            lm.LevelDescription_Panel = briefing;
            lm.NextButt = next;
            lm.LevelDesignSet = Obj("Level" + (i + 1) + "Set", null, false);
            // The reward is 100 cash times the level number, so mission 8 pays 800.
            lm.levelCompleteRewards = new[] { new GameManager.PlayerInventory { resourceName = GameManager.ResourceType.Cash, resourceValue = 100 * (i + 1) } };
            // The player stays where they are after a win and goes to the hospital spawn after a
            // failure.
            lm.levelCompletePlayerSpawnState = GameManager.SpawnState.LastPosition;
            lm.levelFailPlayerSpawnState = GameManager.SpawnState.Hospital;
            lm.allKilledComplete = true;
        }

        // The free-roam point shows its two lines on the same briefing panel when an object tagged
        // "Player" enters it.
        var free = gm.NoActiveMissionPoint = Obj("FreeRoamPoint", new Vector3(-10, 0, 10)).AddComponent<TriggerActionScript_Old>();
        free.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        free.PointUI = briefing;
        free.PointText = new[] { "Welcome to the city.", "Find the mission points on the radar." };
        free.activatorTags = new List<string> { "Player" };
    }
}
