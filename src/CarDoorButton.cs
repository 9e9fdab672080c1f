/*
 * Puts the player into or out of a car or raft, and unlocks car doors with lock picks. On entry,
 * enterexit stores this button's car on the shared GameManager. On exit it reads the car back from
 * there, so an exit button needs no car of its own. It then hands off to the vehicle's EnterRaft
 * component when it has one, and to EnterCar otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CarDoorButton : MonoBehaviour
{
    private GameManager gm;
    public GameObject currentCar;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void enterexit(bool val)
    {
        // Falls back to a lookup here when Start has not yet set the manager.
        if(gm == null)
        {
            gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        if (val)
        {
            gm.currentCar = currentCar;
            currentCar.transform.parent.GetComponent<AudioSource>().Play();
            // Disables this button so the same entry cannot be triggered twice.
            GetComponent<Button>().interactable = false;
        }
        else if (!val)
        {
            currentCar = gm.currentCar;
        }

        if (currentCar.GetComponent<EnterRaft>())
        {
            currentCar.GetComponent<EnterRaft>().EnterExitRaft(val);
        }
        else
        {
            currentCar.GetComponent<EnterCar>().EnterExitCar(val);
        }
    }

    public void PickCarLock()
    {
        // Acts only when at least one lock pick is held, spending exactly one; with zero picks
        // nothing happens.
        if (gm.playerInventory.Single(x => x.resourceName == GameManager.ResourceType.LockPicks).resourceValue > 0)
        {
            gm.UseResource(GameManager.ResourceType.LockPicks, 1);
            currentCar.GetComponent<EnterCar>().isLocked = false;
            currentCar.GetComponent<AudioSource>().Play();
            gm.uicontroller.LockPick_UI.SetActive(false);
            gm.uicontroller.EnterCarDoor_UI.GetComponent<Button>().interactable = true;
        }
    }
}
