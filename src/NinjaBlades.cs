/*
 * Thrown blade that damages an Enemy or Player it touches and is destroyed by that contact or by
 * touching the IgnoreWallClipping layer.
 */
using UnityEngine;

public class NinjaBlades : MonoBehaviour
{
	public int damageAmnt;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Enemy"))
		{
			if(col.gameObject.GetComponent<EnemyAI_Alternate>().isDead == false)
            {
                if (col.gameObject.GetComponent<EnemyAI_Alternate>().playerDetected == true)
                {
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damageAmnt, true, false);
                }
                else
                {
                    // An enemy that has not detected the player takes a flat 200, whatever
                    // damageAmnt is.
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(200, true, false);
                }
			}
			// Destroyed on any Enemy contact, even when the enemy is already dead.
			Destroy(gameObject);
		}

        if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<PlayerScript>().vtdc.CustomDamage(20);
            Destroy(gameObject);
        }

        

        if (col.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
		{
			Destroy(gameObject);
		}
	}
}
