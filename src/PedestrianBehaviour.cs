using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Walks a pooled NPC along the world nodes: to one of its node's connections, and on reaching it
/// to one of that node's connections, and so on.
/// </summary>
public class PedestrianBehaviour : MonoBehaviour
{
    public GameObject ParentNode;
    public GameObject currentTargetNode;
    public NavMeshAgent nma;
    public AICharacterControl aicc;

    EnemyAI_Alternate eai;

    void Awake()
    {
        eai = GetComponent<EnemyAI_Alternate>();
    }

    void Update()
    {
        // Only a patrolling NPC walks on; a chase or a flight steers it otherwise.
        if (currentTargetNode && eai.NPCState == EnemyAI_Alternate.NPC_STATE.Patrolling
            && eai.Reached(currentTargetNode.transform.position))
        {
            ParentNode = currentTargetNode;
            Select_Target_Node();
        }
    }

    public void Select_Target_Node()
    {
        GameObject[] next = ParentNode.GetComponent<Nodes>().connect_Nodes;
        currentTargetNode = next[Random.Range(0, next.Length)];
        aicc.target = currentTargetNode.transform;
    }
}
