/*
 * Counts objects whose names contain "D_" while they are inside this trigger, and fires
 * TriggerEnterEvents when the crates list size matches Requiredcrates and the cars list size
 * matches requiredCars. An entering object is added and then checked; a leaving object is only
 * removed, so no check runs on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DynamicObjectsZone : MonoBehaviour
{



    public List<GameObject> crates;
    public List<GameObject> cars;

    public int Requiredcrates = 0;
    int currentCrates = 0;

    public int requiredCars = 0;
    int currentCars = 0;

    [SerializeField]
    public TriggerEvents TriggerEnterEvents;
    [System.Serializable]
    public class TriggerEvents : UnityEvent
    {

    }

    [SerializeField]
    public TriggerEvents TriggerExitEvents;


    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.name.Contains("D_"))
        {
            AddCrates(col);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            RemoveCrates(col);
        }
    }


    public void AddCrates(Collider col)
    {
        crates.Add(col.gameObject);
        CheckZoneRequirements();
    }

    public void RemoveCrates(Collider col)
    {
        Debug.Log("Remove Crates");
        crates.Remove(col.gameObject);
    }

    public void CheckZoneRequirements()
    {
        

        // Exact equality: with Requiredcrates 2 the event fires as the second crate enters, not as
        // a third does, and fires again if one leaves and comes back.
        if (crates.Count == Requiredcrates &&cars.Count == requiredCars)
        {
            TriggerEnterEvents.Invoke();
        }
    }


}
