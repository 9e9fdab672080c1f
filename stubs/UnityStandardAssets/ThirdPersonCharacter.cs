// Stand-in for the Unity Standard Assets third-person character: it would turn Move's request into
// animation; there is none here, and it does not move the transform itself (a NavMeshAgent does).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class ThirdPersonCharacter : MonoBehaviour
    {
        public void Move(Vector3 move, bool crouch, bool jump) { }
    }
}
