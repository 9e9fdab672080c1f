/*
 * Tracks pedestrian and traffic counts and a crowd panic state, and places pooled NPCs and
 * vehicles at spawn nodes. StartPanic switches the status to Panic, plays the crowd sound and
 * starts a timed cooldown back to Normal. It also alerts each active NPC in the player script's
 * sight list. Shoot and ShootV take a pooled object from a node, give it the node's pose, set it
 * up as moving or static, activate it and raise a counter. The PlayerScript reference is found in
 * Start, so StartPanic depends on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EVP;

public class WorldManager : MonoBehaviour
{
    public enum PedsStatus
    {
        Normal,
        Panic,
    }

    public bool isPedsOn;
    public bool isVehiclesOn;
    public WorldManager.PedsStatus pedsStatus;
    public float panicDuration;

    //track how many peds are currently present
    public int currentPeds = 0;
    public int maxPeds = 7;

    public int maxTrafficCars;
    /// <summary>
    /// Raised only by ShootV for driving cars (val true); parked cars are not counted.
    /// </summary>
    public int currentTrafficCars = 0;

    [Header("==================== Sound SFX ====================")]
    public AudioSource CrowdPanic;
    [HideInInspector] public PlayerScript ps;

    private void Start()
    {
        ps = FindObjectOfType<PlayerScript>();
    }

    public void AddExtraPed()
    {
    }
    //the peds will stay panicked for a while and then go back to normal
    public IEnumerator PanicCoolDown()
    {
        yield return new WaitForSeconds(panicDuration);
        pedsStatus = WorldManager.PedsStatus.Normal;
        CrowdPanic.Stop();
    }

    public void StartPanic()
    {
        // Only the Normal to Panic change restarts the sound and the timer, so repeated calls
        // during a panic don't extend it but still alert NPCs.
        if (pedsStatus == PedsStatus.Normal)
        {
            pedsStatus = PedsStatus.Panic;
            CrowdPanic.Play();
            // Stopping by name only affects coroutines started by name, so both calls use the
            // string form.
            StopCoroutine("PanicCoolDown");
            StartCoroutine("PanicCoolDown");
        }
        // Inactive entries are skipped; civilians start PanicByShooting, while police get
        // PlayerDetected instead.
        for (int a = 0; a < ps.enemiesInSight.Count; a++)
        {
            if (ps.enemiesInSight[a].activeInHierarchy)
            {
                if (ps.enemiesInSight[a].GetComponent<EnemyAI_Alternate>().NPCType != EnemyAI_Alternate.NpcType.Police)
                {
                    ps.enemiesInSight[a].GetComponent<EnemyAI_Alternate>().StartCoroutine("PanicByShooting");
                }
                else
                {
                    ps.enemiesInSight[a].GetComponent<EnemyAI_Alternate>().PlayerDetected();
                }
            }
        }
    }

    public void Shoot(GameObject node)
    {
        Nodes _node = node.GetComponent<Nodes>();
        //get a npc from the node's pooled array
        GameObject pedPooled = _node.GetPooledNPC();
        // A null result means the node's pool had nothing to give, so nothing is placed and
        // currentPeds stays the same.
        if (pedPooled != null)
        {
            PedestrianBehaviour _bh = pedPooled.GetComponent<PedestrianBehaviour>();
            _bh.transform.position = _node.transform.position;
            _bh.transform.rotation = _node.transform.rotation;
            _bh.ParentNode = _node.gameObject;

            // Walking peds pick a target node and patrol at speed 0.5, stopping within 0.2.
            if (!_node.isStaticSpawn)
            {
                _bh.Select_Target_Node();
                _bh.nma.speed = .5f;
                _bh.nma.stoppingDistance = .2f;
                _bh.GetComponent<EnemyAI_Alternate>().NPCState = EnemyAI_Alternate.NPC_STATE.Patrolling;

            }
            else if (_node.isStaticSpawn)
            {
                // Static peds stand still with a kinematic body, the behaviour disabled, and a
                // random start animation when the node has any.
                _bh.nma.speed = 0;
                pedPooled.transform.rotation = _node.transform.rotation;

                if (_node.spawnedAnimSet.Length > 0)
                    _bh.GetComponent<EnemyAI_Alternate>().startAnim = _node.spawnedAnimSet[UnityEngine.Random.Range(0, _node.spawnedAnimSet.Length)];

                _bh.GetComponent<EnemyAI_Alternate>().NPCState = EnemyAI_Alternate.NPC_STATE.Idle_Watch;
                _bh.GetComponent<Rigidbody>().isKinematic = true;
                _bh.enabled = false;
                //for police spawn/enable nav mesh for the spawned police, 
                //so that their nav mesh can over ride the kinematic. This is to control traffic control
                if (_bh.GetComponent<EnemyAI_Alternate>().NPCType == EnemyAI_Alternate.NpcType.Police)
                {
                    _bh.nma.speed = 0.5f;
                    _bh.nma.stoppingDistance = .2f;
                    _bh.GetComponent<Rigidbody>().isKinematic = false;
                    print("haaaaaaaaaaaaaaaaaan");
                    // The police officer's controller is aimed at the spawn node's own transform.
                    _bh.aicc.target = _node.transform;
                }
            }

            // Activated last, so the NPC's first frame already has the node pose and state.
            pedPooled.SetActive(true);
            currentPeds++;
        }
    }

    public void ShootV(GameObject node, bool val)
    {
        Nodes _node = node.GetComponent<Nodes>();
        GameObject car_pooled = _node.Request_PooledVehicle();
        if (car_pooled != null)
        {
            car_pooled.transform.position = node.transform.position;
            car_pooled.transform.rotation = node.transform.rotation;
            car_pooled.SetActive(true);
            // false parks the car and marks the node as occupied by it; true turns it into a
            // driving AI car capped at forward speed 5.
            if (!val)
            {
                node.GetComponent<Nodes>().isOccupied = true;
                node.GetComponent<Nodes>().OccupiedBy = car_pooled;
                //occupy this node's position by the AI Car
            }
            else
            {
                car_pooled.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                car_pooled.GetComponent<CarScript>().isAI = true;
                // This needs the node to have at least one connected node.
                car_pooled.GetComponent<CarScript>().waypoint = node.GetComponent<Nodes>().connect_Nodes[0].gameObject;
                car_pooled.GetComponent<EVP.VehicleController>().maxSpeedForward = 5;
                // Every MonoBehaviour on the pooled car is turned on, whatever state the pool left
                // it in.
                MonoBehaviour[] scrps = car_pooled.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour scr in scrps)
                {
                    scr.enabled = true;
                }
                currentTrafficCars++;
            }
        }
    }
}
