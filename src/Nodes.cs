using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A world node (tag "WorldNode"). Pedestrians walk and traffic drives along connect_Nodes.
/// When the player's range reaches a node, it spawns NPCs or a car from its own pools.
/// </summary>
public class Nodes : MonoBehaviour
{
    public enum NodeType { Patrol, Police, ParkedVehicle, Traffic }
    public NodeType nodeType;
    public GameObject[] connect_Nodes;

    [Header("========== NPC SPAWN ==========")]
    public int concurrentSpawnedNPCs;
    public bool isStaticSpawn;
    // State names; a static spawn plays one of them at random.
    public string[] spawnedAnimSet;
    public List<GameObject> pooledNPCs;

    [Header("========== VEHICLE SPAWN ==========")]
    public bool AllowSpawn;
    public bool isOccupied;
    public GameObject OccupiedBy;
    public List<GameObject> pooledVehicles;

    /// <summary>
    /// The first NPC of the pool that is not in the world, or null. The dead are left out, so a
    /// body put away by the player's range is never sent out again.
    /// </summary>
    public GameObject GetPooledNPC()
    {
        foreach (GameObject npc in pooledNPCs)
        {
            if (!npc.activeSelf && !npc.GetComponent<EnemyAI_Alternate>().isDead)
                return npc;
        }
        return null;
    }

    /// <summary>
    /// The first car of the pool that is not in the world and not wrecked, or null.
    /// </summary>
    public GameObject Request_PooledVehicle()
    {
        foreach (GameObject car in pooledVehicles)
        {
            if (!car.activeSelf && !car.GetComponent<CarScript>().isDead)
                return car;
        }
        return null;
    }
}
