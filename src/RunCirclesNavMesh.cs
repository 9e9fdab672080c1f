/*
 * Walks a NavMesh agent through the waypoint array, retargeting its AICharacterControl each time
 * the agent comes within stopping distance. With repeatWaypoints set it loops from the last
 * waypoint back to 0. Otherwise it halts at the last waypoint, or, if allowStop is set, diverts to
 * stopWaypoint and disables itself. triggerHit blocks further advances for two seconds after each
 * one, so a single arrival is not counted on several physics steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class RunCirclesNavMesh : MonoBehaviour {
    public bool repeatWaypoints = true;
    public bool destroy;
    public float speed;
    public bool allowStop;
    public GameObject[] waypoint;
    
    public int previousWaypoint;
    public int currentWaypoint;
    public int stopWaypoint;
    public bool triggerHit;

    public NavMeshAgent nma;
    public AICharacterControl aicc;
    [HideInInspector]
    public float nmaStoppingDistance;
    void Start () {
        destroy = false;
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        aicc.target = waypoint[currentWaypoint].transform;
    }

	public void isStop(bool no)
    {
        allowStop = no;
    }
    public void SetStopPoint(int no)
    {
        stopWaypoint = no;
    }
    void OnEnable()
    {
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        // The agent's own stopping distance is saved in nmaStoppingDistance before it is forced to
        // 1 for patrolling.
        nmaStoppingDistance = nma.stoppingDistance;
        nma.stoppingDistance = 1;
        aicc.target = waypoint[currentWaypoint].transform;
    }
    void FixedUpdate ()
    {
        if (nma.remainingDistance <= nma.stoppingDistance)
        {
            if (repeatWaypoints)
            {
                if (!triggerHit)
                {
                    triggerHit = true;
                    
                    // For example, with 4 waypoints, arriving at index 3 wraps currentWaypoint to
                    // 0 and records 3 as previous.
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        previousWaypoint = currentWaypoint;
                        ++currentWaypoint;
                    }
                    else
                    {
                        // When destroy is set, the object is destroyed at the end of a lap;
                        // Destroy takes effect after the frame, so the lines below still run.
                        if(destroy)
                            Destroy(gameObject);
                        previousWaypoint = waypoint.Length - 1;
                        currentWaypoint = 0;
                    }

                    aicc.target = waypoint[currentWaypoint].transform;
                    StartCoroutine(ResetTriggerHit());

                }
            }
            else
            {
                if (!triggerHit)
                {
                    triggerHit = true;
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        if (!allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            ++currentWaypoint;
                            aicc.target = waypoint[currentWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                        }
                        else if (allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            aicc.target = waypoint[stopWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                            // Disabling the component stops FixedUpdate, so the agent keeps
                            // heading to stopWaypoint with no further advances until it is
                            // re-enabled, when OnEnable restarts from waypoint 0.
                            enabled = false;
                        }
                    }
                    else
                    {
                        if (destroy)
                            Destroy(gameObject);

                        // At the last waypoint the target is cleared and the Rigidbody made
                        // kinematic, leaving the character in place.
                        aicc.target = null;
                        StartCoroutine(ResetTriggerHit());
                        enabled = false;
                        GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
            }
        }
    }
    IEnumerator ResetTriggerHit()
    {
        yield return new WaitForSeconds(2);
        triggerHit = false;
    }
}
