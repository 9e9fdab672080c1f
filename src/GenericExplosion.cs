/*
 * After a delay, spawns an explosion effect, briefly enables a sphere trigger, and then destroys
 * itself. While the trigger is enabled, each collider with a listed tag that enters it is handled
 * according to its kind. Live enemies take damage from grenades and C4, and smoke bombs make them
 * run ResetDetection. Cars and the player are hit for a fixed amount whatever the item type.
 * Moltov has no enemy effect here.
 */
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericExplosion : MonoBehaviour
{
    public enum ItemType { Grenade, SmokeBomb, Moltov, C4 }
    public ItemType itemType;


    public GameObject ExplosionParticle;
    public int damage;
    public float detonateDelay;
    public List<string> HitObjectTags;

    Transform _transform;
    void Start()
    {
        // Starting the coroutine by name passes the delay as its one argument. Detonate runs until
        // its first wait before _transform is assigned, so the cached transform is ready when the
        // wait ends.
        StartCoroutine("Detonate", detonateDelay);
        _transform = transform;
    }

    IEnumerator Detonate(float delay)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(ExplosionParticle, _transform.position, Quaternion.identity);

        // The trigger stays enabled for only about 0.1 s before the object is destroyed, so only
        // colliders reached in that window are handled.
        _transform.GetComponent<SphereCollider>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (HitObjectTags.Contains(col.gameObject.tag))
        {
            // Enemy components are checked first, so a tagged enemy never reaches the car or
            // player branches. Dead enemies are skipped entirely.
            if (col.GetComponent<EnemyAI_Alternate>())
            {
                if (!col.GetComponent<EnemyAI_Alternate>().isDead)
                {
                    if (itemType == ItemType.Grenade || itemType == ItemType.C4)
                    {
                        col.GetComponent<EnemyAI_Alternate>().GetHit(damage, true, false);
                    }

                    if (itemType == ItemType.SmokeBomb)
                    {
                        col.GetComponent<EnemyAI_Alternate>().StartCoroutine("ResetDetection");
                    }
                }
            }
            else if (col.CompareTag("Car"))
            {
                // The CarScript is looked up two parents above the collider that was hit.
                col.transform.parent.transform.parent.GetComponent<CarScript>().GetHit(100, transform, false);
            }
            else if (col.CompareTag("Player"))
            {
                col.GetComponent<vTopDownController>().CustomDamage(200);
            }
        }
    }
}
