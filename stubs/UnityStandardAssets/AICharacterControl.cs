// Stand-in for the Unity Standard Assets AI character control: each Update sends the NavMeshAgent
// to the target's position while a target is set, and passes the agent's wish to move to the
// ThirdPersonCharacter (zero once arrived or without a target).
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent;
        public ThirdPersonCharacter character;
        /// <summary>Where the character walks to; null stops sending new destinations.</summary>
        public Transform target;

        void Start()
        {
            if (agent == null) agent = GetComponentInChildren<NavMeshAgent>();
            if (character == null) character = GetComponent<ThirdPersonCharacter>();
        }

        void Update()
        {
            bool agentOn = agent != null && agent.isActiveAndEnabled;
            if (target != null && agentOn)
                agent.SetDestination(target.position);

            if (character == null) return;
            bool moving = target != null && agentOn && agent.remainingDistance > agent.stoppingDistance;
            character.Move(moving ? agent.desiredVelocity : Vector3.zero, false, false);
        }

    }
}
