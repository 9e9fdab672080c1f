using UnityEngine;

/// <summary>
/// A melee weapon of the older weapon system, held on the player. PlayerScript cycles through
/// them, skipping those not yet bought, and shows the held one's sprite in the HUD.
/// </summary>
public class PlayerAttackCheck : MonoBehaviour
{
    public bool isAvailable;
    public Sprite weaponSprite;
}
