// The host's scene 1, missions part: the mission points' data and cutscenes, a story point,
// trigger zones, the shops, pickups, the rewarded video and the HUD's strafe button.
using System.Linq;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Missions first locks every level, then configures missions by index 0 to 3, so gm.Levels
    /// needs at least four entries or the indexing throws.
    /// </summary>
    static partial void Missions(CityRefs c)
    {
        var gm = c.gm;
        var ui = c.ui;
        foreach (var l in gm.Levels) l.levelStatus = LevelManager.LevelStatus.Locked;
        // The strafe button goes under the HUD controls and calls gm.ToggleStrafing.
        Btn("Strafe", ui.controls, gm.ToggleStrafing);

        // mission 1: beat up two thugs; finishing it once ends the forced first mission
        var l1 = gm.Levels[0];
        // Mission 1 has two enemies, and completing it calls gm.FirstLevelCompleted.
        l1.levelEnemies = 2;
        l1.levelCompleteEvent.AddListener(gm.FirstLevelCompleted);

        // mission 2: needs a lock pick (used up) and $100, two crates to deliver, a barrel to break, three guards
        var l2 = gm.Levels[1];
        // Only the lock pick is marked consumable. The $100 cash requirement leaves consumable at
        // its default.
        l2.resourceRequirements = new[]
        {
            new GameManager.ResourceRequirements { resourceName = GameManager.ResourceType.LockPicks, requiredValue = 1, consumable = true },
            new GameManager.ResourceRequirements { resourceName = GameManager.ResourceType.Cash, requiredValue = 100 },
        };
        // A custom spawn state uses customSpawnPoint, an object at (40,0,40) placed under the
        // level's design set.
        l2.levelStartPlayerSpawnState = GameManager.SpawnState.Custom;
        l2.customSpawnPoint = Obj("Level2Start", new Vector3(40, 0, 40), l2.LevelDesignSet).transform;
        l2.UpdateSummaryPoint = true;
        l2.SummaryPoint = "Deliver the crates to the docks";
        l2.levelEnemies = 3;
        // Completion is decided by objectives. The crates panel starts hidden and is only turned
        // on by OnLevelStart.
        l2.useObjectivesForLevelComplete = true;
        var crates = UI("CratesObjective", ui.PointOfObjPanel, false);
        l2.OnLevelStart.AddListener(() => crates.SetActive(true));
        // The starting text "Crates: 0 / 2" matches the prefix and suffix with the count between
        // them. Its onFulfilledEvent is created here, since the listener below needs an instance.
        var crate = new LevelManager.LevelObjectives
        {
            objectiveName = "Crates", requiredValue = 2, levelCompleteIfFulfilled = true, onFulfilledEvent = new CustomEvent(),
            UIElements = new LevelManager.LevelObjectives.PI_UIElements { resourceUI = crates, resourceUIText = Txt("CratesText", crates, "Crates: 0 / 2"), resourceUITextPrefix = "Crates: ", resourceUITextSuffix = " / 2" },
        };
        crate.onFulfilledEvent.AddListener(() => gm.SummaryPointUpdate("All crates delivered"));
        l2.levelObjectives.Add(crate);
        // The barrels objective needs 1 and does not set levelCompleteIfFulfilled. Its UI elements
        // are left empty.
        l2.levelObjectives.Add(new LevelManager.LevelObjectives { objectiveName = "Barrels", requiredValue = 1, onFulfilledEvent = new CustomEvent(), UIElements = new LevelManager.LevelObjectives.PI_UIElements() });
        // The rewards are $200 and one lock pick, the same number of lock picks the consumable
        // requirement takes.
        l2.levelCompleteRewards = new[]
        {
            new GameManager.PlayerInventory { resourceName = GameManager.ResourceType.Cash, resourceValue = 200 },
            new GameManager.PlayerInventory { resourceName = GameManager.ResourceType.LockPicks, resourceValue = 1 },
        };
        // The informant is placed under mission 2's design set.
        StoryPoint(c, l2.LevelDesignSet);

        // Every level gets the same two caption texts, both starting inactive. Only the camera
        // caption gets a tween.
        var cutUI = ui.CutSceneUI_Holder;
        var camText = Txt("CutSceneCamText", cutUI, "", false);
        Tween(camText.gameObject);
        var blackText = Txt("CutSceneBlackText", cutUI, "", false);
        var cutScenes = Obj("CutScenes_Samaan");
        foreach (var l in gm.Levels) { l.cutscenes_Texts_Cam = camText; l.cutscenes_Texts_Black = blackText; }

        // mission 3 opens with two captioned cutscenes
        var l3 = gm.Levels[2];
        l3.hasIntroCutscene = true;
        // Shot makes an inactive object at (0,30,0) under the cutscene holder, holding the
        // captions and duration plus an AudioSource whose clip has the shot's own name.
        GameObject Shot(string name, string cam, string black, float duration)
        {
            var shot = Obj(name, new Vector3(0, 30, 0), cutScenes, false);
            var d = shot.AddComponent<Cutscene_Data>();
            d.textCam = cam;
            d.textBlack = black;
            d.duration = duration;
            shot.AddComponent<AudioSource>().clip = Clip(name);
            return shot;
        }
        // Mission 3's two shots last 3 and 2, in that order.
        l3.Intro_CutScenes = new[] { Shot("CutScene3a", "Downtown, 2 AM", "Meanwhile, at the docks...", 3), Shot("CutScene3b", "The docks", "Later that night", 2) };

        // mission 4 opens with one animated cutscene
        var l4 = gm.Levels[3];
        // Mission 4 marks its intro as animated and sets AnimationSpeed1 to 1.5. Its single film
        // holds one 70-long "HeistIntro" state.
        l4.hasIntroCutscene = l4.hasAnimationComponent = true;
        l4.AnimationSpeed1 = 1.5f;
        var film = Obj("CutScene4", cutScenes, false);
        film.AddComponent<Animation>().states.Add(new AnimationState { name = "HeistIntro", length = 70 });
        l4.Intro_CutScenes = new[] { film };
        // When mission 4's cutscene ends, the summary switches to following the van.
        l4.CutSceneEnd_Events.AddListener(() => gm.SummaryPointUpdate("Follow the van"));

        Zones(c);
        Shops(c);
        Pickups(c);

        var ads = Obj("RewardedAdManager").AddComponent<RewardedAdManager>();
        // The watch-video button calls ShowRewardedAd with 1.
        Btn("WatchVideo", ui.InGameUI, () => ads.ShowRewardedAd(1));
    }

    /// <summary>The informant of mission 2 (a story point with its own panel) and the next point.</summary>
    static void StoryPoint(CityRefs c, GameObject set)
    {
        // The informant gets its own conversation panel on the main canvas.
        var panel = Conversation("Story", c.canvas, c.gm);
        var point = Obj("Informant", new Vector3(45, 0, 55), set);
        point.AddComponent<BoxCollider>().isTrigger = true;
        point.AddComponent<AudioSource>();
        var s = point.AddComponent<TriggerActionScript_Old>();
        s.PointUI = panel;
        s.PointText = new[] { "The crates are in the warehouse.", "Watch out for the guards.", "Now go." };
        s.activatorTags = new List<string> { "Player" };
        // Talking to the informant costs a consumable $100. It also asks for 1 on the objective
        // named "Crates", given here by name with the Objectives requirement type.
        s.POIRequirements = new[]
        {
            new GameManager.ResourceRequirements { resourceName = GameManager.ResourceType.Cash, requiredValue = 100, consumable = true },
            new GameManager.ResourceRequirements { resourceName = "Crates", requirementType = GameManager.ResourceRequirements.RequirementType.Objectives, requiredValue = 1 },
        };
        // The next point, the warehouse, starts inactive under the same design set.
        s.nextPOI = Obj("Warehouse", new Vector3(60, 0, 55), set, false);
        s.UpdateSummaryPoint = true;
        s.SummaryPoint = "Go to the warehouse";
    }

    /// <summary>A garage zone (TriggerActionScript), an alarm zone (TriggerActionEvents), a crusher
    /// that destroys the van (DestroyObjectCollision) and a turn point for the cousin (Rotate_Axis).</summary>
    static void Zones(CityRefs c)
    {
        var gm = c.gm;
        var zone = Obj("GarageZone", new Vector3(-20, 0, -10));
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var z = zone.AddComponent<TriggerActionScript>();
        z.gameManager = gm;
        z.activatorTags = new List<string> { "Player" };
        // The open-door object is an inactive child of GarageDoor, and the lamp starts inactive.
        var door = Obj("GarageDoorOpen", Obj("GarageDoor", new Vector3(-20, 0, -14)), false);
        var lamp = Obj("GarageLamp", new Vector3(-20, 3, -12), null, false);
        var barrier = Obj("GarageBarrier", new Vector3(-16, 0, -10));
        // the sign tweens in and holds the player until it is closed
        var sign = z.PointUI = UI("GarageSign", c.ui.InGameUI, false);
        var signTween = Tween(sign);
        Txt("PointText", sign, "Garage: repairs and respray.");
        // "Next" calls z.UpdatePointText. "CloseSign" first runs the sign tween's
        // OpenCloseObjectAnimation, then the listener added below calls gm.PauseGame(1).
        Btn("Next", sign, z.UpdatePointText);
        var close = Btn("CloseSign", sign, signTween.OpenCloseObjectAnimation);
        close.onClick.AddListener(() => gm.PauseGame(1));
        z.PointText = new[] { "Garage: repairs and respray.", "Open all night.", "Cash only." };
        // Objects and actions pair by index, so each pair of arrays must have the same length. On
        // entering, the door and lamp turn on, the barrier turns off and the sign shows. On
        // leaving, the lamp turns off, the barrier returns and the sign hides. The open door is
        // not in the exit list.
        z.triggerEnterActionObjects = new[] { door, lamp, barrier, sign };
        z.trtriggerEnterActionList = new[] { TriggerActionScript.Action.Enable, TriggerActionScript.Action.Enable, TriggerActionScript.Action.Disable, TriggerActionScript.Action.Enable };
        z.triggerExitActionObjects = new[] { lamp, barrier, sign };
        z.trtriggerExitActionList = new[] { TriggerActionScript.Action.Disable, TriggerActionScript.Action.Enable, TriggerActionScript.Action.Disable };

        var alarm = Obj("AlarmZone", new Vector3(-20, 0, -30));
        alarm.AddComponent<BoxCollider>().isTrigger = true;
        var e = alarm.AddComponent<TriggerActionEvents>();
        e.activatorTags = new List<string> { "Player" };
        var siren = Obj("AlarmLight", alarm, false);
        // Entering turns on the alarm light and sets a warning summary. Leaving turns the light
        // off and passes null to SummaryPointUpdate.
        e.TriggerEnter_Events.AddListener(() => siren.SetActive(true));
        e.TriggerEnter_Events.AddListener(() => gm.SummaryPointUpdate("Restricted area: turn back"));
        e.TriggerExit_Events.AddListener(() => siren.SetActive(false));
        e.TriggerExit_Events.AddListener(() => gm.SummaryPointUpdate(null));

        // the van drives into the crusher and the cousin walks to his turn point
        var crusher = Obj("Crusher", new Vector3(150, 0, 0));
        crusher.AddComponent<BoxCollider>().isTrigger = true;
        crusher.AddComponent<DestroyObjectCollision>();
        // Mover gives an object a box collider and a Rigidbody with a starting velocity.
        GameObject Mover(string name, Vector3 at, Vector3 velocity)
        {
            var go = Obj(name, at);
            go.AddComponent<BoxCollider>();
            go.AddComponent<Rigidbody>().velocity = velocity;
            return go;
        }
        // The van starts 20 units short of the crusher and moves along +z at 5.
        Mover("Van", new Vector3(150, 0, -20), new Vector3(0, 0, 5));
        var turn = Obj("TurnPoint", new Vector3(150, 0, 50));
        turn.AddComponent<BoxCollider>().isTrigger = true;
        var r = turn.AddComponent<Rotate_Axis>();
        r.y = 90;
        r.changeRotation = true;
        // The cousin starts 10 units short of the turn point and moves along +z at 2. The turn
        // point's Rotate_Axis has y 90 with changeRotation on.
        Mover("Cousin", new Vector3(150, 0, 40), new Vector3(0, 0, 2));
    }

    /// <summary>One shop item of each vHealthItem type, sharing the buy button and its text, and the
    /// legacy weapons the weapon shops sell.</summary>
    static void Shops(CityRefs c)
    {
        var gm = c.gm;
        // One inactive buy button and one buy text are shared by every shop item, and the button
        // calls gm.UseItem.
        var buy = Btn("BuyButton", c.ui.controls, gm.UseItem, false).gameObject;
        var buyText = Txt("BuyText", c.ui.InGameUI);
        var receipt = Txt("ReceiptText", c.ui.InGameUI);
        // The local function captures x and adds 10 per call. The five items land at x 0, 10, 20,
        // 30 and 40 on z=-30, in call order.
        var x = 0;
        vHealthItem Item(string name, vHealthItem.ItemType type, float cost, float value = 0)
        {
            var go = Obj(name, new Vector3(x, 0, -30));
            x += 10;
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            var i = go.AddComponent<vHealthItem>();
            i.Item_Type = type;
            i.item_cost = cost;
            i.value = value;
            i.hud = c.hud;
            i.buyButton = buy;
            i.buyText = buyText;
            return i;
        }
        var drink = Item("HealthDrink", vHealthItem.ItemType.Drink_Item, 50, 30);
        // The drink has noOfBought set to 2. Its ThisBought listener writes the receipt, and its
        // NoOfBought listener updates the summary.
        drink.noOfBought = 2;
        drink.ThisBought.AddListener(() => receipt.text = "Thanks for buying!");
        drink.NoOfBought.AddListener(() => gm.SummaryPointUpdate("Two drinks: you feel great"));
        // The lock-pick item costs 100 and has value 2.
        Item("LockPickShop", vHealthItem.ItemType.LockPick, 100, 2);
        // the older weapons not owned yet (the combat part's Axe, Dynamite and Shotgun)
        Item("Shop_melee_Axe", vHealthItem.ItemType.MeleeWeapon, 150).buyid = 1;
        // All three weapon items use buyid 1 and the default value 0.
        Item("Shop_throwable_Dynamite", vHealthItem.ItemType.ThrowWeapon, 80).buyid = 1;
        Item("Shop_ranged_Shotgun", vHealthItem.ItemType.RangedWeapon, 300).buyid = 1;
    }

    /// <summary>A cash bag, an ammo box for the pistol and a tree that falls for wood.</summary>
    static void Pickups(CityRefs c)
    {
        // Single throws unless exactly one of the player's weapons is named "Pistol".
        var pistol = c.ps.PlayerWeapons.Single(w => w.name == "Pistol");

        GameObject Pickup(string name, Vector3 at)
        {
            var go = Obj(name, at);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<AudioSource>();
            return go;
        }
        Pickup("CashBag", new Vector3(-30, 0, -40)).AddComponent<MoneyScript>().amount = 250;
        // The ammo box adds 30 rounds for the weapon whose ID matches the pistol's W_ID.
        Pickup("AmmoBox", new Vector3(-40, 0, -40)).AddComponent<PickUpItem>().W_APU = new[] { new W_AmmoPickUp { WA_ID = pistol.W_ID, PickUpAmmoQuantity = 30 } };

        var tree = Obj("WoodTree", new Vector3(-50, 0, -40));
        tree.tag = "Tree";
        tree.AddComponent<BoxCollider>();
        tree.AddComponent<AudioSource>();
        var t = tree.AddComponent<ResourceCollectionItem>();
        // The tree's ResourceHealth of 30 is three times its DamageAmount of 10. It plays the chop
        // clip on hits and the falling clip on the final hit.
        t.ResourceHealth = 30;
        t.DamageAmount = 10;
        t.HitAudio = Clip("Chop");
        t.FinalHitAudio = Clip("TreeFalls");
        var wood = Obj("WoodPile", new Vector3(-50, 0, -44), null, false);
        // The wood pile starts inactive and appears when the tree's completion events fire.
        t.OnCompletionEvents.AddListener(() => wood.SetActive(true));
    }
}
