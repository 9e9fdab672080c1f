using UnityEngine;

/// <summary>
/// Holds the hand to hand attack settings for an enemy.
/// </summary>
public class HandToHandCombat : MonoBehaviour
{

	/// <summary>
	/// Read by other components; nothing here sets a default.
	/// </summary>
	public float Hand2Hand_AttackRange;
	public float Hand2Hand_Attack_Speed = 3.0f;


}



/* end HandToHandCombat */
