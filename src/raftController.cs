/*
 * Moves a raft from a virtual stick while its rider object is active in the hierarchy. Each frame
 * it applies forward force and yaw torque, feeds the rider Animator's Speed value and plays splash
 * sounds. Touching an object tagged LevelCompleteTarget completes the level.
 */
using UnityEngine;

public class RaftController : MonoBehaviour {
    public TouchController leftStick;
    public GameObject player; // player on top of the raft
    private Animator playerAnimator;
    
    private float speed;

    private Rigidbody myRigidbody;
    public int inputMultiplier = 100;
    public AudioClip[] splashAudio;
    private AudioSource myAudio;
    private bool onShore;

    void Start() {
        myAudio = GetComponent<AudioSource>();
        playerAnimator = player.GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
    }

    void Update() {
        if (player.activeInHierarchy) {
            speed = leftStick.GetAxis("Vertical");
            playerAnimator.SetFloat("Speed", speed);
            // Force is stick × 120 × inputMultiplier × deltaTime; with full stick, a multiplier of
            // 100 and 60 fps, that gives 200 per frame, and the torque gives about 41.7.
            myRigidbody.AddRelativeForce(0, 0, speed * 120f * inputMultiplier * Time.deltaTime);
            myRigidbody.AddRelativeTorque(0, (leftStick.GetAxis("Horizontal") * 25f * inputMultiplier * Time.deltaTime), 0);
            // A random clip starts only when nothing is playing and the stick is off centre, so
            // splashes never overlap.
            if (!myAudio.isPlaying && speed != 0f) {
                myAudio.PlayOneShot(splashAudio[Random.Range(0, splashAudio.Length)]);
            }
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.CompareTag("LevelCompleteTarget")) {
            // The target is deactivated after completing the level, so it cannot fire again.
            GameObject.Find("GameManager").GetComponent<GameManager>().LevelComplete_Direct(1);
            col.gameObject.SetActive(false);
        }
    }
}
