/*
 * Holds per-vehicle camera settings: look-at and driver-view transforms plus view distance, height
 * and damping values.
 */
using UnityEngine;

namespace EVP {
	public class VehicleViewConfig : MonoBehaviour {

		public Transform lookAtPoint;
		public Transform driverView;

		public float viewMinHeight=0;
		public float viewDistance=10;
		public float viewHeight=3.5f;
		public float viewDamping=3;
		public float viewMinDistance = 3.8f;

	}

}
