/*
 * Bullet that removes itself after DestroyTime seconds. On entering an Enemy or Pedestrian
 * collider with EnemyAI_Alternate, it deals the damage and blood setting of the player's equipped
 * weapon and is destroyed; a layer 14 collider also destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectilePrefab : MonoBehaviour
{
    public float DestroyTime;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("DestroyProjectile");
    }
    IEnumerator DestroyProjectile()
    {
        yield return new WaitForSeconds(DestroyTime);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Pedestrian"))
        {
            if (col.GetComponent<EnemyAI_Alternate>())
            {
                EnemyAI_Alternate enm = col.GetComponent<EnemyAI_Alternate>();

                GameManager GM = enm.gameManager;
                PlayerScript PS = GM.playerObject.GetComponent<PlayerScript>();
                // Damage is read at impact from PS.PlayerWeapons[PS.CurrentEquippedWeapon], so
                // switching weapons while the bullet is in flight changes it.
                int DmgAmnt = (PS.PlayerWeapons[PS.CurrentEquippedWeapon]).W_DamageAmount;
                bool Blood = (PS.PlayerWeapons[PS.CurrentEquippedWeapon]).W_ShowBlood;
                
                enm.GetHit(DmgAmnt, Blood, true);

                Destroy(this.gameObject);
            }
            // Reached for any Enemy or Pedestrian tag, so a tagged object without the AI stops
            // further hits without destroying the bullet.
            GetComponent<SphereCollider>().enabled = false;
        }

        if (col.gameObject.layer == 14)
        {
            Destroy(this.gameObject);
        }
    }
}
