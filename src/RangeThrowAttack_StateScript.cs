/*
 * Times a throw animation state. While normalized time is between startFire and endFire, it makes
 * the player fire a throwable on each update. Past endFire or allowMovementAt, it ends the attack.
 * Only the Player type acts, and the enemy type does nothing here.
 */
using UnityEngine;

public class RangeThrowAttack_StateScript : StateMachineBehaviour {

	public float startFire;
	public float endFire;
	public float allowMovementAt;
	public CharacterType characterType;
	public enum CharacterType
	{
		Player, EnemyAlternate_AI
	}
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		// Plays the equipped throwable's own audio source if it has one.
		if (characterType == CharacterType.Player && animator.GetComponent<PlayerScript> ().PlayerWeapons [animator.GetComponent<PlayerScript> ().CurrentEquippedThrowableWeapon].W_AudioSource) {

			animator.GetComponent<PlayerScript> ().PlayerWeapons[animator.GetComponent<PlayerScript>().CurrentEquippedThrowableWeapon].W_AudioSource.Play ();
		}
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		// normalizedTime counts loops, so 1.0 is the end of the first play, and ThrowBladesFire
		// runs on every update inside the window.
		if (stateInfo.normalizedTime >= startFire && stateInfo.normalizedTime <= endFire) {

			if (characterType == CharacterType.Player) {

				animator.GetComponent<PlayerScript> ().ThrowBladesFire ();

			}

		} else if (stateInfo.normalizedTime > endFire && characterType == CharacterType.Player) {

			animator.GetComponent<PlayerScript> ().ThrowWeaponAttack_End ();

		}

		if (stateInfo.normalizedTime > allowMovementAt) {

			if (characterType == CharacterType.Player) {

				animator.GetComponent<PlayerScript> ().ThrowWeaponAttack_End ();

			}
		}
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		
	}
}
