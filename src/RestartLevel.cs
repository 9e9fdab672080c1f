/*
 * Draws a Restart button that reloads the active scene by name when clicked.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour {

	void OnGUI(){
		if(GUI.Button(new Rect(50,100,100,50),"Restart")){
				UnityEngine.SceneManagement.SceneManager.LoadScene	(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
}
