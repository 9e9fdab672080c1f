using UnityEngine;

public class Player : MonoBehaviour
{
    public float movementSpeed = 10.0f;
    public float turningSpeed = 60.0f; // in degree per second
    // Update is called once per frame
    void Update()
    {

		// At full input and 60 fps, this turns the object about 1 degree per frame.
		float horizontal = Input.GetAxis ("Horizontal") * turningSpeed * Time.deltaTime;
		transform.Rotate (0, horizontal, 0);

		float vertical = Input.GetAxis ("Vertical") * movementSpeed * Time.deltaTime;
		// Translate moves along the object's own forward axis.
		transform.Translate (0, 0, vertical);

    }
}
