/*
 * Runs a point of interest. When an object with one of the activator tags enters the trigger, it
 * checks resource and objective requirements against the GameManager. If any are unmet it shows a
 * panel listing them; otherwise it spends consumable resources and activates. Activation fires the
 * enter events, hides controls and locks the player as configured, opens the dialogue panel and
 * deactivates this object. The dialogue is paged with UpdatePointText. ConversationCompleted_OK
 * then undoes the locks, fires the done events and enables the next point.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.UI;

public class TriggerActionScript_Old : MonoBehaviour
{
    public string insufficientRequirementsText = "You need the following items to start this mission:";
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Index of the next PointText page to show; Start shows page 0 and moves it to 1.
    /// </summary>
    int storyIndex = 0;
    public bool UpdateSummaryPoint;
    public string SummaryPoint;
    public GameObject nextPOI;
    public Button nextButton;
    public bool isTutorialPoint;
    public bool disableControlsOnEnter = true;
    public bool lockPlayerOnEnter = true;
    public bool enableControlsOnOK = true;
    public bool unlockPlayerOnOK = true;
    public GameManager.ResourceRequirements[] POIRequirements;
    public List<string> activatorTags;

    [SerializeField]
    public TriggerEvents TriggerEnter_Events;
    [SerializeField]
    public TriggerEvents TriggerExit_Events;
    [SerializeField]
    public TriggerEvents Trigger_ConversationDone_OK;

    public UIController UIC;
    public GameManager GM;
    public bool DoNotCloseMiniMap;

    // Use this for initialization
    void Start()
    {
        // Without a GameManager in the scene, GM and UIC keep their inspector values.
        if (GameObject.Find("GameManager"))
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
            UIC = GM.uicontroller;
        }

        if (PointUI)
        {
            PointUI.transform.GetComponentInChildren<AutoType>(true).story = PointText[0];

            // Reactivates every button under the panel, including inactive ones such as Next,
            // which UpdatePointText hides after the last page.
            foreach (Button button in PointUI.transform.GetComponentsInChildren<Button>(true))
            {
                button.gameObject.SetActive(true);
            }
        }
        storyIndex++;
    }

    public void UpdatePointText()
    {
        // With three pages, Start leaves the index at 1. The first call plays page 1, and the
        // second plays page 2, raising the index to 3 and hiding Next. Later calls do nothing.
        if (storyIndex < PointText.Length)
        {
            // Clears the text and stops the running typing coroutine before starting the new page,
            // so two pages never type over each other.
            PointUI.transform.GetComponentInChildren<AutoType>().story = string.Empty;
            PointUI.transform.GetComponentInChildren<Text>().text = string.Empty;
            PointUI.transform.GetComponentInChildren<AutoType>().StopCoroutine("PlayText");

            PointUI.transform.GetComponentInChildren<AutoType>().story = PointText[storyIndex];
            PointUI.transform.GetComponentInChildren<AutoType>().StartCoroutine("PlayText");
            storyIndex++;

            if (storyIndex == PointText.Length)
            {
                PointUI.transform.Find("Next").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            // Every requirement is checked rather than stopping at the first failure, so the
            // message lists all shortfalls.
            bool allRequirementSatisfied = true;
            string requirementsTextIfNotMet = insufficientRequirementsText;

            for (int i = 0; i < POIRequirements.Length; i++)
            {
                // An Overall requirement fails only when the inventory value is below
                // requiredValue, so holding 2 against 2 required passes.
                if (POIRequirements[i].requirementType == GameManager.ResourceRequirements.RequirementType.Overall)
                {
                    if (GM.playerInventory.Single(x => x.resourceName == POIRequirements[i].resourceName) != null
                        && GM.playerInventory.Single(x => x.resourceName == POIRequirements[i].resourceName).resourceValue < POIRequirements[i].requiredValue)
                    {
                        allRequirementSatisfied = false;

                        // Appends a space, the requirement name, a colon and the required amount
                        // to the message.
                        requirementsTextIfNotMet += " " + POIRequirements[i].resourceName + ": " + POIRequirements[i].requiredValue;
                    }
                }
                else if (POIRequirements[i].requirementType == GameManager.ResourceRequirements.RequirementType.Objectives)
                {
                    // Objective requirements are checked only in a numbered level that has at
                    // least one objective; otherwise they count as met.
                    if (GameManager.currentActiveLevel > 0)
                    {
                        if (GM.currentLevelManager.levelObjectives.Count > 0)
                        {
                            if (GM.currentLevelManager.levelObjectives.Single(x => x.objectiveName == POIRequirements[i].resourceName) != null
                            && GM.currentLevelManager.levelObjectives.Single(x => x.objectiveName == POIRequirements[i].resourceName).currentValue < POIRequirements[i].requiredValue)
                            {
                                allRequirementSatisfied = false;

                                requirementsTextIfNotMet += " " + POIRequirements[i].resourceName + ": " + POIRequirements[i].requiredValue;
                            }
                        }
                    }
                }
            }

            if (allRequirementSatisfied)
            {
                requirementsTextIfNotMet = string.Empty;

                // Resources are spent only after every requirement passes, and only those marked
                // consumable, so a failed entry takes nothing.
                for (int i = 0; i < POIRequirements.Length; i++)
                {
                    if (POIRequirements[i].requirementType == GameManager.ResourceRequirements.RequirementType.Overall && POIRequirements[i].consumable)
                    {
                        if (GM.playerInventory.Single(x => x.resourceName == POIRequirements[i].resourceName) != null)
                        {
                            GM.UseResource(POIRequirements[i].resourceName, POIRequirements[i].requiredValue);
                        }
                    }
                }

                ActivateAction();
            }
            else
            {
                // On failure the trigger stays active, so leaving and entering again repeats the
                // check.
                GM.uicontroller.insufficientResourcesPanelText.text = requirementsTextIfNotMet;
                GM.uicontroller.insufficientResourcesPanel.SetActive(true);
            }
        }
    }

    public void ActivateAction()
    {
        // Public, so it can also be called without the requirement check. Unless DoNotCloseMiniMap
        // is set, it hides the summary UI, puts away the ranged weapon and turns the minimap off;
        // ConversationCompleted_OK turns the minimap back on.
        if (!DoNotCloseMiniMap)
        {
            if (GM)
            {
                UIC.SummaryPointUI.SetActive(false);
                GM.playerObject.GetComponent<PlayerScript>().W_UseRangedWeapon(false);

                GM.minimapCam.SetActive(false);
                GM.minimapCam.GetComponent<GUIManager>().enabled = false;
            }
        }

        TriggerEnter_Events.Invoke();

        if (disableControlsOnEnter)
        {
            GM.uicontroller.InGameUI.SetActive(false);
        }

        if (lockPlayerOnEnter)
        {
            GM.LockUnlockPlayerMovement(true);
        }

        // Tutorial points skip the panel animation here and in ConversationCompleted_OK, keeping
        // the two calls paired.
        if (!isTutorialPoint)
        {
            PointUI.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }

        if (PointUI)
        {
            if (PointUI.transform.Find("OK"))
            {
                // Makes OK clickable so the player can close the dialogue and reach
                // ConversationCompleted_OK.
                PointUI.transform.Find("OK").gameObject.GetComponent<Button>().interactable = true;
            }
        }

        // An inactive object gets no further trigger callbacks, so the point fires once unless
        // something reactivates it.
        gameObject.SetActive(false);
    }

    public void OnTriggerExit(Collider col)
    {
        // Exit events fire on any matching exit, even when the entry failed its requirements.
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerExit_Events.Invoke();
        }
    }

    public void ConversationCompleted_OK()
    {
        // Reverses ActivateAction according to the OK flags, and activates nextPOI so points run
        // one after another.
        if (nextButton)
        {
            nextButton.gameObject.SetActive(true);
        }

        Trigger_ConversationDone_OK.Invoke();

        if (nextPOI)
        {
            nextPOI.SetActive(true);
        }

        if (enableControlsOnOK)
        {
            GM.uicontroller.InGameUI.SetActive(true);
        }

        if (unlockPlayerOnOK)
        {
            GM.LockUnlockPlayerMovement(false);
        }

        if (!isTutorialPoint)
        {
            PointUI.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (UpdateSummaryPoint)
        {
            if (GM)
            {
                GM.SummaryPointUpdate(SummaryPoint);
            }
        }

        // The minimap returns only outside video mode, whatever DoNotCloseMiniMap says.
        if (!GM.GameVideoMode)
        {
            if (GM)
            {
                GM.minimapCam.SetActive(true);
                GM.minimapCam.GetComponent<GUIManager>().enabled = true;
            }
        }
    }

    /// <summary>
    /// A serializable subclass so the events can be set up in the inspector.
    /// </summary>
    [System.Serializable]
    public class TriggerEvents : UnityEvent
    { }
}
