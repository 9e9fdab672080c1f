// Stand-in for the EVP vehicle physics asset's camera controller: follows its target from behind
// and above (distance and height), looking at it.
using UnityEngine;

namespace EVP
{
    public partial class VehicleCameraController : MonoBehaviour
    {
        /// <summary>The vehicle being followed; the camera stays put while it is null.</summary>
        public Transform target;
        public float distance = 10f, height = 3.5f;

        void LateUpdate()
        {
            if (target == null) return;
            var flatForward = new Vector3(target.forward.x, 0f, target.forward.z);
            if (flatForward.sqrMagnitude < 1e-6f) flatForward = Vector3.forward;
            transform.position = target.position - flatForward.normalized * distance + Vector3.up * height;
            transform.LookAt(target.position);
        }
    }
}
