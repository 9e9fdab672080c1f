using UnityEngine;

public class MeleeAttack_StateScript : StateMachineBehaviour
{
    public float startDamage, endDamage, allowMovementAt;
    public CharacterType characterType;

    public enum CharacterType { Player, EnemyAlternate_AI }
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {        
        if (characterType == CharacterType.Player)
        {
            animator.SetInteger("MeleeAttackID", 0);
            animator.GetComponent<PlayerScript>().W_MeleeWeaponSwing_SFx();
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // startDamage, endDamage and allowMovementAt are fractions of the clip; normalizedTime
        // passes 1 on looping clips.
        if (stateInfo.normalizedTime >= startDamage && stateInfo.normalizedTime <= endDamage)
        {
            if (characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().SetMeleeHittingTrue();
            }
            if (characterType == CharacterType.EnemyAlternate_AI)
            {
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingTrue();
            }
        }
        else if(stateInfo.normalizedTime > endDamage)
        {
            if (characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().SetMeleeHittingFalse();
            }
            if (characterType == CharacterType.EnemyAlternate_AI)
            {
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
            }
        }

        // This runs each frame after the threshold, so MeleeAttack_End is called repeatedly.
        if (stateInfo.normalizedTime > allowMovementAt)
        {
            if (characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().MeleeAttack_End();
            }
            if (characterType == CharacterType.EnemyAlternate_AI)
            {
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
