/*
 * Keeps one persistent object across scenes that runs the Escape exit panel and the rate-us panel.
 * Escape pauses time, the player controller and the in-level controls, opens the exit panel, and
 * shows an interstitial ad a second later. No closes the panel and restores everything after a
 * one-second real-time delay. RateUsPanelEvent reads saved counters to decide when the rate panel
 * opens, and rating saves a flag that stops it for good.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Invector.CharacterController;

public class SC_Manager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to start, and later copies destroy themselves.
    /// </summary>
    public static SC_Manager SC_Instance;

	[Header("========== RateUsPanel ==========")]
	public GameObject RPU_Root;
	public GameObject RPU_Panel;
	public GameObject RPU_RateButton;
	public GameObject RPU_NotNowButton;
	private int LevelsUnlocked;
	private int RPU_LevelsPlayed;

	[Header("========== ExitPanel ==========")]
	public GameObject EP_Root;
	public GameObject EP_Panel;
	public GameObject EP_YesButton;
	public GameObject EP_NoButton;

	private GameManager GM;
	private vTopDownController Player_vTDC;
	private bool isExitCall;

	private bool ShowRateUs = true;

    void Start()
    {
		if (SC_Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			SC_Instance = this;
		}

        DontDestroyOnLoad(gameObject);

		new PlayerPrefsX ();
		ShowRateUs = PlayerPrefsX.GetBool ("isShowRateUs", true);

		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
		RPU_LevelsPlayed = PlayerPrefs.GetInt ("PlayedLevelsCount", 0);
	}

	void Update()
    {
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			ExitPanelEvent ();
		}
    }

	void ExitPanelEvent()
	{
		// isExitCall stops repeated Escape presses from reopening the panel or starting more ad
		// calls until EP_NoEventDelay clears it.
		if (!isExitCall)
		{
			isExitCall = true;
			// With timeScale at 0, the delays below use WaitForSecondsRealtime so they still
			// finish.
			Time.timeScale = 0;

			EP_Root.SetActive (true);
			EP_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			EP_YesButton.GetComponent<Button>().interactable = true;
			EP_NoButton.GetComponent<Button>().interactable = true;

			StartCoroutine (ExitAdCall ());

			// GM is looked up on demand because this object outlives scenes, and if no GameManager
			// exists, the in-level UI is left alone.
			if (!GM)
			{
				if (GameObject.Find("GameManager"))
				{
					GM = GameObject.Find("GameManager").GetComponent<GameManager>();
					GM.uicontroller.controls.SetActive(false);
					GM.minimapCam.GetComponent<GUIManager>().enabled = false;
				}
			}
			else
			{
				GM.uicontroller.controls.SetActive(false);
				GM.minimapCam.GetComponent<GUIManager>().enabled = false;
			}

			if (!Player_vTDC)
			{
				if (GM)
				{
					// The player controller has its own timeScale, which is also set to 0.
					Player_vTDC = GM.playerObject.GetComponent<vTopDownController>();
					Player_vTDC.timeScale = 0;
				}
			}
			else
			{
				Player_vTDC.timeScale = 0;
			}
		}
	}

	public void EP_YesEvent()
	{
		Application.Quit ();
	}

	public void EP_NoEvent()
	{
		EP_YesButton.GetComponent<Button>().interactable = false;
		EP_NoButton.GetComponent<Button>().interactable = false;
		// The buttons stay off until the next ExitPanelEvent turns them back on.
		EP_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StartCoroutine (EP_NoEventDelay ());
	}

	IEnumerator EP_NoEventDelay()
	{
		yield return new WaitForSecondsRealtime (1);
		EP_Root.SetActive (false);
		isExitCall = false;
		Time.timeScale = 1;
		if (Player_vTDC)
		{
			Player_vTDC.timeScale = 1;
		}
		if (GM)
		{
			GM.uicontroller.controls.SetActive(true);
			GM.minimapCam.GetComponent<GUIManager>().enabled = true;
		}
	}

	IEnumerator ExitAdCall()
	{
		yield return new WaitForSecondsRealtime(1);
		ConsoliAds.Instance.ShowInterstitial(6);
	}

	public void RateUsPanelEvent()
	{
		// Re-reading here picks up counters changed since Start.
		ShowRateUs = PlayerPrefsX.GetBool("isShowRateUs", true);
		LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
		RPU_LevelsPlayed = PlayerPrefs.GetInt("PlayedLevelsCount", 0);
		// With LevelsUnlocked at 2, the panel opens on each call and the count is left alone.
		// Otherwise, starting from 0, three calls raise the count to 3, and the fourth opens the
		// panel and resets it to 0.
		if (ShowRateUs)
		{
			if (LevelsUnlocked == 2)
			{
				RPU_Root.SetActive(true);
				RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			}

			else if (RPU_LevelsPlayed >= 3)
			{
				RPU_LevelsPlayed = 0;
				PlayerPrefs.SetInt("PlayedLevelsCount", RPU_LevelsPlayed);

				RPU_Root.SetActive(true);
				RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			}

			else
			{
				RPU_LevelsPlayed++;
				PlayerPrefs.SetInt("PlayedLevelsCount", RPU_LevelsPlayed);
			}
		}
	}

	public void RPU_NotNow()
	{
		RPU_NotNowButton.GetComponent<Button>().interactable = false;
		RPU_RateButton.GetComponent<Button>().interactable = false;
		RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		StartCoroutine("RPU_NotNowWait");
	}

	IEnumerator RPU_NotNowWait()
	{
		yield return new WaitForSecondsRealtime(1);
		RPU_Root.SetActive(false);
		RPU_NotNowButton.GetComponent<Button>().interactable = true;
		RPU_RateButton.GetComponent<Button>().interactable = true;
	}

	public void RPU_RateUS()
	{
		RPU_NotNowButton.GetComponent<Button>().interactable = false;
		RPU_RateButton.GetComponent<Button>().interactable = false;
		RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		StartCoroutine("RPU_RateUsWait");
	}

	IEnumerator RPU_RateUsWait()
	{
		// The flag is saved before the delay, so the panel stays off in later sessions even if the
		// wait never ends.
		PlayerPrefsX.SetBool("isShowRateUs", false);
		yield return new WaitForSecondsRealtime(1);
		RPU_Root.SetActive(false);
		RPU_NotNowButton.GetComponent<Button>().interactable = true;
		RPU_RateButton.GetComponent<Button>().interactable = true;

		// Rate opens the store listing only after the panel has closed.
		Rate();
	}

	private void Rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.citygame");
	}
}
