/*
 * Builds a ring of ammo slot UI elements, one per magazine slot, each rotated into place around
 * this object. It then fades the slots for ammo already spent. AddAmmoSlots first destroys any
 * existing slots, and DepleteAmmoSlot can also be called on its own afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmmoSlotHolder : MonoBehaviour
{
    public List<AmmoSlotObject> AmmoSlots;

    public void AddAmmoSlots(GameObject AmmoSlotPrefab, int MaxSlots, int CurrentAmmo)
    {
        if(AmmoSlots.Count > 0)
        {
            for(int x = 0; x < AmmoSlots.Count; x ++)
            {
                Destroy(AmmoSlots[x].gameObject);
            }

            AmmoSlots.Clear();
        }

        float MaxSlots2 = MaxSlots;
        // Each slot fills its share of the circle less 5% of that share as a gap; for example,
        // MaxSlots 10 gives 0.1 - 0.005 = 0.095.
        float ImageFillValue = (1f / MaxSlots2) - ((0.05f * (1f / MaxSlots2)));
       
        for (int x = 0; x < MaxSlots; x++)
        {
            float Rotation_Value = 360f - ((360f / (MaxSlots2)) * x);
            
            GameObject newSlot = Instantiate(AmmoSlotPrefab, transform);
            newSlot.transform.localScale = Vector3.one;
            AmmoSlots.Add(newSlot.GetComponent<AmmoSlotObject>());
            newSlot.GetComponent<AmmoSlotObject>().SetUpAmmoSlot(ImageFillValue, Rotation_Value);
        }

        DepleteAmmoSlot(MaxSlots, CurrentAmmo);
    }

    public void DepleteAmmoSlot(int MaxSlots, int CurrentAmmo)
    {
        if(CurrentAmmo < MaxSlots)
        {
            int SlotsToDeplete = MaxSlots - CurrentAmmo;

            // Fading starts at index 0 and moves up; for example, MaxSlots 10 with CurrentAmmo 7
            // fades slots 0 to 2.
            for(int x = 0; x < SlotsToDeplete; x ++)
            {
                AmmoSlots[x].StartFade = true;
            }
        }
    }
}
