/*
 * Pins the driver's hands and feet to transforms on the vehicle through Animator inverse
 * kinematics. Awake caches the Animator of PlayerBodyMesh. OnAnimatorIK then, while ikActive is
 * true, gives each limb full weight and copies the position and rotation of every assigned IK
 * point. While ikActive is false, only the right-hand weights are set back to zero.
 */
using UnityEngine;

public class VehiclePlayerAnimator : MonoBehaviour {
    [System.Serializable]
    public class IKPointsClass {
        public Transform Hand_Right;
        public Transform Hand_Left;
        public Transform Foot_Right;
        public Transform Foot_Left;
    }

    /// <summary>
    /// Target transforms for each limb; any left null is simply skipped.
    /// </summary>
    public IKPointsClass IKPoints;
    public Transform PlayerBodyMesh;
    protected Animator animator;
    public bool ikActive = false;

    void Awake() {
        animator = PlayerBodyMesh.GetComponent<Animator>();
    }

    void OnAnimatorIK() {
        // No IK work is done while the body's Animator is disabled.
        if (!PlayerBodyMesh.GetComponent<Animator>().enabled) {
            return;
        }

        if (animator) {
            if (ikActive) {

                // A weight of 1 makes each limb reach its target fully instead of blending with
                // the animation.
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f);

                if (IKPoints.Hand_Left != null) {
                    animator.SetIKPosition(AvatarIKGoal.LeftHand, IKPoints.Hand_Left.position);
                    animator.SetIKRotation(AvatarIKGoal.LeftHand, IKPoints.Hand_Left.rotation);
                }

                if (IKPoints.Hand_Right != null) {
                    animator.SetIKPosition(AvatarIKGoal.RightHand, IKPoints.Hand_Right.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, IKPoints.Hand_Right.rotation);
                }

                if (IKPoints.Foot_Right != null) {
                    animator.SetIKPosition(AvatarIKGoal.RightFoot, IKPoints.Foot_Right.position);
                    animator.SetIKRotation(AvatarIKGoal.RightFoot, IKPoints.Foot_Right.rotation);
                }

                if (IKPoints.Foot_Left != null) {
                    animator.SetIKPosition(AvatarIKGoal.LeftFoot, IKPoints.Foot_Left.position);
                    animator.SetIKRotation(AvatarIKGoal.LeftFoot, IKPoints.Foot_Left.rotation);
                }
            } else {
                // Weight 0 returns the right hand to its animated pose.
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
            }
        }
    }
}
