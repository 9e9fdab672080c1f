// Stand-in for the EVP vehicle physics asset's standard input component: while enabled it copies
// the cross-platform Horizontal and Vertical axes into its vehicle controller's steer and throttle.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace EVP
{
    public partial class VehicleStandardInput : MonoBehaviour
    {
        /// <summary>The vehicle driven by these axes.</summary>
        public VehicleController target;

        void Update()
        {
            target.steerInput = CrossPlatformInputManager.GetAxis("Horizontal");
            target.throttleInput = CrossPlatformInputManager.GetAxis("Vertical");
        }
    }
}
