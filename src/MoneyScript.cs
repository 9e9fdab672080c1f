/*
 * Pickup that adds amount as Cash to the GameManager's resources when a Player-tagged collider
 * enters, then hides and removes itself.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour
{

    public float amount;

    GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gm.AddResource(GameManager.ResourceType.Cash, amount);
            gameObject.GetComponent<Renderer>().enabled = false;
            // The collider is turned off so that a second touch in the two seconds before
            // destruction cannot pay out again.
            gameObject.GetComponentInParent<Collider>().enabled = false;
            Destroy(gameObject, 2f);
        }
    }
}
