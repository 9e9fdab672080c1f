/*
 * Turns fog off while this camera renders, then sets it back to doWeHaveFogInScene afterwards.
 */
using UnityEngine;

public class DisableFog : MonoBehaviour {
	public bool doWeHaveFogInScene;

	// Use this for initialization
	void Start () {
	
	}
	void OnPreRender() {
		RenderSettings.fog = false;
	}
	void OnPostRender() {
		RenderSettings.fog = doWeHaveFogInScene;
	}
}
