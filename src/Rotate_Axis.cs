/*
 * When an object whose name contains "Cousin" enters the trigger and changeRotation is set, its
 * local rotation is snapped to the x, y and z angles.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    public bool isNPCAlone;
    public bool changeRotation;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("Cousin") && changeRotation)
        {
            col.gameObject.transform.localEulerAngles = new Vector3(x, y, z);
            // Kinematic mode stops forces and collisions from moving the body after the snap.
            col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
