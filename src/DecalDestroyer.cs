/*
 * Destroys its own game object lifeTime seconds after the object starts.
 */
using UnityEngine;
using System.Collections;

public class DecalDestroyer : MonoBehaviour {
public float lifeTime=5.0f;

	// Use this for initialization
	IEnumerator  Start () {
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}	

}
