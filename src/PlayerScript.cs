/*
 * Drives the player character by tying on-screen buttons, weapon inventories, the Invector
 * top-down controller and the Animator together, and runs two weapon schemes side by side. The
 * older scheme cycles melee, ranged and throwable arrays by index, toggling meshes, buttons and UI
 * sprites. The newer scheme keeps a PlayerWeapons list indexed by CurrentEquippedWeapon and
 * CurrentEquippedThrowableWeapon, builds inventory buttons from it, and switches weapons in
 * coroutines timed by each weapon's holster and draw durations. Attacks (melee, thrown, and
 * takedowns on the target held by saz) lock left-stick input, start a controller animation, and
 * restore input in a matching End method that is called directly or scheduled with Invoke as a
 * fallback. Touching water ramps the "Swim" animator float, and melee attacks stay blocked until
 * that value is back at exactly 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerScript : MonoBehaviour
{
    #region Variables
    public Invector.CharacterController.vTopDownController vtdc; // the variable that handles the movement and the animations of the player

    public PlayerAttackCheck currentMeleeWeapon; // a variable to store the Player Attack Check script in use
    public PlayerWeaponScript currentRangedWeapon; // a variable to store the Player gun script in use
    public PlayerWeaponScript currentThrowWeapon; // a variable to store the latest available PlayerWeaponScript

    /// <summary>
    /// Supplies currentTarget for takedowns and for the AI reset in FixedUpdate,
    /// currentTarget_Dynamic for crate carrying, and interactionType, which decides whether a pick
    /// or drop is allowed.
    /// </summary>
    public SpecialAttackZoneScript saz;

    //Ranged Weapon Variables//
    public bool isGunEquipped;
    public bool isFiring; // variable to check if Player is firing or not
    /// <summary>
    /// Set by SetMeleeHittingTrue/False and cleared in MeleeAttack_End, so it is false once an
    /// attack has finished.
    /// </summary>
    public bool meleeHitting;
    /// <summary>
    /// Guards the new-scheme throw: ThrowBladesFire sets it and ThrowWeaponAttack_End clears it,
    /// while ThrowWeaponAttack_Start and SpecialMeleeAttack refuse to start while it is true.
    /// </summary>
    public bool isAttacking;

   public GameObject Attack_Button; // attack button
    public GameObject SpecialAttack_Button; // special attack button
    public GameObject CrouchButton; // crouching button
    public GameObject switchMelee; // meele switch weapon button
    /// <summary>
    /// Both of its states are used: SetActive follows gun mode in Equip_Unequip_Gun, and
    /// Button.interactable follows whether the older scheme has a ranged weapon selected.
    /// </summary>
    public GameObject FireGun_Butt; // Fire Gun
    public GameObject MeleeAttack_Butt;
    /// <summary>
    /// Only its Button.interactable is changed, by NextThrowableWeapon; it is never hidden.
    /// </summary>
    public GameObject ThrowAttack_Butt;

    //==========================================
    //=============== Weapons ==================
    //==========================================
    public PlayerAttackCheck[] MeleeWeaponMeshes; // an array to store all the Player Attack Check Scripts in the Player
    public PlayerWeaponScript[] RangedWeaponMeshes; // an array to store all the Player Weapon Scripts in the Player
    public PlayerWeaponScript[] ThrowWeaponPrefabs; // an array to store all the Player Weapon Scripts in the Player

    //==========================================
    //========= Weapon Index Variables =========
    //==========================================
    public int currentMeleeIndex; // the iterator for iterating through the MW Array
    /// <summary>
    /// The three indices run one past the equipped slot: 0 means nothing is equipped, and the shown
    /// weapon is array[index - 1].
    /// </summary>
    public int currentRangedWeaponsIndex; // the iterator for iterating through the RW Array
    public int currentThrowWeaponIndex; // the iterator for iterating through the TW Array
    
    //==========================================
    //============= Gun Scan Variables =========
    //==========================================
    public List<GameObject> enemiesInSight; // the enemies in the player's fire zone
    public GameObject DetectionRange; // the player's gun range collider variable
    public GameObject currentFireTarget; // the current enemy the player's Fire Range Script has found registered

    private AudioSource audioSource; // the audio m_source of the player

    private Animator animator; // variable to store the animator component of the Character Model
    /// <summary>
    /// True while a crate is carried (see CratePickDrop); it blocks firing, melee attacks and a
    /// second pick-up.
    /// </summary>
    public bool inDynamicAction;
    public GameObject swim_lineRenderer;
    /// <summary>
    /// Found by GameObject name in Start; its Detail_Section slots 0, 1 and 2 show the melee,
    /// ranged and throwable sprites respectively.
    /// </summary>
    private UIController uicontroller;
    public GameManager gm;
    /// <summary>
    /// Taken from uicontroller in Start; owns the WS_MR_IC and WS_T_IC button containers that
    /// InitializeWeaponsInventory fills.
    /// </summary>
    private PlayerWeaponButtonManager PWBM;

    #region NewWeaponSystem
    /// <summary>
    /// Cached in Start and used for all the distance, facing and movement math below.
    /// </summary>
    private Transform _transform;

    [Header("========== NEW WEAPON SYSTEM ==========")]
    public List<PlayerWeaponObject> PlayerWeapons; // list to store all the weapons availables in the scene
    /// <summary>
    /// Used directly as a PlayerWeapons index; WS_Switch_MeleeRanged assigns the button's ID to it,
    /// so weapon IDs must match their positions in the list.
    /// </summary>
    public int CurrentEquippedWeapon; // holder to store the curent weapon
    /// <summary>
    /// Same indexing rule as CurrentEquippedWeapon, set by WS_Switch_Throwable.
    /// </summary>
    public int CurrentEquippedThrowableWeapon; // holder to store the curent weapon
    /// <summary>
    /// Changed only through W_PlayerCanShoot; while it is false, W_UseRangedWeapon ignores both
    /// press and release.
    /// </summary>
    public bool CanShoot;
    /// <summary>
    /// Overwritten in Start with the Animator's chest bone; while target is set, LateUpdate aims it
    /// at target and then adds Offset as an extra local rotation.
    /// </summary>
    public Transform chest;
    public Transform target;
    public Vector3 Offset;

    /// <summary>
    /// Mirrors the Animator's "Swim" float while the swim coroutines run; MeleeAttack_Start
    /// proceeds only when it is exactly 0.
    /// </summary>
    private float swimAnimatorValue;
    #endregion

    #endregion Variables

    /// <summary>
    /// Unlocks each weapon whose PlayerPrefs key "WeaponID" plus its list position holds 1. A
    /// missing key reads as 0, so this only ever unlocks and never locks. Start calls it after the
    /// inventory buttons are built.
    /// </summary>
    public void LoadSaveWeapons()
    {
        for (int i = 0; i < PlayerWeapons.Count; i++)
        {
            // The key is built from the list position i, not from W_ID.
            if (PlayerPrefs.GetInt("WeaponID" + i, 0) == 1)
                PlayerWeapons[i].SetWeaponAvailability(true);
        }
    }

    /// <summary>
    /// Upper bound for the nearest-enemy search in CheckDistance. It is reset to 100 after each
    /// search and when firing stops, so an enemy 100 or more units away is never picked.
    /// </summary>
    public float closestDistance = 100f;
    /// <summary>
    /// Calls OnItemButtonPressedButNotPressed on the first button of the melee/ranged inventory;
    /// the container must hold at least one button.
    /// </summary>
    public void ResetPlayerWeaponSystem()
    {
        PlayerWeaponButtonManager.PWBM_Instance.WS_MR_IC.ItemButtons[0].OnItemButtonPressedButNotPressed();
    }

    /// <summary>
    /// index is a button position in WS_MR_IC. That container only gets hand-to-hand, melee and
    /// ranged entries, so the position need not equal a PlayerWeapons index. An index past the end
    /// does nothing; callers must not pass a negative one.
    /// </summary>
    public void SelectWeapon(int index)
    {
        if (index < PlayerWeaponButtonManager.PWBM_Instance.WS_MR_IC.ItemButtons.Count)
        {
            PlayerWeaponButtonManager.PWBM_Instance.WS_MR_IC.ItemButtons[index].OnItemButtonPressedButNotPressed(); ;
        }
    }

    /// <summary>
    /// Order matters: the components and scene objects must be cached before the inventory is
    /// built, and LoadSaveWeapons marks saved weapons available before ReInitializeWS, scheduled
    /// 0.5 seconds later, decides which buttons to show.
    /// </summary>
    void Start()
    {
        vtdc = GetComponent<Invector.CharacterController.vTopDownController>();
        
        // we keep the reference to the AudioSource component in audio 
        audioSource = GetComponent<AudioSource>();

        animator = GetComponent<Animator>(); // the reference to the player animator is stored in the variable

        // Scene objects named exactly "UIController" and "GameManager" must exist, or GetComponent
        // is called on null.
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        _transform = transform;

        Cursor.visible = true;

        // Must be read after uicontroller is found and before InitializeWeaponsInventory uses
        // PWBM.
        PWBM = uicontroller.PWBM;

        // Needs a humanoid avatar on this Animator to return the chest bone.
        chest = animator.GetBoneTransform(HumanBodyBones.Chest);

        InitializeWeaponsInventory();
        LoadSaveWeapons();
    }

    /// <summary>
    /// Runs after the Animator has posed the skeleton for the frame, so the chest aim overrides the
    /// animation pose instead of being overwritten by it.
    /// </summary>
    void LateUpdate()
    {
        if (target)
        {
            chest.LookAt(target.position);
            // Right-multiplying applies Offset in the bone's own axes after LookAt; for example,
            // Offset (0, 30, 0) turns the chest a further 30 degrees about its local up.
            chest.rotation *= Quaternion.Euler(Offset);
        }
    }

    /// <summary>
    /// When the player is dead and the takedown target is still alive, restarts that enemy's
    /// detection reset on every physics step. The target must carry both HealthManager and
    /// EnemyAI_Alternate.
    /// </summary>
    void FixedUpdate()
    {
        if (saz.currentTarget && vtdc.currentHealth <= 0 && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            // Started by name on the enemy's own component, so it runs on that enemy and the name
            // must match a coroutine there.
            saz.currentTarget.GetComponent<EnemyAI_Alternate>().StartCoroutine("ResetDetection");
        }
    }

    #region WeaponChange
    /// <summary>
    /// Advances to the next available ranged weapon and recurses past unavailable ones; after the
    /// last slot it unequips all guns and resets to 0. Example with availability [no, yes, no] and
    /// index 0: the first call checks slot 0, recurses, and equips slot 1 with the index at 2. The
    /// next call checks slot 2, recurses, reaches index 3 == Length and unequips.
    /// </summary>
    public void NextRangedWeapon()
    {
        if (currentRangedWeaponsIndex < RangedWeaponMeshes.Length)
        {
            currentRangedWeaponsIndex++;
            if (RangedWeaponMeshes[currentRangedWeaponsIndex - 1].isAvailable)
            {
                // Skips re-equipping when this slot's weapon is already current; the index still
                // advances.
                if (currentRangedWeapon != RangedWeaponMeshes[currentRangedWeaponsIndex - 1] || currentRangedWeapon == null)
                {
                    // Sets every Weapon to "Inactive" in the List so that it does not
                    // duplicate players weapons
                    foreach (PlayerWeaponScript r in RangedWeaponMeshes)
                    {
                        r.gameObject.SetActive(false);
                    }

                    // Disables the Melee Weapons
                    if (currentMeleeWeapon)
                    {
                        // Equipping a gun drops any melee weapon: its mesh and button are hidden,
                        // the generic attack button returns, and the melee cycle restarts from 0.
                        currentMeleeWeapon.gameObject.SetActive(false);

                        MeleeAttack_Butt.SetActive(false);
                        Attack_Button.SetActive(true);

                        currentMeleeIndex = 0;
                        currentMeleeWeapon = null;
                        uicontroller.Detail_Section[0].sprite = uicontroller.noWeaponImage;
                    }
                    // Goes to the next gun in the List
                    RangedWeaponMeshes[currentRangedWeaponsIndex - 1].gameObject.SetActive(true);
                    currentRangedWeapon = RangedWeaponMeshes[currentRangedWeaponsIndex - 1];

                    FireGun_Butt.GetComponent<Button>().interactable = true;

                    // The ammo text shows the newly selected gun's roundLeft.
                    uicontroller.gunAmmo_Count_UI.text = RangedWeaponMeshes[currentRangedWeaponsIndex - 1].roundLeft.ToString();

                    uicontroller.Detail_Section[1].sprite = currentRangedWeapon.weaponSprite;
                }
            }
            else
            {
                NextRangedWeapon();
            }

        }
        else
        {
            //Sets all Weapons to "Inactive" so that it does not
            //duplicate players weapons
            foreach (PlayerWeaponScript r in RangedWeaponMeshes)
            {
                r.gameObject.SetActive(false);
            }

            // The generic attack button comes back only when no melee weapon is held, because a
            // held melee weapon uses MeleeAttack_Butt.
            if (!currentMeleeWeapon)
            {
                Attack_Button.SetActive(true);
            }

            FireGun_Butt.GetComponent<Button>().interactable = false;

            currentRangedWeapon = null;
            // Resetting to 0 makes the next call start again at slot 0, so the cycle wraps through
            // an empty state.
            currentRangedWeaponsIndex = 0;

            uicontroller.gunAmmo_Count_UI.text = "0";
            uicontroller.Detail_Section[1].sprite = uicontroller.noWeaponImage;
        }
    }

    /// <summary>
    /// Same cycle as NextRangedWeapon over MeleeWeaponMeshes. Picking a melee weapon hides
    /// Attack_Button and drops any gun; running past the end shows Attack_Button again with no
    /// melee weapon held.
    /// </summary>
    public void NextMeleeWeapon()
    {
        if (currentMeleeIndex < MeleeWeaponMeshes.Length)
        {
            currentMeleeIndex++;
            if (MeleeWeaponMeshes[currentMeleeIndex - 1].isAvailable)
            {
                if (currentMeleeWeapon != MeleeWeaponMeshes[currentMeleeIndex - 1] || currentMeleeWeapon == null)
                {
                    //Sets all Weapons to "Inactive" so that it does not
                    //duplicate players weapons
                    foreach (PlayerAttackCheck r in MeleeWeaponMeshes)
                    {
                        r.gameObject.SetActive(false);
                    }

                    // Disable Fire Attack
                    Attack_Button.SetActive(false);

                    // Disable any ranged attacks
                    if (currentRangedWeapon)
                    {
                        currentRangedWeapon.gameObject.SetActive(false);


                        FireGun_Butt.GetComponent<Button>().interactable = false;

                        currentRangedWeapon = null;
                        currentRangedWeaponsIndex = 0;

                        uicontroller.gunAmmo_Count_UI.text = "0";
                        uicontroller.Detail_Section[1].sprite = uicontroller.noWeaponImage;
                    }

                    //Goes to the next gun in the List.
                    MeleeWeaponMeshes[currentMeleeIndex - 1].gameObject.SetActive(true);
                    MeleeAttack_Butt.SetActive(true);
                    currentMeleeWeapon = MeleeWeaponMeshes[currentMeleeIndex - 1];

                    uicontroller.Detail_Section[0].sprite = currentMeleeWeapon.weaponSprite;
                }
            }
            else
            {
                NextMeleeWeapon();
            }
        }

        //WHEN THERE ARE NO WEAPONS
        else
        {
            //Sets all Weapons to "Inactive" so that it does not
            //duplicate players weapons
            foreach (PlayerAttackCheck r in MeleeWeaponMeshes)
            {
                r.gameObject.SetActive(false);
            }
            Attack_Button.SetActive(true);
            MeleeAttack_Butt.SetActive(false);

            currentMeleeWeapon = null;
            currentMeleeIndex = 0;

            uicontroller.Detail_Section[0].sprite = uicontroller.noWeaponImage;
        }
    }

    /// <summary>
    /// Cycles ThrowWeaponPrefabs in the same way but touches neither the melee nor the ranged
    /// selection, so a throwable can be held alongside either.
    /// </summary>
    public void NextThrowableWeapon()
    {
        if (currentThrowWeaponIndex < ThrowWeaponPrefabs.Length)
        {
            currentThrowWeaponIndex++;
            if (ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].isAvailable)
            {
                if (currentThrowWeapon != ThrowWeaponPrefabs[currentThrowWeaponIndex - 1] || currentThrowWeapon == null)
                {
                    //Sets all Weapons to "Inactive" so that it does not
                    //duplicate players weapons
                    foreach (PlayerWeaponScript r in ThrowWeaponPrefabs)
                    {
                        r.gameObject.SetActive(false);
                    }

                    //Goes to the next gun in the List.
                    ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].gameObject.SetActive(true);
                    currentThrowWeapon = ThrowWeaponPrefabs[currentThrowWeaponIndex - 1];

                    // We set the Throwing attack button (Button to perform the attack)
                    ThrowAttack_Butt.GetComponent<Button>().interactable = true;

                    uicontroller.Detail_Section[2].sprite = currentThrowWeapon.weaponSprite;
                    // The count text shows the selected throwable's roundLeft.
                    uicontroller.throw_Count_UI.text = ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].roundLeft.ToString();
                }
            }
            else
            {
                NextThrowableWeapon();
            }
        }
        else
        {
            //Sets all Weapons to "Inactive" so that it does not
            //duplicate players weapons
            foreach (PlayerWeaponScript r in ThrowWeaponPrefabs)
            {
                r.gameObject.SetActive(false);
            }

            ThrowAttack_Butt.GetComponent<Button>().interactable = false;
            uicontroller.throw_Count_UI.text = "0";

            currentThrowWeapon = null;
            currentThrowWeaponIndex = 0;
            
            uicontroller.Detail_Section[2].sprite = uicontroller.noWeaponImage;
        }
    }
    #endregion

    #region MeleeWeaponSystem
    /// <summary>
    /// Toggles gun mode. Turning it on hides the melee, special and crouch controls, shows
    /// FireGun_Butt and RangedWeaponMeshes[0], and clears crouch; turning it off restores those
    /// buttons and hides slot 0. It always uses slot 0 whatever currentRangedWeaponsIndex holds,
    /// leaves currentRangedWeapon unchanged, and needs the array to be non-empty.
    /// </summary>
    public void Equip_Unequip_Gun()
    {
        if (!isGunEquipped)
        {
            isGunEquipped = true;

            SpecialAttack_Button.SetActive(false);
            Attack_Button.SetActive(false);
            switchMelee.SetActive(false);

            // We disable the Melee Attack, so that it does not invterfere with the Ranged Attack
            for (int i = 0; i < MeleeWeaponMeshes.Length; i++)
            {
                MeleeWeaponMeshes[i].gameObject.SetActive(false);
            }
            MeleeAttack_Butt.SetActive(false);

            // Enables the fiiring gun so that the player can use it accordingly
            FireGun_Butt.SetActive(true);

            // Disables the crouch button
            CrouchButton.SetActive(false);

            // To Enable the hovering gun effect
            RangedWeaponMeshes[0].gameObject.SetActive(true);

            // Forces the Player to stop crouching
            vtdc.crouch = false;
        }
        else if (isGunEquipped)
        {
            isGunEquipped = false;

            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            switchMelee.SetActive(true);

            // Sets the Current Melee attack to none
            currentMeleeIndex = 0;

            // Disables the Firing Gun from the Controls
            FireGun_Butt.SetActive(false);

            // Disables the hovering gun
            RangedWeaponMeshes[0].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the nearest living enemy below closestDistance as currentFireTarget and drops dead
    /// ones from enemiesInSight. Looping over a ToArray copy lets the list shrink mid-loop.
    /// Example: living enemies at 12 and 7 units pick the 7-unit one. If no living enemy is under
    /// 100, currentFireTarget keeps its earlier value. Every entry needs an EnemyAI_Alternate.
    /// </summary>
    public void CheckDistance()
    {
        foreach (GameObject thisobject in enemiesInSight.ToArray())
        {
            if (!thisobject.GetComponent<EnemyAI_Alternate>().isDead)
            {
                float distance = Vector3.Distance(thisobject.transform.position, _transform.position);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    currentFireTarget = thisobject;
                }
            }
            else
            {
                enemiesInSight.RemoveAt(enemiesInSight.IndexOf(thisobject));
                // A dead enemy is no longer a target; a living one picked in this loop stays.
                if (currentFireTarget == thisobject)
                {
                    currentFireTarget = null;
                }
            }
        }

        // Resetting the bound makes the next search start fresh, instead of accepting only enemies
        // closer than this pick.
        closestDistance = 100f;
    }

    /// <summary>
    /// Fire start for the older scheme: it needs a selected ranged weapon and no carried crate, and
    /// passes that weapon's shoot animation ID to the controller.
    /// </summary>
    public void Firing()
    {
        if (!inDynamicAction && currentRangedWeapon)
        {
            isFiring = true;
            vtdc.SetFiringStart(currentRangedWeapon.WeaponShootAnim_ID);
        }
    }

    /// <summary>
    /// Clears the aim target and the search bound, then resets WeaponShootID to 0 directly on the
    /// Animator after the controller stops firing.
    /// </summary>
    public void StopFiring()
    {
        isFiring = false;
        closestDistance = 100f;
        currentFireTarget = null;

        vtdc.SetFiringStop();
        animator.SetInteger("WeaponShootID", 0);
    }

    public void WeaponFire()
    {
        if (currentRangedWeapon)
        {
            currentRangedWeapon.Fire();
        }
    }

    /// <summary>
    /// Uses the distance to currentFireTarget as the throw distance, or 10 with no target. Nothing
    /// happens without a throwable or with no rounds left.
    /// </summary>
    public void WeaponThrow()
    {
        if (currentThrowWeapon && currentThrowWeapon.roundLeft > 0)
        {
            currentThrowWeapon.ThrowBladeAttack(currentFireTarget ? Vector3.Distance(currentFireTarget.transform.position, _transform.position) : 10);
        }
    }
    #endregion
    /// <summary>
    /// New-scheme throw at the target's distance, or 10 with no target. The first call after
    /// ThrowWeaponAttack_End throws; later calls do nothing until that method clears isAttacking.
    /// </summary>
    public void ThrowBladesFire()
    {
        if (!isAttacking)
        {
            isAttacking = true;

            if (currentFireTarget)
            {
                PlayerWeapons[CurrentEquippedThrowableWeapon].ThrowProjectile(Vector3.Distance(currentFireTarget.transform.position, _transform.position));
            }
            else
            {
                PlayerWeapons[CurrentEquippedThrowableWeapon].ThrowProjectile(10);
            }
        }
    }
    /// <summary>
    /// Starts the throw animation only from the "Free Movement" or "Free Crouch" state of layer 0
    /// and only with ammo left. It locks left-stick movement and schedules ThrowWeaponAttack_End
    /// after 2 seconds. isAttacking is not set here but when ThrowBladesFire runs.
    /// </summary>
    public void ThrowWeaponAttack_Start()
    {
        if (!isAttacking && PlayerWeapons[CurrentEquippedThrowableWeapon].TW_CurrentAmmo > 0)
        {
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput = false;
                vtdc.ThrowBladesAnimationStart(PlayerWeapons[CurrentEquippedThrowableWeapon].W_ThrowAttackID);
                Invoke(nameof(ThrowWeaponAttack_End), 2f);
            }
        }
    }
    /// <summary>
    /// Cancelling first means that, whether this runs directly or through the Invoke, a pending
    /// timed call cannot end a later throw.
    /// </summary>
    public void ThrowWeaponAttack_End()
    {
        CancelInvoke(nameof(ThrowWeaponAttack_End));
        isAttacking = false;

        vtdc.ThrowBladesAnimationEnd();
        vtdc.receiveLeftStickInput = true;
    }

    /// <summary>
    /// Needs the player alive and a current target in saz, then chooses between the two takedowns
    /// by comparing facing.
    /// </summary>
    public void SpecialAttack()
    {
        if (vtdc.currentHealth > 0 && saz.currentTarget)
        {
            _transform.LookAt(saz.currentTarget.transform);
            // The player has just turned to face the target, so this compares the two yaw values,
            // wrapping at 0/360 degrees. A target yaw within 90 degrees of the player's means the
            // target is facing away, which gives a knockout from behind; otherwise a counter
            // takedown is used.
            if (Mathf.Abs(Mathf.DeltaAngle(_transform.localEulerAngles.y, saz.currentTarget.transform.localEulerAngles.y)) <= 90)
            {
                // Example: player yaw 350 and target yaw 20 give a DeltaAngle of 30, within 90, so
                // the knockout runs; a target yaw of 200 gives -150 and the counter runs.
                KnockOutAttackStart();
            }
            else
            {
                CounterKnockOutAttack();
            }
        }
    }

    /// <summary>
    /// Needs a living target and the player in "Free Movement" or "Free Crouch". It turns both
    /// characters to face each other, spins the target to face away, closes the gap, strips the
    /// target's AI, movement and physics, plays its knockout animation, and schedules
    /// KnockOutAttackEnd after 5 seconds.
    /// </summary>
    public void KnockOutAttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput = false;

                _transform.LookAt(saz.currentTarget.transform);
                saz.currentTarget.transform.LookAt(_transform);
                // Subtracting 180 after LookAt leaves the target facing directly away from the
                // player.
                saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);

                if (saz.currentTarget.transform.Find("EnemyVision"))
                {
                    saz.currentTarget.transform.Find("EnemyVision").gameObject.SetActive(false);
                }

                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    // Moves along the player's forward by the ground-plane distance (y dropped)
                    // minus 0.6, stopping 0.6 units short of the target. Example: a target 2.6
                    // units away horizontally moves the player 2 units. This uses localPosition,
                    // so it matches world distance only when both objects share a parent space.
                    _transform.Translate(0, 0, Vector3.Distance(new Vector3(_transform.localPosition.x, 0, _transform.localPosition.z), new Vector3(saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - 0.6f);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    // The crouch branch uses the same 0.6 gap as the standing one.
                    _transform.Translate(0, 0, Vector3.Distance(new Vector3(_transform.localPosition.x, 0, _transform.localPosition.z), new Vector3(saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - 0.6f);
                }

                // The agent is halted, and the components below are destroyed rather than
                // disabled, so this enemy keeps no movement, collision or rigidbody physics
                // afterwards.
                saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;

                Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                // Root motion is turned off so the knockout animation plays in place instead of
                // moving the target.
                saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
                saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutAnim1");

                vtdc.SetKnockoutStart();
                Invoke(nameof(KnockOutAttackEnd), 5f);
            }
        }
    }

    /// <summary>
    /// Clearing saz.currentTarget stops FixedUpdate and SpecialAttack from acting on the
    /// knocked-out enemy again.
    /// </summary>
    public void KnockOutAttackEnd()
    {
        vtdc.SetKnockoutEnd();
        vtdc.receiveLeftStickInput = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Always uses the first counter variant; CounterKnockOutAttack2Start runs only when something
    /// calls it directly.
    /// </summary>
    public void CounterKnockOutAttack()
    {
        CounterKnockOutAttack1Start();
    }

    /// <summary>
    /// Same steps as KnockOutAttackStart, but the target is turned only 30 degrees off facing the
    /// player, and the gap uses full 3D distance. It closes to 0.5932034 units standing or 0.3
    /// crouched, cross-fades the target's animation over 0.3 seconds and ends after 3 seconds.
    /// </summary>
    public void CounterKnockOutAttack1Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput = false;

                _transform.LookAt(saz.currentTarget.transform);
                saz.currentTarget.transform.LookAt(_transform);
                saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30, saz.currentTarget.transform.localEulerAngles.z);
                if (saz.currentTarget.transform.Find("EnemyVision"))
                {
                    saz.currentTarget.transform.Find("EnemyVision").gameObject.SetActive(false);
                }
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    // The distance includes height. Example: a level target 2 units away moves the
                    // player about 1.41 units.
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 0.5932034f);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
                }

                saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;

                Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
                saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1", 0.3f);

                vtdc.SetCounterKnockoutStart();
                Invoke(nameof(CounterKnockOutAttack1End), 3f);

            }
        }
    }

    public void CounterKnockOutAttack1End()
    {
        vtdc.SetCounterKnockoutEnd();
        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }
    /// <summary>
    /// The target gets no extra yaw, so it keeps facing the player, and "EnemyVisionFront" is
    /// hidden instead. The player closes to 1 unit standing or 0.8 crouched, the animation snaps in
    /// with a zero cross-fade, and the attack ends after 2 seconds.
    /// </summary>
    public void CounterKnockOutAttack2Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput = false;
                _transform.LookAt(saz.currentTarget.transform);
                saz.currentTarget.transform.LookAt(_transform);
                if (saz.currentTarget.transform.Find("EnemyVisionFront"))
                {
                    saz.currentTarget.transform.Find("EnemyVisionFront").gameObject.SetActive(false);
                }
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 1);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
                }

                saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;

                Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
                saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1", 0.0f);

                vtdc.SetCounterKnockout2Start();
                Invoke(nameof(CounterKnockOutAttack2End), 2f);
            }
        }
    }

    public void CounterKnockOutAttack2End()
    {
        vtdc.SetCounterKnockout2End();
        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Melee entry point: it needs the player alive and no throw in progress.
    /// </summary>
    public void SpecialMeleeAttack()
    {
        if (vtdc.currentHealth > 0 && !isAttacking)
        {
            MeleeAttack_Start();
        }
    }
    /// <summary>
    /// Refused while swimming (swim value not exactly 0) or carrying a crate. CheckDistance runs
    /// first, so currentFireTarget is refreshed even when the animator state then blocks the
    /// attack. The "AttackB" state is accepted as well, so a new attack can start during one
    /// already playing.
    /// </summary>
    public void MeleeAttack_Start()
    {
        if (swimAnimatorValue == 0 && !inDynamicAction)
        {
            CheckDistance();

            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch") || animator.GetCurrentAnimatorStateInfo(0).IsName("AttackB"))
            {
                vtdc.receiveLeftStickInput = false;
                // The equipped weapon's melee attack ID selects the attack animation.
                vtdc.SetMeleeAttack_Start(PlayerWeapons[CurrentEquippedWeapon].W_MeleeAttackID);
                // A fixed 2-second fallback end; MeleeAttack_End cancels it when the attack ends
                // earlier, and a new attack replaces the one still pending.
                CancelInvoke(nameof(MeleeAttack_End));
                Invoke(nameof(MeleeAttack_End), 2f);
            }
        }
    }

    /// <summary>
    /// Releases movement and clears meleeHitting. The CancelInvoke means a direct call and the
    /// 2-second timer end the attack only once.
    /// </summary>
    public void MeleeAttack_End()
    {
        CancelInvoke(nameof(MeleeAttack_End));

        meleeHitting = false;

        vtdc.SetMeleeAttack_End();
        vtdc.receiveLeftStickInput = true;
    }

    public void SetMeleeHittingTrue()
    {
        if (!meleeHitting)
        {
            meleeHitting = true;
        }
    }

    public void SetMeleeHittingFalse()
    {
        if (meleeHitting)
        {
            meleeHitting = false;
        }
    }

    /// <summary>
    /// A "blockedArea" collision shows the blocked-area message with that object's name as its
    /// text. A "Water" collision clears crouch and ramps the swim blend towards 1. Both swim
    /// coroutines are stopped first, so only one ramp runs at a time.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("blockedArea"))
        {
            uicontroller.blockedAreaText.SetActive(true);
            // The message object needs a child named "Text" with a Text component.
            uicontroller.blockedAreaText.transform.Find("Text").GetComponent<Text>().text = col.gameObject.name;
        }

        if (col.gameObject.CompareTag("Water"))
        {
            vtdc.crouch = false;
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            StartCoroutine("SetSwimTo1");
        }
    }
    /// <summary>
    /// Mirrors the enter handler: it hides the message, empties its text, and ramps the swim blend
    /// back towards 0.
    /// </summary>
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.CompareTag("blockedArea"))
        {
            uicontroller.blockedAreaText.SetActive(false);
            uicontroller.blockedAreaText.transform.Find("Text").GetComponent<Text>().text = string.Empty;
        }

        if (col.gameObject.CompareTag("Water"))
        {
            vtdc.crouch = false;
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            StartCoroutine("SetSwimTo0");
        }
    }

   /// <summary>
   /// Starts from the Animator's current value, so an interrupted ramp resumes where it stopped. It
   /// adds 0.1 per wait, and float sums can pass 1, which the final clamp corrects. Example: from
   /// 0.35 the steps go 0.45 through 1.05, then clamp to 1.
   /// </summary>
   private IEnumerator SetSwimTo1()
    {
        swimAnimatorValue = animator.GetFloat("Swim");
        
        
        while (swimAnimatorValue < 1)
        {
            // Resumes on a later frame, so the ramp advances at most one step per frame.
            yield return new WaitForSeconds(0.01f);
            swimAnimatorValue += 0.1f;
            animator.SetFloat("Swim", swimAnimatorValue);

            // Applied on each step, so entering water also ends the walk-only mode set while
            // carrying a crate.
            vtdc.isWalkOnly = false;
        }

        if (swimAnimatorValue > 1)
        {
            swimAnimatorValue = 1;
            animator.SetFloat("Swim", swimAnimatorValue);
        }
    }

   /// <summary>
   /// Same ramp downwards. The loop runs until the value is at or below 0 and the clamp lifts a
   /// negative result to 0, so a completed ramp ends at exactly 0, which MeleeAttack_Start needs.
   /// </summary>
   private IEnumerator SetSwimTo0()
    {
        swimAnimatorValue = animator.GetFloat("Swim");


        while (swimAnimatorValue > 0)
        {
            yield return new WaitForSeconds(0.01f);
            swimAnimatorValue -= 0.1f;
            animator.SetFloat("Swim", swimAnimatorValue);
        }

        if (swimAnimatorValue < 0)
        {
            swimAnimatorValue = 0;
            animator.SetFloat("Swim", swimAnimatorValue);
        }
    }

    /// <summary>
    /// One button toggles the crate. It picks up when not carrying, not crouched and the zone
    /// allows picking, and drops when carrying and the zone still allows picking. Crouched and
    /// empty-handed does nothing.
    /// </summary>
    public void DynamicActionButton()
    {
        if (!inDynamicAction && !vtdc.crouch)
        {
            if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
            {
                CratePickDrop(true);
            }
        }
        else
        {
            if (inDynamicAction && saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
            {
                CratePickDrop(false);
            }
        }
    }

    /// <summary>
    /// Picking parents the crate to the player at (0, 1.5, 0.2), tilted -12 degrees about x, with
    /// the carry animation and walk-only movement. Dropping undoes these and leaves the crate where
    /// it is. The drop acts on saz.currentTarget_Dynamic at that moment, so that must still be the
    /// carried crate.
    /// </summary>
    private void CratePickDrop(bool isPicked)
    {
        if (isPicked)
        {
            // Making it kinematic with its collider off stops the parented crate from being driven
            // by physics or colliding with the player.
            saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = true;
            saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = false;
            saz.currentTarget_Dynamic.transform.parent = _transform;
            saz.currentTarget_Dynamic.transform.localPosition = new Vector3(0, 1.5f, 0.2f);
            saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler(-12, 0, 0);
            inDynamicAction = true;
            animator.SetBool("InDynamicAction", true);
            animator.SetFloat("PickCrate", 1);

            vtdc.isWalkOnly = true;
        }
        else
        {
            saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = false;
            saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = true;
            saz.currentTarget_Dynamic.transform.parent = null;
            inDynamicAction = false;
            animator.SetBool("InDynamicAction", false);
            animator.SetFloat("PickCrate", 0);

            vtdc.isWalkOnly = false;
        }
    }


    #region TriggerAreaCode
    //INFO - OLDER SCRIPT FOR TRIGGERING AREAS
    void OnTriggerEnter(Collider col)
    {
        // Stores the old-style trigger area the player entered on the GameManager. Leaving any
        // such trigger clears it, even if another one is still overlapping.
        if (col.GetComponent<TriggerActionScript_Old>())
        {
            gm.currentAreaOfBreak = col.GetComponent<TriggerActionScript_Old>();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<TriggerActionScript_Old>())
        {
            gm.currentAreaOfBreak = null;
        }
    }
    #endregion

    #region NEW WEAPON SYSTEM
    /// <summary>
    /// Builds an inventory button for each weapon in PlayerWeapons order, available or not, then
    /// schedules ReInitializeWeaponsInventory to show only the available ones.
    /// </summary>
    public void InitializeWeaponsInventory()
    {
        for (int i = 0; i < PlayerWeapons.Count; i++)
        {
            // Fists get a button in both the melee/ranged and throwable inventories, each
            // tagged with its hand-to-hand type. Other weapons get a button in one inventory only.
            if (PlayerWeapons[i].W_Type == PlayerWeaponObject.WeaponType.HandToHand)
            {
                PWBM.WS_MR_IC.AddItemButton(PlayerWeapons[i].W_ID, PlayerWeapons[i].W_Icon, PlayerWeapons[i].W_Type, PWBM.WS_ItemButtonPrefab, WS_InventoryItem.HandToHandType.HH_MeleeRanged, PlayerWeapons[i]);
                PWBM.WS_T_IC.AddItemButton(PlayerWeapons[i].W_ID, PlayerWeapons[i].W_Icon, PlayerWeapons[i].W_Type, PWBM.WS_ItemButtonPrefab, WS_InventoryItem.HandToHandType.HH_Throwable, PlayerWeapons[i]);
            }
            else if (PlayerWeapons[i].W_Type == PlayerWeaponObject.WeaponType.MeleeWeapon || PlayerWeapons[i].W_Type == PlayerWeaponObject.WeaponType.RangedWeapon)
            {
                PWBM.WS_MR_IC.AddItemButton(PlayerWeapons[i].W_ID, PlayerWeapons[i].W_Icon, PlayerWeapons[i].W_Type, PWBM.WS_ItemButtonPrefab, WS_InventoryItem.HandToHandType.None, PlayerWeapons[i]);
            }
            else if (PlayerWeapons[i].W_Type == PlayerWeaponObject.WeaponType.ThrowableWeapon)
            {
                PWBM.WS_T_IC.AddItemButton(PlayerWeapons[i].W_ID, PlayerWeapons[i].W_Icon, PlayerWeapons[i].W_Type, PWBM.WS_ItemButtonPrefab, WS_InventoryItem.HandToHandType.None, PlayerWeapons[i]);
            }
        }

        // The delay lets LoadSaveWeapons, which Start calls right after this, mark saved weapons
        // available before visibility is decided.
        Invoke(nameof(ReInitializeWeaponsInventory), 0.5f);
    }

    public void ReInitializeWeaponsInventory()
    {
        StartCoroutine(ReInitializeWS());
    }
    /// <summary>
    /// In both containers, shows each button whose weapon is available and hides the rest. After
    /// 0.2 seconds it highlights the equipped melee/ranged and throwable weapons through
    /// SetSelectionUI.
    /// </summary>
    private IEnumerator ReInitializeWS()
    {
        for (int i = 0; i < PWBM.WS_MR_IC.ItemButtons.Count; i++)
        {
            if (PWBM.WS_MR_IC.ItemButtons[i].PWO.W_IsAvailable)
            {
                PWBM.WS_MR_IC.ItemButtons[i].gameObject.SetActive(true);
            }
            else
            {
                PWBM.WS_MR_IC.ItemButtons[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < PWBM.WS_T_IC.ItemButtons.Count; i++)
        {
            if (PWBM.WS_T_IC.ItemButtons[i].PWO.W_IsAvailable)
            {
                PWBM.WS_T_IC.ItemButtons[i].gameObject.SetActive(true);
            }
            else
            {
                PWBM.WS_T_IC.ItemButtons[i].gameObject.SetActive(false);
            }
        }

        yield return new WaitForSeconds(0.2f);

        // Fists are highlighted through their hand-to-hand button; every other weapon uses
        // its own inventory button.
        if (PlayerWeapons[CurrentEquippedWeapon].W_Type == PlayerWeaponObject.WeaponType.HandToHand)
        {
            PWBM.SetSelectionUI(PlayerWeapons[CurrentEquippedWeapon].W_Type, PlayerWeapons[CurrentEquippedWeapon].W_HH_MR_InventoryButton.HH_Type, PlayerWeapons[CurrentEquippedWeapon].W_HH_MR_InventoryButton.gameObject.GetComponent<RectTransform>(), false);
            
        }
        else
        {
            PWBM.SetSelectionUI(PlayerWeapons[CurrentEquippedWeapon].W_Type, PlayerWeapons[CurrentEquippedWeapon].W_MRT_InventoryButton.HH_Type, PlayerWeapons[CurrentEquippedWeapon].W_MRT_InventoryButton.gameObject.GetComponent<RectTransform>(), false);
        }
        if (PlayerWeapons[CurrentEquippedThrowableWeapon].W_Type == PlayerWeaponObject.WeaponType.HandToHand)
        {
            PWBM.SetSelectionUI(PlayerWeapons[CurrentEquippedThrowableWeapon].W_Type, PlayerWeapons[CurrentEquippedThrowableWeapon].W_HH_T_InventoryButton.HH_Type, PlayerWeapons[CurrentEquippedThrowableWeapon].W_HH_T_InventoryButton.gameObject.GetComponent<RectTransform>(), false);
            
        }
        else
        {
            PWBM.SetSelectionUI(PlayerWeapons[CurrentEquippedThrowableWeapon].W_Type, PlayerWeapons[CurrentEquippedThrowableWeapon].W_MRT_InventoryButton.HH_Type, PlayerWeapons[CurrentEquippedThrowableWeapon].W_MRT_InventoryButton.gameObject.GetComponent<RectTransform>(), false);
        }
    }

    /// <summary>
    /// Routes a button press. Hand-to-hand weapons are routed by the button's hand-to-hand type
    /// because fists have a button in both inventories; other weapons are routed by weapon type.
    /// Any other combination is ignored.
    /// </summary>
    public void WS_SwitchInventoryWeapon(int _ID, PlayerWeaponObject.WeaponType _WType, WS_InventoryItem.HandToHandType _HHType)
    {
        if (_WType == PlayerWeaponObject.WeaponType.HandToHand)
        {
            if (_HHType == WS_InventoryItem.HandToHandType.HH_MeleeRanged)
            {
                StartCoroutine(WS_Switch_MeleeRanged(_ID));
            }
            else if (_HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
            {
                StartCoroutine(WS_Switch_Throwable(_ID));
            }
        }
        else
        {
            if(_WType == PlayerWeaponObject.WeaponType.MeleeWeapon || _WType == PlayerWeaponObject.WeaponType.RangedWeapon)
            {
                StartCoroutine(WS_Switch_MeleeRanged(_ID));
            }
            else if(_WType == PlayerWeaponObject.WeaponType.ThrowableWeapon)
            {
                StartCoroutine(WS_Switch_Throwable(_ID));
            }
        }
    }
    /// <summary>
    /// Holsters the current weapon and waits its holster duration, swaps, plays the new draw and
    /// waits its draw duration, then applies the new strafing and locomotion settings. Inventory
    /// buttons are non-interactable from the start of the switch until its last step. Index 0 is
    /// not de-equipped through the controller, but its holster wait and hide still run.
    /// </summary>
    private IEnumerator WS_Switch_MeleeRanged(int _ID)
    {
        if (CurrentEquippedWeapon > 0)
        {
            vtdc.W_SetDeEquipWeapon(CurrentEquippedWeapon);
        }
        uicontroller.PWBM.SetButtonInteractibility(false);

        yield return new WaitForSeconds(PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().W_HostlerDuration);

        PlayerWeapons[CurrentEquippedWeapon].gameObject.SetActive(false);

       // When SP_DimDL is set, DimDirectionalLight is called for the outgoing weapon here and
       // again for the incoming one after it is drawn.
       if (PlayerWeapons[CurrentEquippedWeapon].SP_DimDL)
        {
            gm.DimDirectionalLight();
        }
        // The ID is used directly as a PlayerWeapons index.
        CurrentEquippedWeapon = _ID;

        vtdc.W_SetEquipWeapon(PlayerWeapons[CurrentEquippedWeapon].W_Animation_ID);
       
        yield return new WaitForSeconds(PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().W_DrawDuration);

        GetComponent<Invector.CharacterController.vTopDownController>().strafing = PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().isStrafe;
        gm.SetStrafingSettings(GetComponent<Invector.CharacterController.vTopDownController>().strafing);

        // MoveStrafe_ID selects the new weapon's locomotion blend in the Animator.
        GetComponent<Animator>().SetFloat("MoveStrafe_ID", PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().W_Locomotion_Strafe_MoveID);
        PlayerWeapons[CurrentEquippedWeapon].gameObject.SetActive(true);

       if (PlayerWeapons[CurrentEquippedWeapon].SP_DimDL)
        {
            gm.DimDirectionalLight();
        }
        PlayerWeapons[CurrentEquippedWeapon].Switch(WS_InventoryItem.HandToHandType.None);
        uicontroller.PWBM.SetButtonInteractibility(true);
    }
    /// <summary>
    /// Unlike the melee/ranged switch, this finishes in one frame with no animation waits and does
    /// not lock the buttons.
    /// </summary>
    private IEnumerator WS_Switch_Throwable(int _ID)
    {
        // Fists as the throwable have no object to hide or show; they are switched in with the
        // HH_Throwable type instead.
        if (PlayerWeapons[CurrentEquippedThrowableWeapon].W_Type != PlayerWeaponObject.WeaponType.HandToHand)
        {
            PlayerWeapons[CurrentEquippedThrowableWeapon].gameObject.SetActive(false);
            PlayerWeapons[CurrentEquippedThrowableWeapon].Switch(WS_InventoryItem.HandToHandType.None);
        }
        CurrentEquippedThrowableWeapon = _ID;

        if (PlayerWeapons[CurrentEquippedThrowableWeapon].W_Type != PlayerWeaponObject.WeaponType.HandToHand)
        {
            PlayerWeapons[CurrentEquippedThrowableWeapon].gameObject.SetActive(true);
            PlayerWeapons[CurrentEquippedThrowableWeapon].Switch(WS_InventoryItem.HandToHandType.None);
        }
        else
        {
            PlayerWeapons[CurrentEquippedThrowableWeapon].Switch(WS_InventoryItem.HandToHandType.HH_Throwable);
        }

        yield return null;
    }

    /// <summary>
    /// Only acts while CanShoot is true. A press (true) starts firing unless a crate is carried. A
    /// release stops firing, clears the aim target and search bound, and tells the controller to
    /// use weapon 0.
    /// </summary>
    public void W_UseRangedWeapon(bool isUsing)
    {
        if (CanShoot)
        {
            if (isUsing)
            {
                if (!inDynamicAction)
                {
                    isFiring = true;
                    // The laser shows only when not strafing and when the weapon has a laserMesh.
                    if (!vtdc.strafing && PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh)
                    {
                        PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh.SetActive(true);
                    }
                    vtdc.W_SetUseWeapon(isUsing, CurrentEquippedWeapon);
                }
            }
            else
            {
                isFiring = false;
                closestDistance = 100f;
                currentFireTarget = null;
                if (!vtdc.strafing && PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh)
                {
                    PlayerWeapons[CurrentEquippedWeapon].GetComponent<PlayerWeaponObject>().laserMesh.SetActive(false);
                }
                vtdc.W_SetUseWeapon(isUsing, 0);
            }
        }
    }

    /// <summary>
    /// Aims the projectile at currentFireTarget when one is set; otherwise the weapon fires through
    /// its own Shoot_RangedWeapon.
    /// </summary>
    public void W_ShootProjectile()
    {
        if (currentFireTarget)
        {
            PlayerWeapons[CurrentEquippedWeapon].ShootProjectile(currentFireTarget.transform);
        }
        else
        {
            PlayerWeapons[CurrentEquippedWeapon].Shoot_RangedWeapon();
        }
    }

    /// <summary>
    /// Locks the inventory buttons and schedules W_Reload_End after the length of layer 0's current
    /// state, read right after the reload is triggered. The unlock time therefore depends on
    /// whichever state is current at that moment.
    /// </summary>
    public void W_Reload()
    {
        vtdc.W_SetReloadWeapon(CurrentEquippedWeapon);
        PlayerWeapons[CurrentEquippedWeapon].ReloadWeapon();
        uicontroller.PWBM.SetButtonInteractibility(false);
        Invoke(nameof(W_Reload_End), vtdc.animator.GetCurrentAnimatorStateInfo(0).length);
    }

    public void W_Reload_End()
    {
        vtdc.W_SetReloadWeapon_End(CurrentEquippedWeapon);
        uicontroller.PWBM.SetButtonInteractibility(true);
    }

    public void W_PlayerCanShoot(bool val)
    {
        CanShoot = val;
        
    }
    #endregion
    public void W_MeleeWeaponSwing_SFx()
    {
        PlayerWeapons[CurrentEquippedWeapon].MeleeWeaponSwingSFx();
    }

    /// <summary>
    /// The LevelFailed coroutine is started by name on the GameManager with 2 as its argument, so
    /// it runs on that object rather than on the player.
    /// </summary>
    public void OnDeath()
    {
        gm.StartCoroutine("LevelFailed", 2f);
    }
}
