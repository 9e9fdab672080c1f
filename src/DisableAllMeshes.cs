/*
 * Hides this object and its active children at start by disabling their renderers.
 */
using UnityEngine;

public class DisableAllMeshes : MonoBehaviour {

	public Renderer[] renderers;

	// Use this for initialization
	void Start () {
		renderers = GetComponentsInChildren<Renderer> ();
		foreach(Renderer rend in renderers)
		{
			rend.enabled = false;
		}
	}
}
