// Stand-in for the Unity Standard Assets third-person character: an empty component the game
// finds, enables and destroys by type; it does not move the transform (a NavMeshAgent does).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class ThirdPersonCharacter : MonoBehaviour
    {
    }
}
