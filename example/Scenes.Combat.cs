// The host's scene 1, combat: the player's weapons and the legacy weapons, the
// player animator's attack states, the mission enemies, a prop, a tree, a crate with its zone,
// water and a blocked area. The player faces +z at spawn; each target has a marker south of it.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using WT = PlayerWeaponObject.WeaponType;

public static partial class Scenes
{
    /// <summary>
    /// PlayerWeapons must run before LegacyWeapons, because the legacy guns take PlayerWeapons[5]'s
    /// thrown prefab. PlayerAttackStates uses the animator controller that Player created.
    /// </summary>
    static partial void Combat(CityRefs c)
    {
        Txt("Text", c.ui.blockedAreaText); // the blocked-area notice's text
        PlayerWeapons(c);
        LegacyWeapons(c);
        PlayerAttackStates(c.playerAnimator);
        Enemies(c);
        CombatProps(c);
    }

    /// <summary>
    /// The box is placed at a local offset under parent. It goes on layer 2, Ignore Raycast, and
    /// its centre is lifted by up. CrateZone passes up 1.5 with size 3, so its box spans 0 to 3
    /// above the zone's origin.
    /// </summary>
    static GameObject Trigger(string name, GameObject parent, Vector3 at, Vector3 size, float up = 0)
    {
        var go = Obj(name, parent);
        go.transform.localPosition = at;
        go.layer = 2;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = new Vector3(0, up, 0);
        return go;
    }
    /// <summary>
    /// The box centre is put at half the height so the box sits on the ground. For Barrel, with
    /// height 2, the centre is at 1 and the box spans 0 to 2.
    /// </summary>
    static GameObject Solid(string name, Vector3 at, Vector3 size, string tag = "Untagged")
    {
        var go = Obj(name, at);
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        return go;
    }
    static GameObject Fx(string name) => Engine.Prefab(name, go => go.AddComponent<ParticleSystem>());
    /// <summary>
    /// Every missile is a trigger sphere with a Rigidbody. The caller's more callback then finishes
    /// the object, its body and its sphere.
    /// </summary>
    static GameObject Missile(string name, float radius, System.Action<GameObject, Rigidbody, SphereCollider> more) => Engine.Prefab(name, go =>
    {
        var s = go.AddComponent<SphereCollider>();
        s.isTrigger = true;
        s.radius = radius;
        more(go, go.AddComponent<Rigidbody>(), s);
    });
    /// <summary>
    /// The state is added with its length and next state. A parameter becomes a (parameter, state)
    /// transition, a clip event is placed at 0.1 on the state, and a behaviour is attached if
    /// given.
    /// </summary>
    static AnimatorState State(RuntimeAnimatorController ac, string name, float length, string next = null, string parameter = null, string clipEvent = null, StateMachineBehaviour behaviour = null)
    {
        var s = ac.AddState(name, length, false, next);
        if (parameter != null) ac.transitions.Add((parameter, name));
        if (clipEvent != null) s.events.Add((0.1f, clipEvent, null));
        if (behaviour != null) s.behaviours.Add(behaviour);
        return s;
    }
    /// <summary>
    /// The hit only damages objects tagged "Player". The same object can be hit again after 1.5,
    /// and the hit is tied to the named attack animation.
    /// </summary>
    static HitCheck EnemyHit(GameObject on, EnemyAI_Alternate eai, int damage, float range, string anim)
    {
        var hit = on.AddComponent<HitCheck>();
        hit.eai = eai;
        hit.HitObjectTags.Add("Player");
        hit.damage = damage;
        hit.Weapon_Attack_Range = range;
        hit.Weapon_ReHit_Time = 1.5f;
        hit.MeleeWeapon_Animation = new[] { anim };
        return hit;
    }

