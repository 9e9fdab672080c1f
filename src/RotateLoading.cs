using UnityEngine;

public class RotateLoading : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Turns a fixed step each frame: speed 75 gives one degree per frame.
        transform.Rotate(0, 0, speed / 75);
    }
}
