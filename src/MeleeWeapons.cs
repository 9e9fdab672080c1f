/*
 * Switches the enemy on this object to melee-weapon attacks and shows the weapon it carries,
 * setting its NavMeshAgent stopping distance to that weapon's range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class MeleeWeapons : MonoBehaviour
{
    EnemyAI_Alternate eai;
    public List <HitCheck> AvailableMeleeWeapon;
    public HitCheck Current_Equipped_Weapon;
    // Use this for initialization
    void Awake ()
    {
        eai = GetComponent<EnemyAI_Alternate>();
    }
    public void EquipMeleeWeapon()
    {
        if (eai.Current_Attack_Type != EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon)
            eai.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon;

        // Every HitCheck with hasWeapon set is activated, and the last such entry in the list
        // becomes Current_Equipped_Weapon and sets the range.
        for (int x = 0; x< AvailableMeleeWeapon.Count; x ++)
        {
            if (AvailableMeleeWeapon[x].hasWeapon)
            {
                Current_Equipped_Weapon = AvailableMeleeWeapon[x];
                Current_Equipped_Weapon.gameObject.SetActive(true);
                
                eai.nma.stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
            }
        }

    }
}
