/*
 * Tracks a prop's health, plays a hit particle and sound on each hit, and on reaching zero marks
 * the prop destroyed, enables any TweenRotation, fires AfterDestroyed and, if enabled, increments
 * a named objective on the GameManager. The RaycastHit overload follows the same path but spawns
 * the particle at the hit point and also releases and pushes a Rigidbody.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PropHealth : MonoBehaviour
{
	[Serializable]
	public class TriggerEvents : UnityEvent
	{
	} // TriggerEvents

	public GameManager gm;


	public float propHealth;
	public bool isDestroyed;
	public AudioClip hitSound;
	public GameObject hitParticle;
	public Vector3 particleOffset;
	public bool incrementObjective;

	public string objectiveName = string.Empty;

	[SerializeField] public TriggerEvents AfterDestroyed;

	// Use this for initialization
	void Start()
	{
		// The manager is looked up here, so incrementing an objective depends on Start having
		// already run.
		gm = FindObjectOfType<GameManager>();
	} // void Start

	public void GetDamage()
	{
		if (isDestroyed == false)
		{
			// A hit takes 25 only while health is above 1; for example, 60 goes to 35, then 10,
			// then -15, and the check below then clamps it to 0 and destroys the prop once.
			if (propHealth > 1)
			{
				propHealth += -25;
				Instantiate(hitParticle, transform.position + particleOffset, Quaternion.identity);
				GetComponent<AudioSource>().PlayOneShot(hitSound);
			}
			if (propHealth <= 0 && !isDestroyed)
			{
				isDestroyed = true;
				propHealth = 0;
				if (GetComponent<TweenRotation>())
				{
					GetComponent<TweenRotation>().enabled = true;
				}

				AfterDestroyed.Invoke();

				if (incrementObjective)
				{
					gm.IncrementObjective(objectiveName, 1);
				}
			}
		} // if ( isDestroyed == false )
	} //void GetDamage

	// OverLoaded
	public void GetDamage(RaycastHit hit)
	{

		if (isDestroyed == false)
		{

			if (propHealth > 1)
			{
				propHealth += -25;
				Instantiate(hitParticle, hit.point, Quaternion.identity);
				GetComponent<AudioSource>().PlayOneShot(hitSound);
			}

			if (propHealth <= 0 && !isDestroyed)
			{
				isDestroyed = true;
				propHealth = 0;
				if (GetComponent<TweenRotation>())
				{
					GetComponent<TweenRotation>().enabled = true;
				}

				if (GetComponent<Rigidbody>())
				{
					GetComponent<Rigidbody>().isKinematic = false;
					// An impulse of 5 is applied at the hit point against the surface normal,
					// pushing the prop into the struck face.
					GetComponent<Rigidbody>().AddForceAtPosition(hit.normal * -5, hit.point, ForceMode.Impulse);
				}

				AfterDestroyed.Invoke();

				if (incrementObjective)
				{
					gm.IncrementObjective(objectiveName, 1);
				}
			}
		} // if ( isDestroyed == false )

	} // Overloaded

} // PropHealth
