/*
 * Sits on an enemy's hand or weapon trigger and damages a tagged character while the owning enemy
 * is mid-swing. A hit counts only if this collider's Attack_Type matches the enemy's current
 * attack type. Clearing eai.hitting afterwards limits each swing to one hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitCheck : MonoBehaviour {
    public enum AttackType{
        Hand2Hand,
        MeleeWeapon
    }
    public AttackType Attack_Type;
    public float Weapon_ReHit_Time;
    public float Weapon_Attack_Range;
    public string[] MeleeWeapon_Animation;
    public bool hasWeapon;
    public EnemyAI_Alternate eai;
    public List<string> HitObjectTags;
    public int damage;
    Damage dmg;

    void Start()
    {
    }
    void OnTriggerEnter(Collider col)
    {
        // Nothing happens unless eai is assigned, and the target must carry a vTopDownController
        // with health above zero.
        if (HitObjectTags.Contains(col.gameObject.tag) && eai && eai.hitting && col.GetComponent<Invector.CharacterController.vTopDownController>().currentHealth > 0)
        {
            if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.Melee2Hand && Attack_Type == AttackType.Hand2Hand)
            {
                
                col.GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage(damage);
                eai.hitting = false;
            }
            else if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon && Attack_Type == AttackType.MeleeWeapon)
            {
                col.GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage(damage);
                eai.hitting = false;
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (HitObjectTags.Contains(col.gameObject.tag) && eai)
        {
        }
    }

}
