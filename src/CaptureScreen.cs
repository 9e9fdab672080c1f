using UnityEngine;

public class CaptureScreen : MonoBehaviour {

	int num;
	public int multiplier = 4;
	// Use this for initialization
	void Start () {
		// The counter is stored so new screenshots do not overwrite ones taken in earlier
		// sessions.
		num = PlayerPrefs.GetInt("Screenshot", 1);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.K)){
			// The multiplier scales the capture resolution; 4 gives four times the screen size.
			Application.CaptureScreenshot("Screenshot"+ num++ +".png",multiplier);//Create a high resulution Screenshot
			PlayerPrefs.SetInt("Screenshot", num);
		}
	}
}
