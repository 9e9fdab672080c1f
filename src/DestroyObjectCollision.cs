/*
 * Destroys an entering object named "Van", then disables this trigger so it acts only once.
 */
using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col) {

		if (col.gameObject.name == "Van") {

			Destroy (col.gameObject);
			this.gameObject.GetComponent<Collider> ().enabled = false;
		}

	}
}
