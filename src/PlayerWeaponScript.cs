/*
 * Drives one player weapon. Fire spends a round on a raycast shot from fireRaycastOrigin, and
 * ThrowBladeAttack spawns and launches a projectile. Both use the GameManager found in Start to
 * update a UI counter, so Start must run before either call.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponScript : MonoBehaviour {
	public List<string> enemyTags = new List<string> ();
	public int damage;
	public AudioClip fireSound;

	public int maxRounds;
	public int roundLeft;

	public GameObject muzzleFlash;
	public GameObject hitMark;
	public GameObject projectileWeapon_prefab;

	public Transform fireRaycastOrigin;
	public int ThrowAnim_ID;
	public int WeaponShootAnim_ID;
	public Sprite weaponSprite;

	public bool isAvailable;

	private GameManager gm;
	private AudioSource audiosource;
	private RaycastHit hit;

	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();
		audiosource = gameObject.GetComponent<AudioSource>();
	}

	public void Fire(){
		// With no rounds left, no shot happens, but roundLeft is clamped to 0 and the UI still
		// refreshes.
		if (roundLeft > 0) {
			audiosource.PlayOneShot (fireSound);
			muzzleFlash.SetActive (true);

			if(Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit)){
				// Damage is dealt only when the hit tag is in enemyTags and is Enemy, through the
				// target's EnemyAI_Alternate.
				if(enemyTags.Contains(hit.collider.tag)){
					if(hit.collider.CompareTag("Enemy")){
						EnemyAI_Alternate enemyAI = hit.collider.gameObject.GetComponent<EnemyAI_Alternate>();
						enemyAI.GetHit(damage, true, false);
					}
					else if(hit.collider.CompareTag("Pedestrian")){
						
					}
					else if(hit.collider.CompareTag("NPC")){
						
					}

				}
				else{
					if(!hit.collider.isTrigger){
						
					}
				}
			}

			roundLeft--;
		} else {
			roundLeft = 0;
		}
		gm.uicontroller.gunAmmo_Count_UI.text = roundLeft.ToString();
	}

	public void ThrowBladeAttack (float distance)
	{
		GameObject NewWeapon = (GameObject) (Instantiate (projectileWeapon_prefab, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation));

		// Blades fly straight at 20 units per second along their spawn rotation.
		if (NewWeapon.GetComponent<NinjaBlades> ()) {
			
			NewWeapon.GetComponent<Rigidbody> ().velocity = NewWeapon.transform.forward * 20;

		}

		// Explosive items other than smoke bombs are lobbed, and a smoke bomb gets no force here.
		if (NewWeapon.GetComponent<GenericExplosion> () && NewWeapon.GetComponent<GenericExplosion>().itemType != GenericExplosion.ItemType.SmokeBomb) {
			
			// Launch speed from v = sqrt(g * d) for a 45 degree throw, with 1.5 taken off the
			// distance; e.g. distance 11.5 gives sqrt(98) ≈ 9.9, and 1.5 or less gives 0.
			float fuckme = (Mathf.Sqrt (9.8f * Mathf.Max (0, distance -1.5f) / 1));

			// The origin is tilted up 45 degrees only long enough to read its forward vector, then
			// reset so Fire's raycast aims level again.
			fireRaycastOrigin.localRotation = Quaternion.Euler (-45, 0, 0);
			NewWeapon.GetComponent<Rigidbody> ().AddForce ((fireRaycastOrigin.forward) * fuckme, ForceMode.Impulse);
			fireRaycastOrigin.localRotation = Quaternion.Euler (0, 0, 0);
		}

		// Throws spend the same roundLeft counter as Fire, but the result is shown on the throw
		// counter.
		roundLeft--;
		gm.uicontroller.throw_Count_UI.text = roundLeft.ToString ();
	}
}
