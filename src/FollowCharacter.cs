/*
 * Keeps this object over the target on the ground plane with the target's yaw, updating after that
 * frame's movement.
 */
using UnityEngine;

public class FollowCharacter : MonoBehaviour
{
    public Transform MainTarget;
    void Update()
    {
    }
    void LateUpdate()
    {
        //follow the target's position and heading
        transform.position = new Vector3(MainTarget.position.x, transform.position.y, MainTarget.position.z);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, MainTarget.eulerAngles.y, transform.eulerAngles.z);
    }
}
