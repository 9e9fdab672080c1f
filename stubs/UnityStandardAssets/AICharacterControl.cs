// Stand-in for the Unity Standard Assets AI character control: each Update sends the NavMeshAgent
// to the target's position while a target is set.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent;
        /// <summary>Where the character walks to; null stops sending new destinations.</summary>
        public Transform target;

        void Start()
        {
            if (agent == null) agent = GetComponentInChildren<NavMeshAgent>();
        }

        void Update()
        {
            if (target != null && agent != null && agent.isActiveAndEnabled)
                agent.SetDestination(target.position);
        }

    }
}
