/*
 * Switches this object's Light on when a Player-tagged collider enters the trigger and off when
 * one leaves.
 */
using UnityEngine;

public class streetLight : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = true;
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = false;
        }
    }
}
