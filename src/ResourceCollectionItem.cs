/*
 * Makes a resource such as a tree breakable. Each ApplyHitDamage call subtracts DamageAmount from
 * ResourceHealth and plays hit effects. Once health is at or below zero, it topples the object
 * with a new Rigidbody pushed away from the player, fires OnCompletionEvents, and deactivates it
 * after ObjectDisableTime seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class ResourceCollectionItem : MonoBehaviour {

	public GameManager GM;
	public CollectionItemType ResourceType;
	public enum CollectionItemType
	{
		Tree, None
	}

	[Tooltip("Health needed for CutDown/Disintegrate Items.")]
	public int ResourceHealth;
	[Tooltip("DamageAmount needed for CutDown/Disintegrate Items.")]
	public int DamageAmount;

	[Tooltip("The time after which the GameObject will disappear.")]
	public float ObjectDisableTime = 5f;

	public AudioClip HitAudio;
	public AudioClip FinalHitAudio;
	public ParticleSystem HitParticle;
	public ParticleSystem FinalHitParticle;
	AudioSource ObjectAudioSource;

	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{

	}
	[SerializeField]
	public TriggerEvents OnCompletionEvents;


	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		ObjectAudioSource = gameObject.GetComponent<AudioSource> ();
	}

	public void ApplyHitDamage (Transform WeaponTransform)
	{
		ResourceHealth -= DamageAmount;
		if (HitAudio) {
			ObjectAudioSource.PlayOneShot (HitAudio);
		}
		if (HitParticle) {
			ParticleSystem FirePool = (ParticleSystem) (Instantiate (HitParticle, WeaponTransform.position, WeaponTransform.rotation));
		}
		// For example, with health 10 and damage 4, the first two hits return here, and the third
		// leaves -2 and falls through.
		if (ResourceHealth > 0) {
			
			return;
		}


		transform.tag = "Untagged";
		gameObject.layer = 24;

		// The push points from the player toward this object on the ground plane and takes its
		// vertical part from the object's forward y.
		Rigidbody RB = gameObject.AddComponent<Rigidbody> ();
		Vector3 planeVector = transform.position - GM.playerObject.transform.position;
		Vector3 flatVector = new Vector3 (planeVector.x, transform.forward.y, planeVector.z);
		RB.drag = 1.5f;
		RB.angularDrag = 0.1f;
		RB.mass = 100;
		// VelocityChange ignores the mass of 100 and adds twice flatVector to the velocity. The
		// relative impulse is divided by mass and applied along local axes.
		RB.AddForce (flatVector * 2, ForceMode.VelocityChange);
		RB.AddRelativeForce (flatVector * 1, ForceMode.Impulse);

		if (FinalHitAudio) {
			ObjectAudioSource.PlayOneShot (FinalHitAudio);
		}
		if (FinalHitParticle) {
			ParticleSystem FirePool = (ParticleSystem) (Instantiate (FinalHitParticle, WeaponTransform.position, WeaponTransform.rotation));
		}

		StartCoroutine ("DisableObject");
	}

	IEnumerator DisableObject ()
	{
		OnObjectCollectedActions ();
		yield return new WaitForSeconds (ObjectDisableTime);
		gameObject.SetActive (false);
	}

	void OnObjectCollectedActions ()
	{
		OnCompletionEvents.Invoke ();
	}
}
