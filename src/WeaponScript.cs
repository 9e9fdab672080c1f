/*
 * Holds a ranged weapon's stats and plays its firing effects. Fire plays fireSound on this
 * object's AudioSource and the muzzle flash particles, skipping either one that is absent.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {
    public int damage;
    public float Weapon_Attack_Range;
    public int attack_Per_Busts;
    public int remainingBurst;
    public float fireRate;
    public bool hasWeapon;
    public GameObject projectile_prefab;
    public AudioClip fireSound;
    public GameObject muzzleFlash;

    // Use this for initialization
    void Start () {
	
	}

    public void Fire()
    {
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().PlayOneShot(fireSound);
        }
        if(muzzleFlash)
            muzzleFlash.GetComponent<ParticleSystem>().Play();
    }
}
