/*
 * Logs a fixed batch of Firebase Analytics events once, when the component starts, tagging level
 * events with the active scene's build index.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameAnalyCall : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		// These three calls share one event name and differ only in parameter name, each passing
		// the build index as the value.
		FirebaseAnalytics.LogEvent("LevelProgression", "Started", SceneManager.GetActiveScene().buildIndex);
		FirebaseAnalytics.LogEvent("LevelProgression", "Completed", SceneManager.GetActiveScene().buildIndex);
		FirebaseAnalytics.LogEvent("LevelProgression", "Failed", SceneManager.GetActiveScene().buildIndex);
		// The build index is joined into the event name itself, so index 3 gives "Level3:
		// PauseClicked".
		FirebaseAnalytics.LogEvent("Level" + SceneManager.GetActiveScene().buildIndex + ": PauseClicked");
		FirebaseAnalytics.LogEvent("Level" + SceneManager.GetActiveScene().buildIndex + ":NextLevelClicked");
		FirebaseAnalytics.LogEvent("MainMenu:PlayClicked");
		FirebaseAnalytics.LogEvent("MainMenu:MoreApps");
		FirebaseAnalytics.LogEvent("MainMenu:RateUsClicked");
	}

	// Update is called once per frame
	void Update()
	{

	}
}
