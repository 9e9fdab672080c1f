// Stand-in for the Unity Standard Assets third-person character: Move keeps the last requested
// movement, crouch and jump. It does not move the transform itself (a NavMeshAgent or the host does).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class ThirdPersonCharacter : MonoBehaviour
    {
        /// <summary>The last Move request, in world space.</summary>
        public Vector3 move { get; private set; }
        public bool crouching { get; private set; }
        public bool jumping { get; private set; }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            this.move = move.sqrMagnitude > 1f ? move.normalized : move;
            crouching = crouch;
            jumping = jump;
        }
    }
}
