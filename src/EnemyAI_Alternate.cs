using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The mind of an enemy, a police officer or a pedestrian. It patrols or idles until it detects
/// the player, then chases and attacks with what it carries. A pedestrian flees from gunfire
/// instead. It steers through the AICharacterControl beside it.
/// Animator states it plays: "Death", "GetHit", startAnim, and for melee one of the HitCheck's
/// MeleeWeapon_Animation; a ranged attack sets the "Fire" trigger (RangedWeapons.FireTrigger).
/// </summary>
public class EnemyAI_Alternate : MonoBehaviour
{
    public enum ATTACK_TYPE { Melee2Hand, MeleeWeapon, RangedWeapon }
    public enum NpcType { Enemy, Pedestrian, Police }
    public enum NPC_STATE { Patrolling, Idle_Watch, Chasing, Running, Dead }

    public NpcType NPCType;
    public NPC_STATE NPCState;
    public ATTACK_TYPE Current_Attack_Type;
    // The state an idle NPC plays when it appears (from its node's spawnedAnimSet).
    public string startAnim;
    public float runSpeed = 1f;
    // How long the NPC stays blind after losing the player, before its vision comes back.
    public float lostSightTime = 5f;

    public bool isDead;
    public bool playerDetected;
    public bool hitting;
    public bool inAttack;
    public bool panicOnced;

    [HideInInspector] public NavMeshAgent nma;
    [HideInInspector] public GameManager gameManager;

    Animator animator;
    HealthManager hm;
    // A takedown destroys it, and a taken-down NPC neither chases nor attacks again.
    AICharacterControl aicc;
    PedestrianBehaviour pb;
    MeleeWeapons meleeWeapons;
    RangedWeapons rangedWeapons;
    HitCheck handHit;
    PlayerScript ps;
    RunCirclesNavMesh route;

    bool canBeHit;
    float walkSpeed, walkStoppingDistance;

    void Awake()
    {
        nma = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        hm = GetComponent<HealthManager>();
        aicc = GetComponent<AICharacterControl>();
        pb = GetComponent<PedestrianBehaviour>();
        meleeWeapons = GetComponent<MeleeWeapons>();
        rangedWeapons = GetComponent<RangedWeapons>();
        route = GetComponent<RunCirclesNavMesh>();
        handHit = GetComponentsInChildren<HitCheck>(true).FirstOrDefault(h => h.Attack_Type == HitCheck.AttackType.Hand2Hand);
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        ps = gameManager.playerObject.GetComponent<PlayerScript>();
    }

    void OnEnable()
    {
        if (NPCState == NPC_STATE.Idle_Watch && !string.IsNullOrEmpty(startAnim))
            animator.Play(startAnim);
    }

    void Update()
    {
        if (isDead || !playerDetected || !aicc || ps.vtdc.currentHealth <= 0)
            return;

        // Within reach of its weapon it faces the player and attacks once the last attack is over,
        // unless it is reeling from a blow.
        Vector3 playerPos = ps.transform.position;
        if (Reached(playerPos))
        {
            transform.LookAt(new Vector3(playerPos.x, transform.position.y, playerPos.z));
            if (!inAttack && !animator.GetCurrentAnimatorStateInfo(0).IsName("GetHit"))
                Attack();
        }
    }

    public void PlayerDetected()
    {
        if (isDead || !aicc)
            return;

        if (!playerDetected)
        {
            playerDetected = true;
            LeavePatrol(NPC_STATE.Chasing);
            EquipWeapon();
        }
        aicc.target = ps.transform;
    }

    /// <summary>
    /// Runs to the point, e.g. an NPC that saw the player and runs to raise the alarm.
    /// </summary>
    public void RunToPoint(Transform point)
    {
        if (isDead)
            return;

        LeavePatrol(NPC_STATE.Running);
        aicc.target = point;
    }

    /// <summary>
    /// Loses the player (a smoke bomb): stops where it is, and after lostSightTime its vision comes
    /// back and it patrols again, unless it has found the player again meanwhile. An NPC that has
    /// not detected the player goes on as it was.
    /// </summary>
    public IEnumerator ResetDetection()
    {
        if (isDead || !playerDetected)
            yield break;

        StopFighting();

        yield return new WaitForSeconds(lostSightTime);

        if (isDead || playerDetected)
            yield break;
        ShowVision(true);
        BackToPatrol();
        if (pb)
            pb.Select_Target_Node();
    }

    /// <summary>
    /// Gunfire nearby. A pedestrian calls the police and runs to the neighbouring node farthest from
    /// the player, then walks on from there; an enemy turns on the player. Only once until the
    /// pedestrian is put back in its pool (panicOnced).
    /// </summary>
    public IEnumerator PanicByShooting()
    {
        if (isDead || panicOnced)
            yield break;
        panicOnced = true;

        if (NPCType == NpcType.Enemy)
        {
            PlayerDetected();
            yield break;
        }

        gameManager.fs.PedestrianCallReport();

        LeavePatrol(NPC_STATE.Running);
        Vector3 playerPos = ps.transform.position;
        GameObject refuge = pb.ParentNode.GetComponent<Nodes>().connect_Nodes
            .OrderByDescending(n => Vector3.Distance(n.transform.position, playerPos)).First();
        aicc.target = refuge.transform;

        while (!Reached(refuge.transform.position))
            yield return null;

        BackToPatrol();
        pb.ParentNode = refuge;
        pb.Select_Target_Node();
    }

