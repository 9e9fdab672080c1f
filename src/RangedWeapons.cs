/*
 * Drives an enemy's ranged attack. It equips a weapon through the sibling EnemyAI_Alternate, then
 * fires bursts by sphere-casting from RayCast_Pos and damaging the player on a hit. FireAnimCall
 * restarts FireW, which starts itself again by name every fireRate seconds until remainingBurst
 * runs out. It then waits 1.5 s, refills the burst and clears the AI's inAttack flag. FireWeapon
 * is a variant of the same loop, while Instantiate_Projectile launches a physical projectile
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangedWeapons : MonoBehaviour
{
    private EnemyAI_Alternate eai;
    public List<WeaponScript> AvailableRangedWeapons;
    public WeaponScript Current_Equipped_Weapon;

    // This is the raycast position
    public GameObject RayCast_Pos;
    // Reference to the gun's line renderer
    private LineRenderer weaponAimLineRenderer;

    public List<string> captiveTags;
    public List<string> enemyTags;

    public bool lookingAtEnemy = true;
    public bool lookingAtCaptive;
    // Is the enemy firing?
    public bool isFiring = false;
    // Last Look At Object
    public GameObject lastTarget;

    /// <summary>
    /// FireW and FireWeapon both write their SphereCast result into this shared field.
    /// </summary>
    private RaycastHit hit;

    private void Awake()
    {
        eai = GetComponent<EnemyAI_Alternate>();
    }

    public void EquipRangedWeapon()
    {
        if (eai.Current_Attack_Type != EnemyAI_Alternate.ATTACK_TYPE.RangedWeapon)
        {
            eai.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.RangedWeapon;
        }

        // Each owned weapon is activated and made current in turn, so the last one in the list
        // with hasWeapon ends up equipped and sets the agent's stopping distance to its attack
        // range.
        for (int i = 0; i < AvailableRangedWeapons.Count; i++)
        {
            if (AvailableRangedWeapons[i].hasWeapon)
            {
                Current_Equipped_Weapon = AvailableRangedWeapons[i];
                Current_Equipped_Weapon.gameObject.SetActive(true);
                eai.nma.stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
            }
        }
    }

    public IEnumerator ResetBurstLimit()
    {
        yield return new WaitForSeconds(3.0f);
        // After 3 s the burst size drops to 1, which FireW copies into remainingBurst at its next
        // refill.
        Current_Equipped_Weapon.attack_Per_Busts = 1;
        if (lookingAtEnemy)
        {
            // The target is cleared only if the enemy was still marked as looking at an enemy.
            lastTarget = null;
        }
        lookingAtEnemy = false;
    }

    IEnumerator StillLookingAtCaptive(RaycastHit hit)
    {
        // The flag is checked again after 2 s, so the action runs only if the captive is still in
        // view.
        yield return new WaitForSeconds(2.0f);
        if (lookingAtCaptive)
        {
            LookingAtCaptiveAction(hit);
        }

    }

    public void LookingAtCaptiveAction(RaycastHit hit)
    {
    }

    public void FireTrigger()
    {
        GetComponent<Animator>().SetTrigger("Fire");
    }

    public void FireAnimCall()
    {
        // FireW restarts itself by name, so stopping by name first cancels any running chain and
        // leaves a single burst loop.
        StopCoroutine("FireW");
        StartCoroutine("FireW");
    }

    public IEnumerator FireW()
    {
        if (Current_Equipped_Weapon != null)
        {
            isFiring = true;
            // The cast has a radius of 0.2 and a range of 100 units. Only a collider whose tag is
            // in enemyTags and is also Player counts, so a miss leaves remainingBurst unchanged
            // and the loop keeps retrying.
            if (Physics.SphereCast(RayCast_Pos.transform.position, 0.2f, RayCast_Pos.transform.forward, out hit, 100f))
            {

                if (enemyTags.Contains(hit.collider.tag))
                {
                    if (hit.collider.CompareTag("Player"))
                    {
                        hit.transform.GetComponent<PlayerScript>().vtdc.CustomDamage(Current_Equipped_Weapon.damage);
                        Current_Equipped_Weapon.remainingBurst--;
                        Current_Equipped_Weapon.Fire();
                        if (Current_Equipped_Weapon.remainingBurst <= 0)
                        {
                            Current_Equipped_Weapon.remainingBurst = 0;
                        }
                    }
                }
            }
            // For example, attack_Per_Busts of 3 gives three hits fireRate apart, then a 1.5 s
            // pause before remainingBurst refills to 3 and inAttack is cleared.
            if (Current_Equipped_Weapon.remainingBurst > 0)
            {
                yield return new WaitForSeconds(Current_Equipped_Weapon.fireRate);
                StartCoroutine("FireW");
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
                isFiring = false;
                Current_Equipped_Weapon.remainingBurst = Current_Equipped_Weapon.attack_Per_Busts;
                eai.inAttack = false;
            }
        }
    }

    // This function calls the weapons fire function
    public IEnumerator FireWeapon()
    {
        if (Current_Equipped_Weapon != null)
        {
            // Unlike FireW, this plays the weapon's Fire effect on every attempt, whether it hits
            // or misses.
            Current_Equipped_Weapon.Fire();
            if (Physics.SphereCast(RayCast_Pos.transform.position, 0.2f, RayCast_Pos.transform.forward, out hit, 100f))
            {

                if (enemyTags.Contains(hit.collider.tag))
                {
                    if (hit.collider.CompareTag("Player"))
                    {
                        hit.transform.GetComponent<PlayerScript>().vtdc.CustomDamage(Current_Equipped_Weapon.damage);
                        Current_Equipped_Weapon.remainingBurst--;
                    }
                }
            }

            if (Current_Equipped_Weapon.remainingBurst > 0)
            {
                yield return new WaitForSeconds(Current_Equipped_Weapon.fireRate);
                StartCoroutine("FireWeapon");
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
                isFiring = false;
                eai.inAttack = false;
                Current_Equipped_Weapon.remainingBurst = Current_Equipped_Weapon.attack_Per_Busts;
            }
        }
    }

    public void Instantiate_Projectile()
    {
        GameObject Instantiated_Projectile;
        Instantiated_Projectile = Instantiate(Current_Equipped_Weapon.projectile_prefab, RayCast_Pos.transform.position, RayCast_Pos.transform.rotation);
        // The prefab needs a Rigidbody, and the projectile is launched along RayCast_Pos's forward
        // at 20 units per second.
        Instantiated_Projectile.GetComponent<Rigidbody>().velocity = Instantiated_Projectile.transform.forward * 20;
    }

    public void SetAnimatorFireBoolFalse()
    {
    }

}
