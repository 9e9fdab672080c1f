/*
 * Shrinks a bar along x to the share of health left on the grandparent's HealthManager, turns it
 * toward the main camera each physics step, and destroys the bar once health reaches zero.
 */
using UnityEngine;

public class EnemyHealthBarScript : MonoBehaviour {

	public GameObject mainCam;
	public int maxHealth;
	public int health;
	public Transform myTransform;
	public HealthManager hm;
	public Vector3 guu;

	// Use this for initialization
	void Start () {

		myTransform = GetComponent<Transform>();
		// Needs a grandparent holding a HealthManager.
		hm = gameObject.transform.parent.transform.parent.GetComponent<HealthManager>();
		maxHealth = hm.health;
		health = hm.health;
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");

	}
	
	void FixedUpdate () {
		if (health > 0) {
						health = hm.health;
						// Float casts avoid integer division, so 30 of 120 gives an x scale of
						// 0.25 rather than 0.
						guu = new Vector3 ((float)health / (float)maxHealth, 1, 1);
						myTransform.localScale = guu;
						myTransform.LookAt (mainCam.transform);
				} else {
						Destroy (gameObject);
				}
	}
}