    /// <summary>
    /// Called by the player's melee weapon just before its GetHit: that blow cuts off the NPC's own
    /// swing and staggers it. Bullets and thrown weapons don't stagger.
    /// </summary>
    public void SetCanBeHit()
    {
        canBeHit = true;
    }

    public void GetHit(int damage, bool blood, bool isGun)
    {
        if (isDead)
            return;

        hm.health -= damage;

        if (hm.health <= 0)
        {
            Die();
            return;
        }

        if (canBeHit)
        {
            canBeHit = false;
            hitting = false;
            animator.CrossFade("GetHit", 0.1f);
        }

        // A hurt NPC knows where the player is: a pedestrian flees, the others fight back.
        if (!playerDetected)
        {
            if (NPCType == NpcType.Pedestrian)
                StartCoroutine("PanicByShooting");
            else
                PlayerDetected();
        }
    }

    public void SetMeleeHittingTrue()
    {
        hitting = true;
    }

    public void SetMeleeHittingFalse()
    {
        hitting = false;
    }

    /// <summary>
    /// Only enemies count toward the level's kills; pedestrians and police killed on the way
    /// don't.
    /// </summary>
    void Die()
    {
        isDead = true;
        hm.health = 0;
        NPCState = NPC_STATE.Dead;

        StopAllCoroutines();
        StopFighting();
        if (route)
            route.enabled = false;
        // A body sees nothing, so it can't raise an alarm.
        ShowVision(false);
        animator.CrossFade("Death", 0.1f);

        if (NPCType == NpcType.Enemy)
            gameManager.EnemyKilled();
    }

    /// <summary>
    /// A gun if it carries one, else a melee weapon, else its fists. The weapon's range becomes
    /// the distance it stops at from the player.
    /// </summary>
    void EquipWeapon()
    {
        if (rangedWeapons)
        {
            rangedWeapons.EquipRangedWeapon();
            if (rangedWeapons.Current_Equipped_Weapon)
                return;
        }
        if (meleeWeapons)
        {
            meleeWeapons.EquipMeleeWeapon();
            if (meleeWeapons.Current_Equipped_Weapon)
                return;
        }
        Current_Attack_Type = ATTACK_TYPE.Melee2Hand;
        if (handHit)
            nma.stoppingDistance = handHit.Weapon_Attack_Range;
    }

    void Attack()
    {
        if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
        {
            // The Fire state's clip event FireAnimCall shoots the burst, whose end clears inAttack.
            inAttack = true;
            rangedWeapons.FireTrigger();
            return;
        }

        // The damage window is set by the state's MeleeAttack_StateScript through hitting.
        HitCheck hc = Current_Attack_Type == ATTACK_TYPE.MeleeWeapon ? meleeWeapons.Current_Equipped_Weapon : handHit;
        if (!hc)
            return;
        inAttack = true;
        animator.CrossFade(hc.MeleeWeapon_Animation[Random.Range(0, hc.MeleeWeapon_Animation.Length)], 0.1f);
        StartCoroutine(EndMeleeAttack(hc.Weapon_ReHit_Time));
    }

    IEnumerator EndMeleeAttack(float reHitTime)
    {
        yield return new WaitForSeconds(reHitTime);
        inAttack = false;
    }

    void LeavePatrol(NPC_STATE state)
    {
        // The walking pace is kept to go back to; a chase or a flight changes state only once.
        if (NPCState == NPC_STATE.Patrolling || NPCState == NPC_STATE.Idle_Watch)
        {
            walkSpeed = nma.speed;
            walkStoppingDistance = nma.stoppingDistance;
        }
        NPCState = state;
        nma.speed = runSpeed;
        if (route)
            route.enabled = false;
    }

    void BackToPatrol()
    {
        NPCState = NPC_STATE.Patrolling;
        nma.speed = walkSpeed;
        nma.stoppingDistance = walkStoppingDistance;
        if (route)
            route.enabled = true;
    }

    /// <summary>
    /// Forgets the player: no attack under way, no gun burst, nowhere to go.
    /// </summary>
    void StopFighting()
    {
        playerDetected = false;
        inAttack = false;
        hitting = false;
        if (rangedWeapons)
            rangedWeapons.StopAllCoroutines();
        aicc.target = null;
        nma.ResetPath();
    }

    void ShowVision(bool show)
    {
        foreach (string vision in new[] { "EnemyVision", "EnemyVisionFront" })
        {
            Transform holder = transform.Find(vision);
            if (holder)
                holder.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Within its stopping distance of the point, on the ground.
    /// </summary>
    public bool Reached(Vector3 point)
    {
        Vector3 offset = point - transform.position;
        offset.y = 0;
        return offset.magnitude <= nma.stoppingDistance + 0.5f;
    }
}
