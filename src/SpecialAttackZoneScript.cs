/*
 * Tracks what enters a zone on the player. An object with a tag in targetTags becomes
 * currentTarget and enables Special_button. An object whose name contains "D_" becomes a pick
 * target and shows Action_button. Leaving the zone clears whichever target it was.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackZoneScript : MonoBehaviour
{
	public List <string> targetTags = new List <string> ();
	public Button Special_button;
	public Button Action_button;
	public GameObject currentTarget;
	public GameObject currentTarget_Dynamic;
	public GameObject Player_parent;

	public InteractionType interactionType;
	public enum InteractionType
	{
		None, allowPick
	}

	void Start ()
	{
	}

	void OnTriggerEnter (Collider col)
	{
		if (targetTags.Contains (col.gameObject.tag)) {
			currentTarget = col.gameObject;
			Special_button.interactable = true;
		}
		else if(col.gameObject.name.Contains("D_") && interactionType!=InteractionType.allowPick && !Player_parent.GetComponent<PlayerScript>().inDynamicAction && !Player_parent.GetComponent<PlayerScript>().vtdc.crouch)
		{
			// A pick target is taken only when none is held and the player is neither in a dynamic
			// action nor crouching.
			interactionType = InteractionType.allowPick;
			Action_button.gameObject.SetActive (true);
			currentTarget_Dynamic = col.gameObject;
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject == currentTarget) {
			currentTarget = null;
			Special_button.interactable = false;
		}

		// During a dynamic action, the pick target is kept even after it leaves.
		if(col.gameObject == currentTarget_Dynamic && interactionType==InteractionType.allowPick && !Player_parent.GetComponent<PlayerScript>().inDynamicAction)
		{
			Action_button.gameObject.SetActive (false);
			interactionType = InteractionType.None;
			currentTarget_Dynamic = null;
		}
	}
}
