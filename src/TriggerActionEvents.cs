/*
 * Invokes inspector-assigned event lists when a collider with one of activatorTags enters or
 * leaves the trigger. It can optionally deactivate its own object right after the events run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// this class handles trigger event actions like opening and closing doors,activating and deactivating gameobject etc.
/// </summary>
public class TriggerActionEvents : MonoBehaviour
{
    public List<string> activatorTags;

    /// <summary>
    /// UnityEvent is generic-based, so this serializable subclass is what lets the inspector show
    /// and store the event lists.
    /// </summary>
    [System.Serializable]
    public class TriggerEvents : UnityEvent { }

    [SerializeField]
    public TriggerEvents TriggerEnter_Events;
    public bool disableOnTriggerEnter;

    [SerializeField]
    public TriggerEvents TriggerExit_Events;
    public bool disableOnTriggerExit;

    private void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerEnter_Events.Invoke();
            if (disableOnTriggerEnter)
            {
                // Deactivation happens after the events, so listeners still run first. An inactive
                // object gets no further trigger callbacks until it is re-enabled.
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerExit_Events.Invoke();
            if (disableOnTriggerExit)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
