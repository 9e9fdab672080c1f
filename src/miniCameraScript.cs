using UnityEngine;

public class miniCameraScript : MonoBehaviour
{
    //this is the camera that will render in the GUI
    public Transform MiniMapTarget;
    Transform _transform;
    public bool adjustView; // keep the camera looking straight down
    // Use this for initialization
    void Start()
    {
        _transform = transform;

    }
    void LateUpdate()
    {
        // The camera keeps its own height and tracks only the target's X and Z.
        _transform.position = new Vector3(MiniMapTarget.position.x, _transform.position.y, MiniMapTarget.position.z);
        if (adjustView)
        {
            // This forces pitch to 90 degrees so the camera looks straight down and keeps its
            // current yaw.
            _transform.eulerAngles = new Vector3(90, _transform.eulerAngles.y, _transform.eulerAngles.z);
        }
    }
}
