/*
 * Sets the application's target frame rate to targetFPS once at start.
 */
using UnityEngine;

public class TargetFPS : MonoBehaviour {
public int targetFPS=60;

	void Start () {
		Application.targetFrameRate = targetFPS;
	}
	

}
