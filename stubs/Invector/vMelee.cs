// Stand-in for the Invector third-person controller asset: melee weapons, the collectable that
// carries one, the manager that equips them in the character's hands, and the Damage value.
using UnityEngine;

/// <summary>The damage a weapon deals.</summary>
[System.Serializable]
public class Damage
{
    public int value = 15;
}

namespace Invector
{
    public enum HitboxFrom { RightArm }

    public class vMeleeWeapon : MonoBehaviour
    {
        public enum MeleeType { OneHand, Defense, All }
        public enum HandEquip { BothHand, LeftHand, RightHand }

        public MeleeType meleeType = MeleeType.OneHand;
        public HandEquip handEquip = HandEquip.RightHand;
        public bool useTwoHand;
        public Damage damage = new Damage();
        public int defenseRate = 50;
        public float staminaCost = 20f;
    }

    /// <summary>A weapon lying in the world that the character can pick up.</summary>
    public class vCollectableMelee : MonoBehaviour
    {
        public string message = "Equip";
        public vMeleeWeapon _meleeWeapon;

        void Awake()
        {
            if (_meleeWeapon == null) _meleeWeapon = GetComponentInChildren<vMeleeWeapon>(true);
        }
    }

    /// <summary>Holds the weapons in the character's hands.</summary>
    public class vMeleeManager : MonoBehaviour
    {
        public vMeleeWeapon currentMeleeWeaponRA, currentMeleeWeaponLA;

        /// <summary>The weapon attacking from that hitbox, or null when unarmed.</summary>
        public vMeleeWeapon CurrentMeleeAttack(HitboxFrom from) => currentMeleeWeaponRA;

        /// <summary>The left-hand weapon when it can defend, else null.</summary>
        public vMeleeWeapon CurrentMeleeDefense() =>
            currentMeleeWeaponLA != null && currentMeleeWeaponLA.meleeType != vMeleeWeapon.MeleeType.OneHand ? currentMeleeWeaponLA : null;

        public void SetRightWeaponHandler(vCollectableMelee collectable)
        {
            DropRightWeapon();
            currentMeleeWeaponRA = Hold(collectable, HumanBodyBones.RightHand);
        }

        public void SetLeftWeaponHandler(vCollectableMelee collectable)
        {
            DropLeftWeapon();
            currentMeleeWeaponLA = Hold(collectable, HumanBodyBones.LeftHand);
        }

        public void DropRightWeapon() { Drop(currentMeleeWeaponRA); currentMeleeWeaponRA = null; }
        public void DropLeftWeapon() { Drop(currentMeleeWeaponLA); currentMeleeWeaponLA = null; }

        /// <summary>Parents the collectable to the hand bone (or the character) and returns its weapon.</summary>
        vMeleeWeapon Hold(vCollectableMelee collectable, HumanBodyBones bone)
        {
            var animator = GetComponent<Animator>();
            var hand = animator != null ? animator.GetBoneTransform(bone) : null;
            if (hand == null) hand = transform;
            collectable.transform.SetParent(hand);
            collectable.transform.localPosition = Vector3.zero;
            collectable.transform.localRotation = Quaternion.identity;
            return collectable._meleeWeapon != null ? collectable._meleeWeapon : collectable.GetComponentInChildren<vMeleeWeapon>();
        }

        /// <summary>Leaves the weapon (with its collectable) in the world where it is.</summary>
        void Drop(vMeleeWeapon weapon)
        {
            if (weapon == null) return;
            var collectable = weapon.GetComponentInParent<vCollectableMelee>(true);
            (collectable != null ? collectable.transform : weapon.transform).SetParent(null, true);
        }
    }
}
