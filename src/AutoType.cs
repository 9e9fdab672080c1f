using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour
{

	public string story;

	// Use outer loop to print the all text, one by one
	void OnEnable()
	{
		// Cleared on every enable so the text retypes from the start each time it is shown.
		GetComponent<Text>().text = string.Empty;
		StartCoroutine ("PlayText");// Use the StartCoroutine to initializate the typing effect
	}

	public IEnumerator PlayText()
	{
		foreach (char c in story)
		{
			// One character every 0.03 s of scaled time, so typing stalls while timeScale is 0.
			GetComponent<Text> ().text += c;
			// Add more text belong to string current, one letter at time
			yield return new WaitForSeconds (0.03f);
		}
	}
}