    /// <summary>The inventory weapons after the fists: a bat, a ray pistol, a projectile blaster,
    /// grenades and blades (the blaster and blades bought: shown once saved as "WeaponID" + index).</summary>
    static void PlayerWeapons(CityRefs c)
    {
        // These are the fists that Player added as entry 0.
        var fists = c.ps.PlayerWeapons[0];
        fists.HasSpecialAttack = true;
        // The fists' box is centred 0.8 ahead and is 0.6 long, so it reaches from 0.5 to 1.1 in
        // front of the player.
        Reach(fists.gameObject, 0.8f, 0.6f);
        PlayerWeaponObject Weapon(string name, WT type, int damage, bool available, params string[] tags)
        {
            var w = Obj(name, c.player, false).AddComponent<PlayerWeaponObject>();
            // The ID is the list count taken before the Add, so each ID equals the weapon's index:
            // Bat 1, Pistol 2, Blaster 3, Grenade 4, Blades 5. The animation ID copies it.
            w.W_ID = c.ps.PlayerWeapons.Count;
            w.W_Type = type;
            w.W_DamageAmount = damage;
            w.W_ShowBlood = true;
            w.W_IsAvailable = available;
            w.W_Icon = Sprite(name + "Icon");
            w.W_ButtonSprite = Sprite(name + "Button");
            w.W_Animation_ID = w.W_ID;
            w.W_DrawDuration = w.W_HostlerDuration = 0.5f;
            w.W_AudioSource = w.gameObject.AddComponent<AudioSource>();
            w.W_SFx = Clip(name + "Shot");
            w.W_PFx = Obj("Muzzle", w.gameObject).AddComponent<ParticleSystem>();
            // Spawn, aim and throw all share one transform, 1.4 up and 0.8 ahead of the player.
            w.ProjectileSpawnPoint = w.ProjectileDirection = Obj(name + "Aim", w.gameObject).transform;
            w.ProjectileDirection.localPosition = new Vector3(0, 1.4f, 0.8f);
            w.ProjectileDirection.gameObject.AddComponent<LineRenderer>().enabled = false;
            w.ThrowableDirection = w.ProjectileDirection;
            w.TargetTags = tags.ToList();
            // Weapons default to "Null". Only the pistol below overrides this.
            w.PlayerPref_ID = "Null";
            c.ps.PlayerWeapons.Add(w);
            return w;
        }
        // The bat's target tags include "Tree", which matches the tree that CombatProps tags the
        // same way.
        var bat = Weapon("Bat", WT.MeleeWeapon, 25, true, "Enemy", "Car", "Tree");
        bat.W_MeleeAttackID = 1;
        // The bat's box is centred 1.2 ahead and is 1 long, so it reaches from 0.7 to 1.7 in front
        // of the player.
        Reach(bat.gameObject, 1.2f, 1);

        // The pistol's target tags include "Prop", which matches the barrel in CombatProps.
        var pistol = Weapon("Pistol", WT.RangedWeapon, 34, true, "Enemy", "Pedestrian", "Prop");
        pistol.rangedWeaponType = PlayerWeaponObject.RangeWeaponType.raycast;
        pistol.isPanicAllowed = pistol.laserPoint = true;
        pistol.gameObject.AddComponent<LineRenderer>();
        pistol.laserMesh = Obj("Laser", pistol.gameObject, false);
        pistol.RW_AmmoSlotsLimit = 6;
        pistol.PlayerPref_ID = "Pistol";
        pistol.isPlayerPrefActive = true;
        pistol.range = 50;
        pistol.concreteImpact_PFX = Fx("ConcreteImpact");
        pistol.metal_PFX = Fx("MetalImpact");

        var blaster = Weapon("Blaster", WT.RangedWeapon, 50, false, "Enemy");
        blaster.rangedWeaponType = PlayerWeaponObject.RangeWeaponType.Projectile;
        blaster.isStrafe = blaster.SP_DimDL = true;
        blaster.W_Locomotion_Strafe_MoveID = 1;
        // The blaster starts with its 4 slots full and a total of 8.
        blaster.RW_AmmoSlotsLimit = blaster.RW_CurrentAmmo = 4;
        blaster.RW_TotalAmmo = 8;
        blaster.ProjectilePrefab = Missile("Bolt", 0.2f, (go, rb, s) => go.AddComponent<ProjectilePrefab>().DestroyTime = 2);

        var grenade = Weapon("Grenade", WT.ThrowableWeapon, 0, true);
        grenade.W_ThrowAttackID = 1;
        // Grenades start with all 3 slots full.
        grenade.TW_AmmoSlotsLimit = grenade.TW_CurrentAmmo = 3;
        grenade.ThrowablePrefab = Missile("GrenadeBomb", 3, (go, rb, s) =>
        {
            // no gravity here: the bomb rolls along the ground and slows down
            rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
            rb.drag = 0.65f;
            // The 3-unit sphere starts disabled. Damage comes from GenericExplosion, whose target
            // tags include the player.
            s.enabled = false;
            var g = go.AddComponent<GenericExplosion>();
            g.damage = 100;
            g.detonateDelay = 2;
            g.ExplosionParticle = Fx("Explosion");
            g.HitObjectTags.AddRange(new[] { "Enemy", "Car", "Player" });
        });

        var blades = Weapon("Blades", WT.ThrowableWeapon, 0, false);
        blades.W_ThrowAttackID = 2;
        blades.TW_AmmoSlotsLimit = blades.TW_CurrentAmmo = 5;
        // Blades carry 40 damage on the thrown object rather than on the weapon, which is set to
        // 0.
        blades.ThrowablePrefab = Missile("ThrownBlade", 0.1f, (go, rb, s) => go.AddComponent<NinjaBlades>().damageAmnt = 40);
    }

