using UnityEngine;

public class HealthManager : MonoBehaviour {

	public int maxHealth;
	public int health;
	// Use this for initialization
	void Start () {
		// Captures the Inspector health as the ceiling before any damage lowers it.
		maxHealth = health;
	}
}
