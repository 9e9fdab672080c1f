/*
 * Checks combat in the city scene: weapon switching through the inventory buttons and the older
 * switch buttons, firing, reloading, melee, throwables, takedowns, crates, water, enemy detection
 * and attacks, level failure and breakable props. FreeRoam marks the first mission done, loads the
 * scene, waits a second and caches the PlayerScript in ps, which most asserts read. Tests that set
 * prefs or statics do so before calling it. The static helpers read an enemy's AI, health,
 * animator state, front vision object and faded ammo slots through scene object names.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>Scene 1, combat: weapons, melee, throws, takedowns, crates, water, enemies, damage and props.</summary>
public class CombatTests : GameTest
{
    /// <summary>
    /// Stays null until FreeRoam runs or a test assigns it itself, as the pistol test does.
    /// </summary>
    PlayerScript ps;

    /// <summary>Free roam, one second in (the inventory is built).</summary>
    void FreeRoam()
    {
        PlayerPrefs.SetInt("Level1CompletedOnce", 1);
        City();
        Do("wait 1");
        ps = Get<PlayerScript>();
    }
    static EnemyAI_Alternate Enemy(string name) => Find(name).GetComponent<EnemyAI_Alternate>();
    static int Health(string name) => Find(name).GetComponent<HealthManager>().health;
    /// <summary>
    /// Only animator layer 0 is checked, and the state must be current, not just queued.
    /// </summary>
    static bool Playing(GameObject go, string state) => go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    bool PlayerIn(string state) => Playing(ps.gameObject, state);
    /// <summary>
    /// The enemy's EnemyVisionFront child is active while it looks ahead. It is off while chasing
    /// and right after losing the player.
    /// </summary>
    static bool VisionOf(string enemy) => Find(enemy).transform.Find("EnemyVisionFront").gameObject.activeSelf;
    /// <summary>
    /// Counts the slots flagged to fade, which the asserts expect to match the rounds spent.
    /// </summary>
    static int Faded(AmmoSlotHolder h) => h.AmmoSlots.Count(s => s.StartFade);

    [Fact]
    public void InventoryButtonsHolsterTheOldWeaponAndDrawTheNewOneAfterTheirTimes()
    {
        // WeaponID3 shows the blaster item. The blades item needs WeaponID5.
        PlayerPrefs.SetInt("WeaponID3", 1);
        FreeRoam();
        Assert.True(Shown("FistsItem") && Shown("BatItem") && Shown("PistolItem") && Shown("GrenadeItem"));
        Assert.True(Shown("BlasterItem"));
        Assert.False(Shown("BladesItem"));
        Assert.True(Shown("Punch"));
        var sun = Get<GameManager>().MainDirectionalLight;
        // Drawing the blaster takes about 1.6 s, darkens the sun to 0, swaps the melee buttons for
        // ranged ones and turns on strafing with 8 spare rounds over 4 slots.
        Do("tap BlasterItem", "wait 1.6");
        Assert.Equal(0, sun.intensity);
        Assert.True(Shown("Blaster") && Shown("RangedButtons"));
        Assert.False(Shown("Fists") || Shown("Punch"));
        Assert.True(ps.vtdc.strafing);
        Assert.Equal("(8)", TextOf("AmmoCount"));
        Assert.Equal(4, Find("RangedAmmoSlots").GetComponent<AmmoSlotHolder>().AmmoSlots.Count);
        // Switching to the bat makes the other item buttons non-interactable. The blaster is still
        // out at 0.45 s, both weapons are away at 0.55 s, and the bat is drawn by 1.05 s.
        Do("tap BatItem");
        Assert.False(Interactable("PistolItem"));
        Do("wait 0.45");
        Assert.True(Shown("Blaster"));
        Do("wait 0.1");
        Assert.False(Shown("Blaster") || Shown("Bat"));
        Do("wait 0.5");
        Assert.True(Shown("Bat") && Shown("MeleeButtons") && Interactable("PistolItem"));
        Assert.False(Shown("RangedButtons") || ps.vtdc.strafing);
        // The sun only returns to full intensity about half a second after the bat is drawn.
        Do("wait 0.5");
        Assert.Equal(1, sun.intensity);
    }

    [Fact]
    public void LegacySwitchesCycleTheAvailableWeaponsAndTheGunFiresThroughItsState()
    {
        FreeRoam();
        var ui = Get<UIController>();
        // The ranged switch cycles revolver (6 rounds), then rifle, then no weapon, and the detail
        // sprite follows.
        Do("tap SwitchRanged");
        Assert.Equal("6", TextOf("GunAmmoCount"));
        Assert.Equal("Revolver", ui.Detail_Section[1].sprite.name);
        Do("tap SwitchRanged");
        Assert.Equal("Rifle", ps.currentRangedWeapon.name);
        Do("tap SwitchRanged");
        Assert.Null(ps.currentRangedWeapon);
        Assert.Equal("0", TextOf("GunAmmoCount"));
        Assert.Equal("NoWeapon", ui.Detail_Section[1].sprite.name);
        Do("tap SwitchMelee");
        Assert.True(Shown("Knife") && Shown("MeleeStrike"));
        Assert.False(Shown("Punch"));
        Do("tap SwitchThrowable");
        Assert.Equal("5", TextOf("ThrowCount"));
        Assert.True(Shown("Shuriken") && Interactable("ThrowStrike"));
        // One shuriken kills the thug, leaving 4. Five more taps stop at 0.
        Do("goto ThrowSpot", "tap ThrowStrike", "wait 0.5");
        Assert.Equal("4", TextOf("ThrowCount"));
        Assert.True(Enemy("Thug").isDead);
        for (int i = 0; i < 5; i++) Do("tap ThrowStrike");
        Assert.Equal("0", TextOf("ThrowCount"));
        // Dynamite is made available with the grenade's prefab, so the next throwable switch
        // reaches it.
        var dynamite = ps.ThrowWeaponPrefabs[1];
        dynamite.isAvailable = true;
        dynamite.projectileWeapon_prefab = ps.PlayerWeapons[4].ThrowablePrefab;
        // A melee strike from behind the guard sets the guard as the fire target. The thrown
        // bomb's velocity must then come out as a number.
        Do("tap SwitchThrowable", "goto GuardBack", "tap MeleeStrike", "tap ThrowStrike");
        Assert.Same(Find("Guard"), ps.currentFireTarget);
        Assert.False(float.IsNaN(Find("GrenadeBomb(Clone)").GetComponent<Rigidbody>().velocity.z));
        Do("tap SwitchRanged", "tap EquipGun");
        Assert.False(Shown("Knife") || Shown("Crouch"));
        Assert.True(Shown("Revolver") && Shown("FireGun"));
        // One revolver shot takes the gunman from 100 to 75 and the count from 6 to 5.
        Do("goto GunmanSight", "tap FireGun", "wait 0.5");
        Assert.Equal("5", TextOf("GunAmmoCount"));
        Assert.Equal(75, Health("Gunman"));
        Do("tap EquipGun");
        Assert.False(Shown("FireGun") || Shown("Revolver"));
    }

    [Fact]
    public void ThePistolAimsShootsByRayEmptiesItsSlotsPanicsTheCrowdAndAKillShrinksTheBarAndCounts()
    {
        // Without the flag this is mission one, so the kill shows in KillsText.
        City();
        ps = Get<PlayerScript>();
        Do("wait 1", "tap PistolItem", "wait 1.1", "goto GunmanSight");
        // Aiming shows the laser and releasing hides it.
        Get<GameManager>().W_UseRangedWeapon(true);
        Assert.True(Shown("Laser"));
        Get<GameManager>().W_UseRangedWeapon(false);
        Assert.False(Shown("Laser"));
        Do("tap Fire", "wait 0.4");
        // One shot takes 34, from 100 to 66, and the bar's x scale is health over 100, 0.66.
        Assert.Equal(66, Health("Gunman"));
        Assert.Equal(0.66f, Find("Gunman").transform.Find("HealthBar/Bar").localScale.x, 2);
        Assert.Equal(WorldManager.PedsStatus.Panic, Get<WorldManager>().pedsStatus);
        Do("tap Fire", "wait 0.4", "tap Fire", "wait 0.4");
        // The third shot kills, which removes the bar. Six rounds less three leaves 3 in memory, 3
        // faded slots and 3 in prefs.
        Assert.True(Enemy("Gunman").isDead);
        Assert.Null(Find("Gunman").transform.Find("HealthBar/Bar"));
        Assert.StartsWith("1 / ", TextOf("KillsText"));
        Assert.Equal(3, ps.PlayerWeapons[2].RW_CurrentAmmo);
        Assert.Equal(3, Faded(Find("RangedAmmoSlots").GetComponent<AmmoSlotHolder>()));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentAmmo_Pistol"));
    }

    [Fact]
    public void AnEmptyMagazineReloadsAndAReloadTakesOnlyTheMissingRoundsFromTheSpares()
    {
        PlayerPrefs.SetInt("CurrentAmmo_Pistol", 0);
        PlayerPrefs.SetInt("TotalAmmo_Pistol", 8);
        FreeRoam();
        // Firing an empty magazine reloads it: 6 rounds come from the 8 spares, leaving (2).
        Do("tap PistolItem", "wait 1.1", "tap Fire", "wait 1");
        Assert.Equal(6, ps.PlayerWeapons[2].RW_CurrentAmmo);
        Assert.Equal("(2)", TextOf("AmmoCount"));
        // After two shots leave 4, the reload takes only the 2 missing rounds, emptying the
        // spares. Item buttons are locked until it ends.
        Do("tap Fire", "wait 0.4", "tap Fire", "wait 0.4", "tap Reload");
        Assert.False(Interactable("BatItem"));
        Do("wait 1.1");
        Assert.Equal(6, ps.PlayerWeapons[2].RW_CurrentAmmo);
        Assert.Equal("(0)", TextOf("AmmoCount"));
        Assert.True(Interactable("BatItem"));
    }

    [Fact]
    public void BoltsHitWithTheHeldWeaponsDamageAndExpire()
    {
        PlayerPrefs.SetInt("WeaponID3", 1);
        FreeRoam();
        // A bolt flies visibly and halves the gunman's health, from 100 to 50.
        Do("tap BlasterItem", "wait 1.1", "goto GunmanSight", "tap Fire", "wait 0.1");
        Assert.True(Shown("Bolt(Clone)"));
        Do("wait 1");
        Assert.Equal(50, Health("Gunman"));
        Assert.False(Shown("Bolt(Clone)"));
        // Fired with nothing ahead, a bolt is still out at 1.9 s and gone by 2.1 s. Two shots from
        // 4 rounds leave 2.
        Do("goto DefaultSpawn0", "tap Fire", "wait 1.9");
        Assert.True(Shown("Bolt(Clone)"));
        Do("wait 0.2");
        Assert.False(Shown("Bolt(Clone)"));
        Assert.Equal(2, ps.PlayerWeapons[3].RW_CurrentAmmo);
    }

    [Fact]
    public void TheBatHurtsOnlyInItsDamageWindowThenControlComesBack()
    {
        FreeRoam();
        // Touching the thug with the bat outside an attack does no damage.
        Do("tap BatItem", "wait 1.1", "goto ThugFront", "wait 0.2");
        Assert.Equal(100, Health("Thug"));
        // The swing plays AttackB and locks stick input. Walking into the thug during it deals 25
        // and plays GetHit.
        Do("goto DefaultSpawn0", "tap MeleeAttack", "wait 0.3");
        Assert.True(PlayerIn("AttackB"));
        Assert.False(ps.vtdc.receiveLeftStickInput);
        Do("goto ThugFront");
        Assert.Equal(75, Health("Thug"));
        Assert.True(Playing(Find("Thug"), "GetHit"));
        Do("wait 0.6");
        Assert.True(PlayerIn("Free Movement") && ps.vtdc.receiveLeftStickInput);
        // Two more swings into the tree untag it and give it a Rigidbody, so it falls.
        for (int i = 0; i < 2; i++) Do("goto DefaultSpawn0", "tap MeleeAttack", "wait 0.3", "goto TreeFront", "wait 0.7");
        Assert.Equal("Untagged", Find("Tree").tag);
        Assert.NotNull(Find("Tree").GetComponent<Rigidbody>());
    }

    [Fact]
    public void ShotsSwingsAndGrenadesHitCars()
    {
        FreeRoam();
        var car = Find("Hatchback").GetComponent<CarScript>();
        // Puts the player at (100, 0, 100) and the car `ahead` metres along +z, so each weapon
        // meets it at a set range.
        void Park(float ahead)
        {
            Find("Player").transform.position = new Vector3(100, 0, 100);
            car.transform.position = new Vector3(100, 0, 100 + ahead);
        }
        Park(4);
        Do("tap PistolItem", "wait 1.1", "tap Fire", "wait 0.4");
        // A pistol shot at 4 m takes the car from 100 to 95 and sets off its alarm.
        Assert.Equal(95, car.hm.health);
        Assert.True(car.carAlarm.isPlaying);
        // The swing starts with the car 20 m away, and the car is moved to 2.5 m during it,
        // costing another 5.
        Park(20);
        Do("tap BatItem", "wait 1.1", "tap MeleeAttack", "wait 0.3");
        Park(2.5f);
        Do("wait 0.1");
        Assert.Equal(90, car.hm.health);
        Park(7);
        Do("wait 1", "tap GrenadeItem", "tap Throw", "wait 2.5");
        Assert.True(car.isDead);
    }

    [Fact]
    public void AGrenadeExplodesAfterItsDelayAndHurtsTheEnemiesAround()
    {
        FreeRoam();
        // One throw takes the grenades from 3 to 2 and fades one slot. The thug is unharmed until
        // the blast.
        Do("tap GrenadeItem", "goto ThrowSpot", "tap Throw", "wait 1");
        Assert.Equal(2, ps.PlayerWeapons[4].TW_CurrentAmmo);
        Assert.Equal(1, Faded(Find("ThrowAmmoSlots").GetComponent<AmmoSlotHolder>()));
        Assert.True(Shown("GrenadeBomb(Clone)"));
        Assert.Equal(100, Health("Thug"));
        // About 2.5 s after the throw the bomb is gone and the thug is dead, while the thrower at
        // the spot keeps 100 health.
        Do("wait 1.5");
        Assert.False(Shown("GrenadeBomb(Clone)"));
        Assert.True(Enemy("Thug").isDead);
        Assert.Equal(100, ps.vtdc.currentHealth);
    }

    [Fact]
    public void BladesKillAnUnawareEnemyAndHurtAnAlertOne()
    {
        PlayerPrefs.SetInt("WeaponID5", 1);
        FreeRoam();
        // One blade kills the unaware thug. The gunman, alert after 0.2 s in sight, only drops
        // from 100 to 60.
        Do("tap BladesItem", "goto ThrowSpot", "tap Throw", "wait 1");
        Assert.True(Enemy("Thug").isDead);
        Do("goto GunmanSight", "wait 0.2", "tap Throw", "wait 1");
        Assert.Equal(60, Health("Gunman"));
        Assert.Equal(3, ps.PlayerWeapons[5].TW_CurrentAmmo);
    }

    [Fact]
    public void ThrownBladesAndGrenadesHurtThePlayerToo()
    {
        FreeRoam();
        // A blade spawned 4 m ahead and moving at the player deals 20 and is removed.
        var blade = Object.Instantiate(ps.PlayerWeapons[5].ThrowablePrefab, new Vector3(0, 1, 4), Quaternion.identity);
        blade.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -20);
        Do("wait 0.5");
        Assert.Equal(80, ps.vtdc.currentHealth);
        Assert.False(Shown("ThrownBlade(Clone)"));
        // Standing on one's own grenade as it blows takes the remaining 80.
        Do("tap GrenadeItem", "tap Throw", "wait 2.2", "goto GrenadeBomb(Clone)", "wait 0.5");
        Assert.Equal(0, ps.vtdc.currentHealth);
    }

    [Fact]
    public void ASmokeBombMakesAnEnemyLoseThePlayerThenPatrolAgain()
    {
        FreeRoam();
        Do("goto GunmanSight", "wait 0.2");
        Assert.True(Enemy("Gunman").playerDetected);
        var smoke = Object.Instantiate(ps.PlayerWeapons[4].ThrowablePrefab, Find("Gunman").transform.position, Quaternion.identity);
        // The grenade prefab is turned into a smoke bomb at the gunman, and about 2 s later it
        // loses the player.
        smoke.GetComponent<GenericExplosion>().itemType = GenericExplosion.ItemType.SmokeBomb;
        Do("wait 2.1");
        Assert.False(Enemy("Gunman").playerDetected);
        float health = ps.vtdc.currentHealth;
        // Out at the bridge the player takes no damage, the gunman's vision is off for a while,
        // and by 3 s it is back on as it patrols.
        Do("goto Bridge closed for repairs", "wait 2.7");
        Assert.Equal(health, ps.vtdc.currentHealth);
        Assert.False(VisionOf("Gunman"));
        Do("wait 0.3");
        Assert.True(VisionOf("Gunman"));
        Assert.Equal(EnemyAI_Alternate.NPC_STATE.Patrolling, Enemy("Gunman").NPCState);
    }

    [Fact]
    public void SpecialAttackKnocksOutFromBehindAndCountersFromTheFront()
    {
        FreeRoam();
        // Turned to 350 degrees so that GuardBack lies behind the guard.
        Find("Guard").transform.eulerAngles = new Vector3(0, 350, 0);
        Do("tap Crouch", "goto GuardBack");
        Assert.True(Interactable("SpecialAttack"));
        // A crouched takedown from behind plays the paired knockout and removes the guard's AI
        // control.
        Do("tap SpecialAttack");
        Assert.True(PlayerIn("KnockOutAnim1") && Playing(Find("Guard"), "GetKnockOutAnim1"));
        Assert.Null(Find("Guard").GetComponent<AICharacterControl>());
        // Input stays locked for about 5 seconds before Free Movement returns.
        Do("wait 4.8");
        Assert.False(ps.vtdc.receiveLeftStickInput);
        Do("wait 0.2");
        Assert.True(PlayerIn("Free Movement") && ps.vtdc.receiveLeftStickInput);

        // From the front the same button plays the paired counter, which ends after 3 seconds.
        Do("tap Crouch", "goto ThugFront", "tap SpecialAttack");
        Assert.True(PlayerIn("CounterKnockOutAnim1") && Playing(Find("Thug"), "GetCounterKnockOutAnim1"));
        Do("wait 3");
        Assert.True(PlayerIn("Free Movement") && ps.vtdc.receiveLeftStickInput);
    }

    [Fact]
    public void ACarriedCrateDroppedInItsZoneFiresTheZonesEvent()
    {
        FreeRoam();
        Assert.False(Shown("Action"));
        Do("goto CrateSpot");
        Assert.True(Shown("Action"));
        Do("tap Action");
        // The carried crate is parented to the player and restricts it to walking.
        Assert.Equal(ps.transform, Find("D_Crate").transform.parent);
        Assert.True(ps.vtdc.isWalkOnly);
        Do("goto CrateZone");
        Assert.True(Shown("CrateGate"));
        // Dropping it in its zone fires the zone event that hides the gate, unparents the crate
        // and ends walk-only.
        Do("tap Action", "wait 0.1");
        Assert.False(Shown("CrateGate"));
        Assert.Null(Find("D_Crate").transform.parent);
        Assert.False(ps.vtdc.isWalkOnly);
    }

    [Fact]
    public void WaterRampsSwimAndStopsMeleeAndABlockedAreaShowsItsName()
    {
        FreeRoam();
        var animator = ps.GetComponent<Animator>();
        // In water the Swim float reaches 1 within 0.3 s and melee does not start. It returns to 0
        // on land.
        Do("goto Water", "wait 0.3");
        Assert.Equal(1, animator.GetFloat("Swim"));
        Do("tap Punch");
        Assert.False(PlayerIn("AttackB"));
        Do("goto DefaultSpawn0", "wait 0.3");
        Assert.Equal(0, animator.GetFloat("Swim"));
        Do("tap Punch");
        Assert.True(PlayerIn("AttackB"));
        // The blocked area shows its own name and hides on leaving.
        Do("goto Bridge closed for repairs");
        Assert.Equal("Bridge closed for repairs", Find("BlockedAreaText").transform.Find("Text").GetComponent<Text>().text);
        Do("goto DefaultSpawn0");
        Assert.False(Shown("BlockedAreaText"));
    }

    [Fact]
    public void EnemiesThatSpotThePlayerChaseAndHitWithFistsBatsAndGuns()
    {
        FreeRoam();
        // The thug spots and chases, turns its vision off and hits for 10. Then the guard hits for
        // 20 and the gunman for 10.
        Do("goto ThugSight", "wait 1");
        Assert.Equal(EnemyAI_Alternate.NPC_STATE.Chasing, Enemy("Thug").NPCState);
        Assert.False(VisionOf("Thug"));
        Assert.Equal(90, ps.vtdc.currentHealth);
        Assert.Equal(90, Get<vHUDController>().health);
        Do("goto GuardSight", "wait 1");
        Assert.Equal(70, ps.vtdc.currentHealth);
        Do("goto GunmanSight", "wait 0.1");
        Assert.Equal(60, ps.vtdc.currentHealth);
        // After 3 seconds the patroller's AI target is the player.
        Do("goto Patroller", "wait 3");
        Assert.Same(ps.transform, Find("Patroller").GetComponent<AICharacterControl>().target);
    }

    [Fact]
    public void ARearZoneSpotsOnlyAnUprightPlayer()
    {
        FreeRoam();
        // Crouching behind the guard avoids the rear zone. Standing up is spotted within 0.1 s.
        Do("tap Crouch", "goto GuardBack");
        Assert.True(ps.vtdc.crouch);
        Assert.False(Enemy("Guard").playerDetected);
        Do("tap Crouch", "wait 0.1");
        Assert.True(Enemy("Guard").playerDetected);
    }

    [Fact]
    public void CamerasAndLookoutsFailTheLevelOnce()
    {
        FreeRoam();
        // The camera shows the caught text first and opens the fail panel about a second later.
        Do("goto CameraSight", "wait 0.5");
        Assert.True(Shown("CaughtText"));
        Assert.False(Shown("LevelFailedPanel"));
        Do("wait 0.6");
        Assert.True(Shown("LevelFailedPanel"));
        // The lookout runs to the alarm point instead and fails the level after it arrives. Each
        // failure logs one interstitial, two in all.
        Do("tap ContinueFailed", "wait 1", "tap Resume", "goto LookoutSight", "wait 1");
        Assert.Equal(EnemyAI_Alternate.NPC_STATE.Running, Enemy("Lookout").NPCState);
        Assert.Equal(Find("AlarmPoint").transform, Find("Lookout").GetComponent<AICharacterControl>().target);
        Do("wait 1.5");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(2, Count("[Ads] Interstitial 4"));
    }

    [Fact]
    public void PatrolsLoopOrStopAtTheirStopPointOrEndAOneWayRouteAndOneKilledOnItsRouteStaysWhereItFell()
    {
        FreeRoam();
        var patrol = Find("Patroller").GetComponent<RunCirclesNavMesh>();
        // Left looping for 16 s, the patrol returns to waypoint 0.
        Do("wait 16");
        Assert.Equal(0, patrol.currentWaypoint);
        patrol.repeatWaypoints = false;
        // Stopping at point 2 disables the patrol within a metre of Waypoint2.
        patrol.isStop(true);
        patrol.SetStopPoint(2);
        Do("wait 10");
        Assert.False(patrol.enabled);
        Assert.True(Vector3.Distance(Find("Waypoint2").transform.position, patrol.transform.position) < 1.1f);
        // On a one-way route the patrol disables itself at the end, clears its target and goes
        // kinematic.
        patrol.isStop(false);
        patrol.enabled = true;
        Do("wait 30");
        Assert.False(patrol.enabled);
        Assert.Null(patrol.aicc.target);
        Assert.True(patrol.GetComponent<Rigidbody>().isKinematic);
        patrol.enabled = true;
        Do("wait 2");
        // Killed on the route it stays within 0.1 of where it fell.
        Enemy("Patroller").GetHit(1000, false, true);
        Vector3 fell = patrol.transform.position;
        Do("wait 4");
        Assert.True(Vector3.Distance(fell, patrol.transform.position) < 0.1f);
    }

    [Fact]
    public void ThePlayersDeathResetsTheEnemyFailsTheLevelAndRespawnsAtTheHospital()
    {
        FreeRoam();
        Do("goto ThugFront", "wait 0.1");
        Assert.True(Enemy("Thug").playerDetected);
        // 30 damage shows 70 on the HUD. The remaining 70 kill the player, after which the thug
        // drops detection and its target.
        ps.vtdc.CustomDamage(30);
        Assert.Equal(70, Get<vHUDController>().health);
        ps.vtdc.CustomDamage(70);
        Do("wait 0.1");
        Assert.False(Enemy("Thug").playerDetected);
        Assert.Null(Find("Thug").GetComponent<AICharacterControl>().target);
        // The fail panel opens between 1.9 and 2.0 s after death.
        Do("wait 1.8");
        Assert.False(Shown("LevelFailedPanel"));
        Do("wait 0.2");
        Assert.True(Shown("LevelFailedPanel"));
        Do("tap ContinueFailed", "wait 1", "tap Resume");
        // The respawn is the hospital point, which costs 50 of the 500.
        Assert.Equal(new Vector3(-40, 0, 10), Get<PlayerScript>().transform.position);
        Assert.Equal("$450", TextOf("CashText"));
    }

    [Fact]
    public void ABarrelLosesAQuarterAHitBreaksOnceAndCountsItsObjective()
    {
        // Level 2 is set before loading because the barrel objective belongs to its level manager.
        GameManager.currentActiveLevel = 2;
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        FreeRoam();
        var goal = Get<GameManager>().currentLevelManager.levelObjectives.Single(o => o.objectiveName == "Barrels");
        var barrel = Find("Barrel").GetComponent<PropHealth>();
        Do("tap PistolItem", "wait 1.1", "goto BarrelSight");
        for (int i = 0; i < 3; i++) Do("tap Fire", "wait 0.4");
        // Each pistol shot takes a quarter, so three shots leave 25 with no debris.
        Assert.Equal(25, barrel.propHealth);
        Assert.False(Shown("BarrelDebris"));
        // The fourth shot breaks the barrel, shows the debris, starts its rotation tween and
        // counts once. Six rounds less four leaves 2.
        Do("tap Fire", "wait 0.4");
        Assert.True(barrel.isDestroyed && Shown("BarrelDebris"));
        Assert.True(barrel.transform.position.z > -80);
        Assert.True(barrel.GetComponent<TweenRotation>().enabled);
        Assert.Equal(1, goal.currentValue);
        Assert.Equal(2, ps.PlayerWeapons[2].RW_CurrentAmmo);
        // A shot at a broken barrel does not count it again.
        Do("tap Fire", "wait 0.4");
        Assert.Equal(1, goal.currentValue);
        // Resetting the flag and health lets one more GetDamage break it and count a second time.
        barrel.isDestroyed = false;
        barrel.propHealth = 25;
        barrel.GetDamage();
        Assert.Equal(2, goal.currentValue);
    }
}
