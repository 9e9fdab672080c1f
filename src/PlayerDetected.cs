/*
 * Detects the player from an enemy's vision trigger and reacts according to visionType. Front,
 * Camera and RunOnSight triggers only arm a line-of-sight check while the player is inside.
 * FixedUpdate then casts from above the enemy to the player and calls AlertEnemy if the first
 * thing hit is the player. RearVision instead reacts to any player in the trigger who is not
 * crouching and whose object is not named PoliceDisguise. After a reaction the trigger's parent
 * object is deactivated, so each detection fires once.
 */
using UnityEngine;

public class PlayerDetected : MonoBehaviour {
	public enum VisionType{
        FrontVision,
        RearVision,
        Camera,
        RunOnSight

    };
    public Transform parentEnemyObject;
    public VisionType visionType;
    public GameObject caughtText;
    public Transform runOnSightTarget;
    PlayerScript playerScript;
	
    public bool castLine;
    public RaycastHit hit;

    Transform _transform;

    void Start()
    {
        playerScript = GameObject.Find("GameManager").GetComponent<GameManager>().playerObject.GetComponent<PlayerScript>();
        _transform = transform;
         
    }
    void FixedUpdate()
    {
        if(castLine)
        {
            // Linecast reports the first collider between the two points, so a wall in between
            // makes hit.collider something other than the player.
            if (Physics.Linecast(new Vector3(parentEnemyObject.position.x, parentEnemyObject.position.y + 1.3f, parentEnemyObject.position.z), 
                new Vector3(playerScript.transform.position.x, playerScript.transform.position.y + 0.6f, playerScript.transform.position.z), out hit))
            {

                if (hit.collider.CompareTag("Player"))
                {
                    AlertEnemy();
                }
            }
        }
    }
    public void AlertEnemy()
    {
        if (visionType == VisionType.FrontVision)
        {
            parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
            _transform.parent.gameObject.SetActive(false);
        }
        else if (visionType == VisionType.Camera)
        {
            // Camera detection fails the level after 1 second and RunOnSight after 2; the
            // coroutine is started by name on the GameManager.
            GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 1f);
            caughtText.SetActive(true);
            if (parentEnemyObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
            {
                parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
                _transform.parent.gameObject.SetActive(false);
            }
            else
            {
                _transform.parent.gameObject.SetActive(false);
            }
        }
        else if(visionType == VisionType.RunOnSight)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 2f);
            if(caughtText)
            {
                caughtText.SetActive(true);
            }
            // RunOnSight sends the enemy to runOnSightTarget instead of calling PlayerDetected.
            parentEnemyObject.GetComponent<EnemyAI_Alternate>().RunToPoint(runOnSightTarget);
            _transform.parent.gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter(Collider col) {
        if (col.gameObject.CompareTag("Player") && visionType != VisionType.RearVision)
        {
            castLine = true;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player") && visionType != VisionType.RearVision)
        {
            castLine = false;
        }
    }
    void OnTriggerStay(Collider col)
    {
        if(col.gameObject.CompareTag("Player") && visionType == VisionType.RearVision && !playerScript.vtdc.crouch && col.gameObject.name != "PoliceDisguise")
        {
            parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
            _transform.parent.gameObject.SetActive(false);
        }
    }
}
