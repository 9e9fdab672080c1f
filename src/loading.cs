/*
 * Runs the startup sequence: it sets a 1280x720 fullscreen resolution and then, unless either
 * MainMenuController flag is set, plays fade and disclaimer steps. It then runs a counting loading
 * bar and switches to the main menu before deactivating itself. Each call toggles the fade panel's
 * EasyTween, so the number of calls and the waits between them set what is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading : MonoBehaviour
{

    public GameObject Mainmenu;

    public GameObject fadePanel;
    public GameObject disclaimer;

    public MainMenuController MMC;

    private int loadingval = 0;

    public Image loadingbar;
    public Text loadingPercent;
    void Start()
    {      
        Screen.SetResolution(1280, 720, true);
        StartCoroutine(st());
        
    }

    IEnumerator st()
    {
        
        // When either flag is set, none of the sequence runs and this object stays active.
        if (!MainMenuController.isGPtoMM && !MainMenuController.isGPtoLS)
        {
            fadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(5);
            fadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(.5f);
            fadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            disclaimer.SetActive(false);
            // The bar runs alongside the remaining steps, and nothing waits for it to reach 100.
            StartCoroutine("LoadingBar");
            yield return new WaitForSeconds(1.5f);
            fadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(.5f);
            MMC.MMPanel.SetActive(true);
            Mainmenu.SetActive(true);
            gameObject.SetActive(false);
        }

    }

    public IEnumerator LoadingBar()
    {
        // Each step waits 0.01 s, so a full run lasts at least 100 frames. It then restarts itself
        // by name until the count reaches 100.
        yield return new WaitForSeconds(.01f);        
        loadingval = loadingval + 1;
        loadingPercent.text = "Loading " + loadingval.ToString()+"%";
        // Dividing by 100f gives a fill between 0 and 1, so a count of 37 gives 0.37.
        loadingbar.fillAmount = loadingval / 100f;

        if (loadingval != 100)
        {
            StartCoroutine("LoadingBar");
        }
        else
        {
            // Resetting at 100 lets a later run count up from 1 again.
            loadingval = 0;

        }
    }
}