    /// <summary>A melee weapon's hit trigger in front of the player.</summary>
    static void Reach(GameObject weapon, float ahead, float length)
    {
        // The weapon object itself becomes an Ignore Raycast trigger in front of the player.
        weapon.layer = 2;
        var box = weapon.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 1, ahead);
        box.size = new Vector3(0.6f, 1, length);
    }

    /// <summary>The older weapon system: melee meshes, guns and throwables cycled by the switch
    /// buttons, the gun toggle, the fire, throw and crouch buttons.</summary>
    static void LegacyWeapons(CityRefs c)
    {
        var ps = c.ps;
        var gm = c.gm;
        PlayerAttackCheck Melee(string name, bool available)
        {
            var m = Obj(name, c.player, false).AddComponent<PlayerAttackCheck>();
            m.isAvailable = available;
            m.weaponSprite = Sprite(name);
            return m;
        }
        PlayerWeaponScript Gun(string name, bool available, int rounds, int damage)
        {
            var g = Obj(name, c.player, false).AddComponent<PlayerWeaponScript>();
            g.gameObject.AddComponent<AudioSource>();
            g.isAvailable = available;
            // Each gun starts full: maxRounds and roundLeft are the same number, for example 6 for
            // the revolver.
            g.maxRounds = g.roundLeft = rounds;
            g.damage = damage;
            g.WeaponShootAnim_ID = 1;
            g.enemyTags.AddRange(new[] { "Enemy", "Pedestrian" });
            g.fireSound = Clip(name + "Shot");
            g.muzzleFlash = Obj("Flash", g.gameObject, false);
            g.fireRaycastOrigin = Obj(name + "Muzzle", g.gameObject).transform;
            g.fireRaycastOrigin.localPosition = new Vector3(0, 1.4f, 0.8f);
            g.weaponSprite = Sprite(name);
            // Every legacy gun shares the ThrownBlade prefab from PlayerWeapons[5], the blades.
            g.projectileWeapon_prefab = ps.PlayerWeapons[5].ThrowablePrefab;
            return g;
        }
        // Each list mixes available and unavailable entries. Axe, Shotgun and Dynamite start
        // unavailable.
        ps.MeleeWeaponMeshes = new[] { Melee("Knife", true), Melee("Axe", false), Melee("Machete", true) };
        ps.RangedWeaponMeshes = new[] { Gun("Revolver", true, 6, 25), Gun("Shotgun", false, 2, 50), Gun("Rifle", true, 30, 20) };
        ps.ThrowWeaponPrefabs = new[] { Gun("Shuriken", true, 5, 0), Gun("Dynamite", false, 2, 0) };

        var ctl = c.ui.controls;
        ps.switchMelee = Btn("SwitchMelee", ctl, gm.Player_SwitchMeleeWeapon).gameObject;
        Btn("SwitchRanged", ctl, gm.Player_SwitchRangedWeapon);
        Btn("SwitchThrowable", ctl, gm.Player_SwitchThrowableWeapon);
        Btn("EquipGun", ctl, ps.Equip_Unequip_Gun);
        // Fire gets two listeners, so one tap calls Player_Firing(true) and then
        // Player_Firing(false). The button starts hidden and not interactable.
        var fire = Btn("FireGun", ctl, () => gm.Player_Firing(true), false);
        fire.onClick.AddListener(() => gm.Player_Firing(false));
        fire.interactable = false;
        ps.FireGun_Butt = fire.gameObject;
        ps.MeleeAttack_Butt = Btn("MeleeStrike", ctl, gm.Player_MeleeAttackStart, false).gameObject;
        var thrw = Btn("ThrowStrike", ctl, ps.WeaponThrow);
        thrw.interactable = false;
        ps.ThrowAttack_Butt = thrw.gameObject;
        // Crouch presses and releases the cross-platform "Crouch" button within a single click.
        ps.CrouchButton = Btn("Crouch", ctl, () => { CrossPlatformInputManager.SetButtonDown("Crouch"); CrossPlatformInputManager.SetButtonUp("Crouch"); }).gameObject;
    }

    /// <summary>The player's attack, throw, takedown, gun and weapon-switch states.</summary>
    static void PlayerAttackStates(RuntimeAnimatorController ac)
    {
        const string free = "Free Movement";
        // The melee damage window runs from 0.2 to 0.6, and movement is allowed again from 0.8.
        var melee = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        melee.startDamage = 0.2f;
        melee.endDamage = 0.6f;
        melee.allowMovementAt = 0.8f;
        State(ac, "AttackB", 1, free, behaviour: melee);
        // Throwing fires between 0.4 and 0.6, and movement is allowed again from 0.8.
        var thr = ScriptableObject.CreateInstance<RangeThrowAttack_StateScript>();
        thr.startFire = 0.4f;
        thr.endFire = 0.6f;
        thr.allowMovementAt = 0.8f;
        State(ac, "ThrowBlades", 1, free, behaviour: thr);
        // The takedown states have no next state and no trigger parameter.
        State(ac, "KnockOutAnim1", 5);
        State(ac, "CounterKnockOutAnim1", 3);
        State(ac, "CounterKnockOut2Anim1", 2);
        State(ac, "Shoot", 0.3f, free, "UseWeapon", "W_ShootProjectile");
        State(ac, "Firing", 0.3f, free, "WeaponShootID", "WeaponFire");
        State(ac, "Reload", 1, free, "ReloadWeapon");
        State(ac, "EquipWeapon", 0.4f, free, "EquipWeapon");
        State(ac, "DeEquipWeapon", 0.4f, free, "DeEquipWeapon");
    }

    /// <summary>Mission enemies (tag "Enemy"): a brawler, a guard with a bat, a gunman, a patrol,
    /// a lookout who runs for the alarm, and a security camera.</summary>
    static void Enemies(CityRefs c)
    {
        // All enemies share this one controller. They also share one swing behaviour instance
        // across both the Punch and Swing states.
        var ac = new RuntimeAnimatorController();
        ac.AddState("Grounded");
        State(ac, "GetHit", 0.5f, "Grounded");
        State(ac, "Death", 1);
        var swing = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        swing.characterType = MeleeAttack_StateScript.CharacterType.EnemyAlternate_AI;
        swing.endDamage = 0.6f;
        swing.allowMovementAt = 0.8f;
        State(ac, "Punch", 1, "Grounded", behaviour: swing);
        State(ac, "Swing", 1, "Grounded", behaviour: swing);
        State(ac, "Fire", 0.5f, "Grounded", "Fire", "FireAnimCall");
        foreach (var s in new[] { "GetKnockOutAnim1", "GetCounterKnockOutAnim1", "GetCounterKnockOut2Anim1" }) State(ac, s, 3);

        // The Sight marker goes at z minus markerAt. The thug at z -20 with markerAt 3 gets its
        // marker at (-12, 0, -23). With markerAt 0, no marker is made.
        GameObject Enemy(string name, float x, float z, float yaw, float markerAt)
        {
            var e = Obj(name, new Vector3(x, 0, z));
            e.transform.eulerAngles = new Vector3(0, yaw, 0);
            e.tag = "Enemy";
            e.AddComponent<Animator>().runtimeAnimatorController = ac;
            e.AddComponent<NavMeshAgent>().speed = 1;
            e.AddComponent<ThirdPersonCharacter>();
            e.AddComponent<AICharacterControl>();
            e.AddComponent<Rigidbody>();
            e.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
            e.AddComponent<HealthManager>().health = 100;
            var ai = e.AddComponent<EnemyAI_Alternate>();
            ai.runSpeed = 2;
            ai.lostSightTime = 3;
            // The health bar sits 2.3 above the enemy's feet.
            Obj("Bar", Obj("HealthBar", e)).AddComponent<EnemyHealthBarScript>().transform.localPosition = new Vector3(0, 2.3f, 0);
            // Every enemy gets a 0.3-unit hand trigger 0.6 ahead and 1 up. It deals 10 damage at
            // range 1 with the Punch animation.
            EnemyHit(Trigger("Hand", e, new Vector3(0, 1, 0.6f), Vector3.one * 0.3f), ai, 10, 1, "Punch");
            if (markerAt != 0) Obj(name + "Sight", new Vector3(x, 0, z - markerAt));
            return e;
        }
        PlayerDetected Vision(GameObject e, string holder, PlayerDetected.VisionType type, float ahead, float width, float depth)
        {
            // The cone is a trigger under a holder object and is 2 high. A front cone with ahead 3
            // and depth 6 covers 0 to 6 in front. A rear cone with ahead -1.5 and depth 2 covers
            // 0.5 to 2.5 behind.
            var pd = Trigger("Cone", Obj(holder, e), new Vector3(0, 1, ahead), new Vector3(width, 2, depth)).AddComponent<PlayerDetected>();
            pd.visionType = type;
            pd.parentEnemyObject = e.transform;
            return pd;
        }
        void Eyes(GameObject e, bool rear)
        {
            Vision(e, "EnemyVisionFront", PlayerDetected.VisionType.FrontVision, 3, 3, 6);
            if (rear) Vision(e, "EnemyVision", PlayerDetected.VisionType.RearVision, -1.5f, 2, 2);
        }

        // the brawler faces south, toward the player's approach
        var thug = Enemy("Thug", -12, -20, 180, 3);
        Eyes(thug, true);
        // ThugFront is 1.2 south of the thug, which is in front of it because it faces south.
        // ThrowSpot is 7 south.
        Obj("ThugFront", new Vector3(-12, 0, -21.2f));
        Obj("ThrowSpot", new Vector3(-12, 0, -27));

        // the guard faces north: the player comes from behind
        var guard = Enemy("Guard", 0, -20, 0, -3);
        Eyes(guard, true);
        // GuardBack is 1.2 south of the guard, which is behind it because the guard faces north.
        Obj("GuardBack", new Vector3(0, 0, -21.2f));
        var mw = guard.AddComponent<MeleeWeapons>();
        // The bat trigger is 0.9 ahead. It deals 20 damage at range 1.3 with the Swing animation.
        // It starts inactive and is listed in MeleeWeapons.
        var bat = EnemyHit(Trigger("GuardBat", guard, new Vector3(0, 1, 0.9f), new Vector3(0.3f, 0.3f, 0.6f)), guard.GetComponent<EnemyAI_Alternate>(), 20, 1.3f, "Swing");
        bat.gameObject.SetActive(false);
        bat.Attack_Type = HitCheck.AttackType.MeleeWeapon;
        bat.hasWeapon = true;
        mw.AvailableMeleeWeapon.Add(bat);

        var gunman = Enemy("Gunman", 12, -20, 180, 6);
        // The gunman has no rear cone. His front box is 6 wide and 8 deep, so it covers 0 to 8
        // ahead.
        Vision(gunman, "EnemyVisionFront", PlayerDetected.VisionType.FrontVision, 4, 6, 8);
        var rw = gunman.AddComponent<RangedWeapons>();
        rw.RayCast_Pos = Obj("Muzzle", gunman);
        rw.RayCast_Pos.transform.localPosition = new Vector3(0, 1.3f, 0.6f);
        rw.enemyTags.Add("Player");
        var gun = Obj("Gun", gunman, false).AddComponent<WeaponScript>();
        gun.gameObject.AddComponent<AudioSource>();
        gun.fireSound = Clip("GunmanShot");
        gun.muzzleFlash = Obj("Flash", gun.gameObject);
        gun.muzzleFlash.AddComponent<ParticleSystem>();
        gun.damage = 10;
        gun.Weapon_Attack_Range = 10;
        // He fires bursts of 3 shots, 0.2 apart, each dealing 10 damage at range 10.
        gun.attack_Per_Busts = gun.remainingBurst = 3;
        gun.fireRate = 0.2f;
        gun.hasWeapon = true;
        rw.AvailableRangedWeapons.Add(gun);

        // the patrol walks a square of waypoints
        var patrol = Enemy("Patroller", -30, -40, 180, 0);
        Eyes(patrol, false);
        var run = patrol.AddComponent<RunCirclesNavMesh>();
        run.speed = 1.5f;
        run.nma = patrol.GetComponent<NavMeshAgent>();
        run.aicc = patrol.GetComponent<AICharacterControl>();
        // The waypoints form an 8 × 8 square starting at the patrol's own spawn, (-30, -40).
        run.waypoint = new[] { (-30, -40), (-30, -48), (-38, -48), (-38, -40) }.Select((p, i) => Obj("Waypoint" + i, new Vector3(p.Item1, 0, p.Item2))).ToArray();

        // The lookout and the security camera share this one "spotted" text.
        var caught = Txt("CaughtText", c.ui.InGameUI, "You have been spotted!", false).gameObject;
        var lookout = Enemy("Lookout", 40, -20, 180, 3);
        var runner = Vision(lookout, "EnemyVisionFront", PlayerDetected.VisionType.RunOnSight, 3, 3, 6);
        runner.runOnSightTarget = Obj("AlarmPoint", new Vector3(50, 0, -30)).transform;
        runner.caughtText = caught;

        var cam = Obj("SecurityCamera", new Vector3(28, 3, -20));
        cam.transform.eulerAngles = new Vector3(0, 180, 0);
        // The cone ends up 2 below the camera and 3 ahead. The camera is at height 3 and faces
        // south, so the cone lands at (28, 1, -23), just above CameraSight.
        var eye = Vision(cam, "CameraVision", PlayerDetected.VisionType.Camera, 3, 3, 6);
        eye.transform.localPosition = new Vector3(0, -2, 3);
        eye.caughtText = caught;
        Obj("CameraSight", new Vector3(28, 0, -23));
    }

    /// <summary>A breakable barrel, a tree, a crate and the zone it is carried to, water and a
    /// blocked road.</summary>
    static void CombatProps(CityRefs c)
    {
        // The barrel is tagged "Prop", so the pistol can target it. Its topple tween stays
        // disabled until something enables it.
        var barrel = Solid("Barrel", new Vector3(-20, 0, -80), new Vector3(1, 2, 1), "Prop");
        var rb = barrel.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.drag = 2;
        barrel.AddComponent<AudioSource>();
        var topple = barrel.AddComponent<TweenRotation>();
        topple.to = new Vector3(90, 0, 0);
        topple.enabled = false;
        var prop = barrel.AddComponent<PropHealth>();
        prop.propHealth = 100;
        prop.hitSound = Clip("BarrelHit");
        prop.hitParticle = Fx("Sparks");
        prop.incrementObjective = true;
        prop.objectiveName = "Barrels";
        // The debris starts inactive in the barrel's spot and is switched on by AfterDestroyed.
        var debris = Obj("BarrelDebris", new Vector3(-20, 0, -80), null, false);
        prop.AfterDestroyed.AddListener(() => debris.SetActive(true));
        Obj("BarrelSight", new Vector3(-20, 0, -84));

        var tree = Solid("Tree", new Vector3(-20, 0, -10), new Vector3(1, 4, 1), "Tree");
        tree.AddComponent<AudioSource>();
        var wood = tree.AddComponent<ResourceCollectionItem>();
        wood.ResourceHealth = 50;
        wood.DamageAmount = 25;
        Obj("TreeFront", new Vector3(-20, 0, -11.2f));

        // The crate gets a non-kinematic Rigidbody. CrateSpot is 1.2 south of it.
        Solid("D_Crate", new Vector3(-20, 0, -60), Vector3.one).AddComponent<Rigidbody>();
        Obj("CrateSpot", new Vector3(-20, 0, -61.2f));
        // One crate in the zone is enough. Entering the zone hides CrateGate, which is 3 north of
        // the zone, and adds 1 to the "Crates" objective.
        var zone = Trigger("CrateZone", null, new Vector3(-10, 0, -60), Vector3.one * 3, 1.5f).AddComponent<DynamicObjectsZone>();
        zone.Requiredcrates = 1;
        var gate = Obj("CrateGate", new Vector3(-10, 0, -57));
        zone.TriggerEnterEvents.AddListener(() => gate.SetActive(false));
        zone.TriggerEnterEvents.AddListener(() => c.gm.IncrementObjective("Crates", 1));

        // The water and the blocked road are solid boxes that differ only by their tags.
        Solid("Water", new Vector3(20, 0, -60), new Vector3(8, 1, 8), "Water");
        Solid("Bridge closed for repairs", new Vector3(35, 0, -60), new Vector3(4, 2, 4), "blockedArea");
    }
}

/// <summary>Host only: names an inventory button after its weapon ("BatItem", "FistsThrowItem"),
/// so that `tap` can reach it.</summary>
public class InventoryItemName : MonoBehaviour
{
    void Start()
    {
        // PWO and HH_Type must already be set when Start runs, because the new name is built from
        // them.
        var item = GetComponent<WS_InventoryItem>();
        // The name is the weapon's object name, then "Throw" for the hand-to-hand throwable type,
        // then "Item". The Bat gives "BatItem".
        name = item.PWO.name + (item.HH_Type == WS_InventoryItem.HandToHandType.HH_Throwable ? "Throw" : "") + "Item";
    }
}
