/*
 * One weapon in the player's set, of four kinds: fists, melee, ranged or throwable. Awake wires it
 * to the GameManager, UIController, PlayerScript and weapon HUD, and may restore ranged ammo from
 * PlayerPrefs. Switch reconfigures the HUD and effects when the weapon is equipped. Ranged fire
 * spawns a projectile or casts a ray, takes one round from RW_CurrentAmmo and updates the HUD
 * slots; an empty magazine goes to PlayerScript.W_Reload instead, and ReloadWeapon refills it from
 * RW_TotalAmmo. Melee damage comes through this object's trigger only while
 * PlayerScript.meleeHitting is set, and ThrowProjectile launches throwables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponObject : MonoBehaviour
{
    public enum WeaponType { HandToHand, MeleeWeapon, RangedWeapon, ThrowableWeapon }
    public enum RangeWeaponType { raycast, Projectile }

    GameManager GM;
    UIController UIC;
    PlayerScript PS;
    [HideInInspector]
    public PlayerWeaponButtonManager PWBM;
    /// <summary>
    /// Set by WS_InventoryContent.AddItemButton for melee, ranged and throwable weapons; fists use
    /// the two HH fields below.
    /// </summary>
    public WS_InventoryItem W_MRT_InventoryButton;
    /// <summary>
    /// Matched against the ID passed to AmmoIncrement and used in the "WeaponID" PlayerPrefs key.
    /// </summary>
    public int W_ID;

    public WeaponType W_Type;
    public int W_DamageAmount;
    public bool W_ShowBlood;
    public bool W_IsAvailable;

    public Sprite W_Icon;
    /// <summary>
    /// Tags that count as targets for raycast hits and melee triggers; a ray that strikes anything
    /// else spawns an impact effect instead.
    /// </summary>
    public List<string> TargetTags;
    [Header("========== ANIMATION SETTINGS ==========")]
    public int W_Animation_ID;
    public float W_Locomotion_Strafe_MoveID;
    public bool isStrafe;
    public float W_DrawDuration;
    public float W_HostlerDuration;
    [Header("========== AUDIO SETTINGS ==========")]
    public AudioClip W_SFx;
    public AudioClip W_Draw_SFx, W_Holster_SFx, W_Reload_SFx, W_Looped_SFx;

    public AudioSource W_AudioSource;

    [Header("========== PARTICLES SFX SETTINGS ==========")]
    public ParticleSystem W_PFx;
    public ParticleSystem W_Looped_PFx;
    /// <summary>
    /// Made once, on the first melee Switch with W_Looped_PFx, and then reused; every Switch call
    /// on this weapon stops it first.
    /// </summary>
    ParticleSystem SpawnedLoopParticle;
    public Transform Looped_PFx_SpawnPoint;
    public Light SP_PointLight;
    public bool SP_DimDL;

    public Sprite W_ButtonSprite;

    public GameObject laserMesh;

    [Header("========== HAND COMBAT SETTINGS ==========")]
    public bool HasSpecialAttack;
    public WS_InventoryItem W_HH_MR_InventoryButton;
    public WS_InventoryItem W_HH_T_InventoryButton;

    [Header("========== MELEE WEAPON SETTINGS ==========")]
    public int W_MeleeAttackID;
    public bool hasHealth;

    [Header("========== RANGED WEAPON SETTINGS ==========")]
    public RangeWeaponType rangedWeaponType;
    /// <summary>
    /// As the reload code uses them, RW_TotalAmmo is the spare supply outside the magazine,
    /// RW_AmmoSlotsLimit the magazine size and RW_CurrentAmmo the rounds loaded.
    /// </summary>
    public int RW_TotalAmmo;
    public int RW_AmmoSlotsLimit;
    public int RW_CurrentAmmo;
    public Transform ProjectileSpawnPoint;
    public Transform ProjectileDirection;
    public GameObject ProjectilePrefab;
    public bool laserPoint, isPanicAllowed;

    public int range = 100;
    RaycastHit hit;

    LineRenderer lineRenderer;

    public GameObject concreteImpact_PFX;
    public GameObject metal_PFX;

    [Header("========== THROWABLE WEAPON SETTINGS ==========")]
    public int W_ThrowAttackID;
    public int TW_TotalAmmo;
    public int TW_AmmoSlotsLimit;
    public int TW_CurrentAmmo;
    public Transform ThrowableDirection;
    public GameObject ThrowablePrefab;

    [Header("========== WEAPON PLAYERPREF SETTINGS ==========")]
    public string PlayerPref_ID;
    public bool ResetPlayerPref, isPlayerPrefActive;

    // Use this for initialization
    void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        UIC = GM.uicontroller;
        PS = GM.playerObject.GetComponent<PlayerScript>();

        PWBM = UIC.PWBM;

        if (PlayerPref_ID != "Null")
        {
            // A reset writes 50 spare rounds and a full magazine to PlayerPrefs but leaves this
            // instance's fields as set in the Inspector. The stored values load on a later Awake
            // with isPlayerPrefActive.
            if (ResetPlayerPref)
            {
                PlayerPrefs.SetInt("TotalAmmo_" + PlayerPref_ID, 50);
                PlayerPrefs.SetInt("CurrentAmmo_" + PlayerPref_ID, RW_AmmoSlotsLimit);
                ResetPlayerPref = false;
            }
            else if (isPlayerPrefActive)
            {
                // Missing keys fall back to 50 spare rounds and a full magazine.
                RW_TotalAmmo = PlayerPrefs.GetInt("TotalAmmo_" + PlayerPref_ID, 50);
                RW_CurrentAmmo = PlayerPrefs.GetInt("CurrentAmmo_" + PlayerPref_ID, RW_AmmoSlotsLimit);
            }
        }

        // Each fists weapon sets the special-attack button in its own Awake, so when there are
        // several, the last to wake decides until the next Switch.
        if (W_Type == WeaponType.HandToHand)
        {
            if (HasSpecialAttack)
                PWBM.HH_SpecialAttack.SetActive(true);
            else
                PWBM.HH_SpecialAttack.SetActive(false);
        }

        if (laserPoint)
            lineRenderer = GetComponent<LineRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Equips this weapon on the HUD. _HHType matters only for fists, where it tells the
    /// throwable-list entry from the melee/ranged one; other kinds ignore it.
    /// </summary>
    public void Switch(WS_InventoryItem.HandToHandType _HHType)
    {
        // A looping melee effect from an earlier equip is stopped, and its light turned off,
        // before anything is shown.
        if (SpawnedLoopParticle)
        {
            SpawnedLoopParticle.Stop();
            if (SP_PointLight)
                SP_PointLight.enabled = false;
        }

        if (W_Type == WeaponType.HandToHand)
        {
            // The throwable fist entry only hides the throwable buttons and leaves the others as
            // they were. The other entry hides the fist, melee and ranged buttons, then shows the
            // fist button with this weapon's sprite.
            if (_HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
            {
                PWBM.TW_ButtonHolder.SetActive(false);
            }
            else
            {
                PWBM.DisableAllButtons();
                PWBM.HH_Button.GetComponent<UnityEngine.UI.Image>().sprite = W_ButtonSprite;
                PWBM.CurrentWeaponImage.sprite = W_Icon;
                PWBM.ammoBar_newFillAmount = 0;
                PWBM.HH_Button.SetActive(true);

                if (HasSpecialAttack)
                    PWBM.HH_SpecialAttack.SetActive(true);
                else
                    PWBM.HH_SpecialAttack.SetActive(false);
            }

            if (W_Holster_SFx)
                W_AudioSource.PlayOneShot(W_Holster_SFx);

            // Every kind except ranged turns off the LineRenderer on ProjectileDirection, so each
            // weapon needs that transform and component; ranged turns it on only when laserPoint
            // is set.
            ProjectileDirection.GetComponent<LineRenderer>().enabled = false;
        }

        else if (W_Type == WeaponType.MeleeWeapon)
        {
            PWBM.DisableAllButtons();
            PWBM.MW_UseButton.GetComponent<UnityEngine.UI.Image>().sprite = W_ButtonSprite;
            PWBM.CurrentWeaponImage.sprite = W_Icon;
            PWBM.ammoBar_newFillAmount = 0;
            PWBM.MW_ButtonHolder.SetActive(true);

            if (W_Draw_SFx)
                W_AudioSource.PlayOneShot(W_Draw_SFx);

            if (W_Looped_PFx)
            {
                if (!SpawnedLoopParticle)
                    SpawnedLoopParticle = Instantiate(W_Looped_PFx, Looped_PFx_SpawnPoint.position, Looped_PFx_SpawnPoint.rotation, this.transform);

                SpawnedLoopParticle.Play();

                if (SP_PointLight)
                    SP_PointLight.enabled = true;
            }

            // The looped sound replaces the source's clip and loops; playOnAwake lets it restart
            // whenever the source is enabled again.
            if (W_Looped_SFx)
            {
                W_AudioSource.clip = W_Looped_SFx;
                W_AudioSource.loop = true;
                W_AudioSource.playOnAwake = true;
                W_AudioSource.Play();
            }

            ProjectileDirection.GetComponent<LineRenderer>().enabled = false;
        }

        else if (W_Type == WeaponType.RangedWeapon)
        {
            PWBM.DisableAllButtons();
            PWBM.RW_UseButton.GetComponent<UnityEngine.UI.Image>().sprite = W_ButtonSprite;
            PWBM.CurrentWeaponImage.sprite = W_Icon;
            PWBM.RW_ButtonHolder.SetActive(true);
            // The ammo rings are rebuilt from the magazine size and the rounds loaded, then the
            // spare count text is refreshed.
            PWBM.Instantiate_RWAmmoSlots(RW_AmmoSlotsLimit, RW_CurrentAmmo);
            UpdateTotalAmmoCount();

            if (W_Draw_SFx)
                W_AudioSource.PlayOneShot(W_Draw_SFx);

            if (laserPoint)
                ProjectileDirection.GetComponent<LineRenderer>().enabled = true;
        }

        else if (W_Type == WeaponType.ThrowableWeapon)
        {
            // There is no DisableAllButtons call here, so a throwable is shown alongside whatever
            // fist, melee or ranged buttons are up.
            PWBM.TW_UseButton.GetComponent<UnityEngine.UI.Image>().sprite = W_ButtonSprite;
            PWBM.TW_ButtonHolder.SetActive(true);
            PWBM.Instantiate_TWAmmoSlots(TW_AmmoSlotsLimit, TW_CurrentAmmo);

            ProjectileDirection.GetComponent<LineRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// RangeWeaponType.raycast takes the ray path; only Projectile spawns a bullet.
    /// </summary>
    public void Shoot_RangedWeapon()
    {
        if (rangedWeaponType == RangeWeaponType.Projectile)
        {
            ShootProjectile();
        }
        else
        {
            ShootRayCast();
        }
    }


    public void ShootProjectile()
    {
        if (RW_CurrentAmmo > 0)
        {
            // The bullet spawns at the spawn point, rotated as ProjectileDirection, and moves
            // forward at 10 units per second. The particle flash plays only when W_SFx is set.
            GameObject p = Instantiate(ProjectilePrefab, ProjectileSpawnPoint.position, ProjectileDirection.rotation);
            p.GetComponent<Rigidbody>().velocity = p.transform.forward * 10f;

            RW_CurrentAmmo--;

            if (W_SFx)
            {
                W_AudioSource.Stop();
                W_PFx.Play();
                W_AudioSource.PlayOneShot(W_SFx);
            }



            if (isPlayerPrefActive)
                PlayerPrefs.SetInt("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);

            PWBM.Deplete_RWAmmoSlot(RW_AmmoSlotsLimit, RW_CurrentAmmo);
        }
        else
        {
            // An empty magazine fires nothing and asks PlayerScript.W_Reload to reload instead.
            PS.W_Reload();
        }
    }

    public void ShootRayCast()
    {
        if (RW_CurrentAmmo > 0)
        {
            if (isPanicAllowed)
                GM.wm.StartPanic();

            if (W_SFx)
            {
                W_AudioSource.Stop();
                W_PFx.Play();
                W_AudioSource.PlayOneShot(W_SFx);
            }

            // The ray runs from ProjectileSpawnPoint along its forward axis, up to range. One
            // round is spent whether or not it hits.
            if (Physics.Raycast(ProjectileSpawnPoint.position, ProjectileSpawnPoint.forward, out hit, range))
            {
                if (TargetTags.Contains(hit.collider.tag))
                {
                    if (hit.transform.GetComponent<EnemyAI_Alternate>())
                    {
                        EnemyAI_Alternate enm = hit.transform.GetComponent<EnemyAI_Alternate>();
                        // Raycast hits always request blood, unlike melee hits, which check
                        // GameVideoMode.
                        enm.GetHit(W_DamageAmount, true, true);
                    }

                    else if (hit.transform.GetComponent<PropHealth>())
                    {
                        PropHealth prop = hit.transform.GetComponent<PropHealth>();
                        prop.GetDamage(hit);
                    }

                }
                else
                {
                    // Trigger colliders outside TargetTags get no effect. The effect sits 0.025
                    // units off the surface along the normal, with its up axis turned to the
                    // normal, and is parented to the hit object so it moves with it. Cars also
                    // take 5 damage.
                    if (!hit.collider.isTrigger)
                    {
                        GameObject impactPS;
                        if (hit.transform.CompareTag("Car"))
                        {
                            hit.transform.GetComponent<CarScript>().GetHit(5, this.transform, true);
                            impactPS = Instantiate(metal_PFX, hit.point + hit.normal * 0.025f,
                                Quaternion.FromToRotation(Vector3.up, hit.normal));
                        }
                        else
                        {
                            impactPS = Instantiate(concreteImpact_PFX, hit.point + hit.normal * 0.025f,
                                Quaternion.FromToRotation(Vector3.up, hit.normal));
                        }
                        impactPS.transform.parent = hit.collider.gameObject.transform;
                    }

                }
            }

            RW_CurrentAmmo--;

            if (isPlayerPrefActive)
                PlayerPrefs.SetInt("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);

            PWBM.Deplete_RWAmmoSlot(RW_AmmoSlotsLimit, RW_CurrentAmmo);
        }
        else
        {
            PS.W_Reload();
        }
    }

    /// <summary>
    /// Aimed variant: the bullet is turned toward a point 0.5 above Target's position and flies at
    /// 20.
    /// </summary>
    public void ShootProjectile(Transform Target)
    {
        if (RW_CurrentAmmo > 0)
        {
            GameObject p = Instantiate(ProjectilePrefab, ProjectileSpawnPoint.position, ProjectileDirection.rotation);
            p.transform.LookAt(new Vector3(Target.position.x, Target.position.y + 0.5f, Target.position.z));
            p.GetComponent<Rigidbody>().velocity = p.transform.forward * 20f;

            RW_CurrentAmmo--;
            PWBM.Deplete_RWAmmoSlot(RW_AmmoSlotsLimit, RW_CurrentAmmo);

            if (W_SFx)
            {
                W_AudioSource.Stop();
                W_AudioSource.PlayOneShot(W_SFx);
            }

            if (W_PFx != null)
                W_PFx.Play();

            if (isPlayerPrefActive)
                PlayerPrefs.SetInt("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);
        }
        else
        {
            PS.W_Reload();
        }
    }

    #region Reload Logic

    public void ReloadWeapon()
    {
        // The coroutine is started by name, so the same string can stop it. A second call during
        // the wait does nothing when its own wait ends, because each refill leaves either a full
        // magazine or zero spares.
        StartCoroutine("ReloadWeapon_Delay");
    }

    IEnumerator ReloadWeapon_Delay()
    {
        yield return new WaitForSeconds(0.5f);

        // No spares or a full magazine means no reload, no sound and no HUD change.
        if ((RW_TotalAmmo > 0) && (RW_CurrentAmmo < RW_AmmoSlotsLimit))
        {
            if (RW_TotalAmmo >= RW_AmmoSlotsLimit)
            {
                int currAmmo = RW_CurrentAmmo;
                RW_CurrentAmmo = RW_AmmoSlotsLimit;
                // Full magazine from a larger supply: the spares lose exactly the missing rounds.
                // With limit 12, current 5 and spare 30, the magazine ends at 12 and the spares at
                // 23.
                RW_TotalAmmo = RW_TotalAmmo - Mathf.Abs(currAmmo - RW_AmmoSlotsLimit);
                UpdateTotalAmmoCount();
            }
            else
            {
                // With fewer spares than a full magazine, only the missing rounds are loaded, as far
                // as the spares go: limit 12, current 5, spare 4 leaves 9 and 0.
                int loaded = Mathf.Min(RW_AmmoSlotsLimit - RW_CurrentAmmo, RW_TotalAmmo);
                RW_CurrentAmmo += loaded;
                RW_TotalAmmo -= loaded;
                UpdateTotalAmmoCount();
            }

            PWBM.Instantiate_RWAmmoSlots(RW_AmmoSlotsLimit, RW_CurrentAmmo);

            if (W_Reload_SFx)
                W_AudioSource.PlayOneShot(W_Reload_SFx);
        }
    }

    #endregion

    #region playerPref

    public void UpdateTotalAmmoCount()
    {
        if (PWBM)
        {
            // The spare count is shown in parentheses, e.g. "(23)". With no HUD manager, nothing
            // is displayed and the PlayerPrefs save is skipped too.
            PWBM.RW_AmmoCount.text = "(" + RW_TotalAmmo + ")";

            if (isPlayerPrefActive)
            {
                PlayerPrefs.SetInt("TotalAmmo_" + PlayerPref_ID, RW_TotalAmmo);
                PlayerPrefs.SetInt("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);
            }
        }
    }

    #endregion

    #region AmmoIncrement

    /// <summary>
    /// Each weapon gets the call and checks it against its own W_ID. Unavailable weapons ignore it,
    /// and only the spare supply grows, not the magazine.
    /// </summary>
    public void AmmoIncrement(int WA_ID, int IncrementAmount)
    {
        if (WA_ID == this.W_ID)
        {
            if (W_IsAvailable)
            {
                RW_TotalAmmo += IncrementAmount;
                UpdateTotalAmmoCount();
            }
        }
    }

    public void SetWeaponAvailability(bool isAvailable)
    {
        // This can run before Awake has filled PS, so the player is looked up again.
        if (!PS)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
            PS = GM.playerObject.GetComponent<PlayerScript>();
        }

        W_IsAvailable = isAvailable;
        PlayerPrefs.SetInt("WeaponID" + W_ID.ToString(), 1);
        PS.ReInitializeWeaponsInventory();
    }

    #endregion

    #region Melee Hit Logic

    void OnTriggerEnter(Collider col)
    {
        // Only targets in TargetTags count, and each hit below also needs PS.meleeHitting, so
        // touching a target while it is false does nothing.
        if (TargetTags.Contains(col.gameObject.tag))
        {
            if (col.gameObject.GetComponent<EnemyAI_Alternate>())
            {
                if (PS.meleeHitting)
                {
                    ApplyMeleeWeaponDamage(col);
                }
            }

            if (col.CompareTag("Car"))
            {
                if (PS.meleeHitting)
                {
                    // The CarScript is taken from the collider's grandparent, so a Car-tagged
                    // collider must sit two levels below it.
                    col.transform.parent.transform.parent.GetComponent<CarScript>().GetHit(5, this.transform, false);
                }
            }


            if (col.gameObject.GetComponent<ResourceCollectionItem>())
            {
                if (PS.meleeHitting)
                {
                    col.gameObject.GetComponent<ResourceCollectionItem>().ApplyHitDamage(transform);
                }
            }
        }
    }
    
    void ApplyMeleeWeaponDamage(Collider col)
    {
        if (col.gameObject.GetComponent<EnemyAI_Alternate>())
        {
            col.gameObject.GetComponent<EnemyAI_Alternate>().SetCanBeHit();
            // Video mode turns blood off by overwriting W_ShowBlood, so it stays off for this
            // weapon afterwards.
            if (GM.GameVideoMode)
                W_ShowBlood = false;
            col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(W_DamageAmount, W_ShowBlood, false);
            W_AudioSource.PlayOneShot(W_SFx);
        }
    }

    public void MeleeWeaponSwingSFx()
    {
    }

    #endregion

    #region Throwable Logic

    public void ThrowProjectile(float _Distance)
    {
        GameObject Projectile_Main = Instantiate(ThrowablePrefab, ThrowableDirection.position, ThrowableDirection.rotation);

        // One throwable is spent and the HUD ring updated before the projectile is launched.
        TW_CurrentAmmo--;
        PWBM.Deplete_TWAmmoSlot(TW_AmmoSlotsLimit, TW_CurrentAmmo);

        // Blades fly straight along the spawn direction at 20.
        if (Projectile_Main.GetComponent<NinjaBlades>())
        {
            Projectile_Main.GetComponent<Rigidbody>().velocity = Projectile_Main.transform.forward * 20f;
        }
        if (Projectile_Main.GetComponent<GenericExplosion>())
        {
            if (Projectile_Main.GetComponent<GenericExplosion>().itemType != GenericExplosion.ItemType.SmokeBomb)
            {
                // Launch speed for a 45-degree arc is sqrt(g*d); 1.5 is taken off the distance
                // first, so 11.5 gives sqrt(98) ≈ 9.9, and 1.5 or less gives 0.
                float Velocity = Mathf.Sqrt((9.8f * Mathf.Max(0, _Distance - 1.5f)) / 1);
                // The direction is tilted 45 degrees up just long enough to read its forward
                // vector, then set back to level for the next throw. Smoke bombs and other prefabs
                // get no push here.
                ThrowableDirection.localRotation = Quaternion.Euler(-45, 0, 0);
                Projectile_Main.GetComponent<Rigidbody>().AddForce(ThrowableDirection.forward * Velocity, ForceMode.Impulse);
                ThrowableDirection.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
    #endregion

}
