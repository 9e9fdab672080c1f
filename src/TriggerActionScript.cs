/*
 * Steps a point panel through its texts and applies per-object actions when tagged colliders enter
 * or leave the trigger. On entry, objects with an EasyTween have their animation toggled, and the
 * player motor's timeScale is set to 0. Every other object is enabled or disabled by the action at
 * the same index. Exit applies only the enable and disable actions. Either event can also
 * deactivate this object.
 */
using Invector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// this class handles trigger event actions like opening and closing doors,activating and deactivating gameobject etc.
/// </summary>
public class TriggerActionScript : MonoBehaviour
{
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// UpdatePointText first shows index 1, so entry 0 is the text already on the panel.
    /// </summary>
    int text_Index = 0;

    public List<string> activatorTags;
    public GameObject[] triggerEnterActionObjects;
    public enum Action { Enable, Disable };
    public Action[] trtriggerEnterActionList;
    public bool disableOnTriggerEnter;

    public GameObject[] triggerExitActionObjects;
    public Action[] trtriggerExitActionList;
    public bool disableOnTriggerExit;

    public GameManager gameManager;



    // Start is called before the first frame update
    void Start()
    {
    }
    public void UpdatePointText()
    {
        // The click sound plays on every call, even after the last text has been reached.
        gameManager.uicontroller.GetComponent<AudioSource>().PlayOneShot(gameManager.uicontroller.buttonPress);
        // With 3 texts, successive calls move the index to 1 and then 2, and the Next button is
        // hidden at 2. Later calls change no text.
        if (text_Index < PointText.Length - 1)
        {
            text_Index += 1;
            PointUI.transform.Find("PointText").GetComponent<Text>().text = PointText[text_Index];
            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.Find("Next").gameObject.SetActive(false);
            }

        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            // The action arrays are read at the same index as the object arrays, so each
            // non-tweened object needs an action at its position. Objects with an EasyTween never
            // read their action entry.
            for (int i = 0; i < triggerEnterActionObjects.Length; i++)
            {
                if (triggerEnterActionObjects[i].GetComponent<EasyTween>() != null)
                {
                    // The timeScale is set once for every tweened object in the list.
                    gameManager.playerObject.GetComponent<vThirdPersonMotor>().timeScale = 0;
                    triggerEnterActionObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                    Debug.Log(col.gameObject.name);
                }
                else if (trtriggerEnterActionList[i] == Action.Enable)
                {
                    triggerEnterActionObjects[i].SetActive(true);
                }
                else if (trtriggerEnterActionList[i] == Action.Disable)
                {
                    triggerEnterActionObjects[i].SetActive(false);
                }
            }
            if (disableOnTriggerEnter)
            {
                gameObject.SetActive(false);
            }

        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            // Exit does not check for EasyTween, so every exit object is driven only by its action
            // entry.
            for (int i = 0; i < triggerExitActionObjects.Length; i++)
            {
                if (trtriggerExitActionList[i] == Action.Enable)
                {
                    triggerExitActionObjects[i].SetActive(true);
                }
                else if (trtriggerExitActionList[i] == Action.Disable)
                {
                    triggerExitActionObjects[i].SetActive(false);
                }
            }
            if (disableOnTriggerExit)
            {
                gameObject.SetActive(false);
            }


        }
    }
}
