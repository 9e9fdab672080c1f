/*
 * Lets the player get into and out of a car. A trigger collider shows the enter or lock-pick door
 * buttons and hands them this car. EnterExitCar then runs a coroutine that fades the screen,
 * toggles configured object lists and calls DriveMode to swap between on-foot and driving state.
 * Start must run before any trigger or transition, because it fills gm, uicontroller and the
 * vehicle holder by scene lookup. The swap happens only after a 0.7-second wait under a 0.7-second
 * fade, so it takes place while the screen is covered; the fade length is then set back to 3
 * seconds.
 */
using UnityEngine;

public class EnterCar : MonoBehaviour {
    public GameObject PlayerVehicles_Holder;
    public GameObject PlayerVehicleRoot, carCollider;
    public UIController uicontroller;
    public GameManager gm;
    /// <summary>
    /// When true, the player is offered only lock picking: the enter button is shown but cannot be
    /// clicked.
    /// </summary>
    public bool isLocked = false;
    /// <summary>
    /// Consulted only when the car is unlocked; false leaves the enter button visible but not
    /// clickable.
    /// </summary>
    public bool isAvailable = false;
    /// <summary>
    /// Switched on by DriveMode when entering and off when exiting.
    /// </summary>
    public GameObject[] carControllers;
    /// <summary>
    /// Applied while the fade covers the screen; an entry with an EasyTween has its animation
    /// toggled instead of being set active or inactive.
    /// </summary>
    public GameObject[] enabledObjects_Enter, disabledObjects_Enter, enabledObjects_Exit, disabledObjects_Exit;

    void Start() {
        // Found by object name, so objects with exactly these names must exist in the scene when
        // Start runs.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        PlayerVehicles_Holder = GameObject.Find("VehiclesContainer");
    }

    /// <summary>
    /// Only stores the flag; the door buttons reflect it on the next trigger entry, not
    /// immediately.
    /// </summary>
    public void SetVehicleAvailability(bool val) {
        isAvailable = val;
    }

    public void OnTriggerEnter(Collider col) {
        if (col.gameObject.CompareTag("Player")) {
            // Locked case: both buttons are shown and both receive this car, but only lock picking
            // is clickable.
            if (isLocked == true) {
                uicontroller.LockPick_UI.SetActive(true);
                uicontroller.EnterCarDoor_UI.SetActive(true);
                uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
                uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
                uicontroller.EnterCarDoor_UI.GetComponent<UnityEngine.UI.Button>().interactable = false;
                uicontroller.LockPick_UI.GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
            else {
                if (isAvailable) {
                    uicontroller.EnterCarDoor_UI.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    uicontroller.LockPick_UI.GetComponent<UnityEngine.UI.Button>().interactable = false;
                } else {
                    uicontroller.EnterCarDoor_UI.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    uicontroller.LockPick_UI.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
                // Unlocked case: the lock-pick button is hidden whatever isAvailable says, while
                // the enter button is shown and was made clickable above only if the car is
                // available.
                uicontroller.EnterCarDoor_UI.SetActive(true);
                uicontroller.LockPick_UI.SetActive(false);
                uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
                uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
            }
        }
    }

    public void OnTriggerExit(Collider col) {
        if (col.gameObject.CompareTag("Player")) {
            // Hides both buttons and clears their car reference, so they no longer point at this
            // car once the player leaves.
            uicontroller.EnterCarDoor_UI.SetActive(false);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = null;
            uicontroller.LockPick_UI.SetActive(false);
            uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = null;
        }
    }

    public void EnterExitCar(bool enter) {
        // Started by name, so the string must match the coroutine method below exactly.
        StartCoroutine("EnterExit_Car_Transition", enter);
    }

    /// <summary>
    /// car is the vehicle root; the coroutine always passes PlayerVehicleRoot. Entering hides the
    /// player, turns off its camera and audio listener, aims the car camera at PlayerVehicleRoot
    /// and moves the minimap under the car. Exiting reverses each of these steps.
    /// </summary>
    public void DriveMode(GameObject car, bool enter) {
        if (enter) {
            gm.playerObject.SetActive(false);
            gm.player_Cam.GetComponent<Camera>().enabled = false;
            gm.player_Cam.GetComponent<AudioListener>().enabled = false;
            gm.car_Cam.GetComponent<EVP.VehicleCameraController>().target = PlayerVehicleRoot.transform;
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = car.transform;
            // The parent is cleared and then set to the car, and the local pose is reset, so the
            // minimap camera sits at the car origin looking straight down (90 degrees about X).
            gm.minimapCam.transform.parent = null;
            gm.minimapCam.transform.parent = car.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0f, 0f, 0f);
            gm.minimapCam.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            gm.car_Cam.SetActive(true);
            uicontroller.InGameUI.SetActive(false);
            uicontroller.vehicleControls.SetActive(true);
            for (int i = 0; i < carControllers.Length; i++) {
                carControllers[i].SetActive(true);
            }
            // Frees the rigidbody for driving; on exit every position and rotation axis is frozen
            // so the parked car stays put.
            car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // An AI-driven car is taken over by dropping its AI flag and its waypoint.
            if (car.GetComponent<CarScript>().isAI == true) {
                car.GetComponent<CarScript>().isAI = false;
                car.GetComponent<CarScript>().waypoint = null;
            }
            // Every MonoBehaviour on the car root is enabled here and disabled on exit, so those
            // scripts run only while the car is driven.
            MonoBehaviour[] scriptList = car.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour script in scriptList) {
                script.enabled = true;
            }
            car.GetComponent<CarScript>().isDriving = true;
            car.tag = ("PlayerCar");
            // The collider takes the same tag and is switched off and on so that it rejoins
            // physics under the new tag.
            if (carCollider) {
                carCollider.tag = ("PlayerCar");
                carCollider.SetActive(false);
                carCollider.SetActive(true);
            }
        } else {
            gm.playerObject.SetActive(true);
            gm.minimapCam.transform.parent = null;
            // The minimap goes back under the player camera, 15 units along its local Z and tilted
            // 34 degrees about X, and follows the player again.
            gm.minimapCam.transform.parent = gm.player_Cam.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0f, 0f, 15f);
            gm.minimapCam.transform.localEulerAngles = new Vector3(34f, 0f, 0f);
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = gm.playerObject.transform;
            gm.car_Cam.SetActive(false);
            uicontroller.InGameUI.SetActive(true);
            uicontroller.vehicleControls.SetActive(false);
            for (int i = 0; i < carControllers.Length; i++) {
                carControllers[i].SetActive(false);
            }
            car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;
            MonoBehaviour[] scriptList = car.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour script in scriptList) {
                script.enabled = false;
            }
            gm.player_Cam.GetComponent<Camera>().enabled = true;
            gm.player_Cam.GetComponent<AudioListener>().enabled = true;
            car.GetComponent<CarScript>().isDriving = false;
            car.tag = ("Car");
            if (carCollider) {
                carCollider.tag = ("Car");
                carCollider.SetActive(false);
                carCollider.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The order is prepare, fade in for 0.7 s, then apply the lists and DriveMode while the screen
    /// is covered, fade out, and finally restore a 3 s fade duration after another 0.7 s.
    /// </summary>
    System.Collections.IEnumerator EnterExit_Car_Transition(bool enter) {
        if (enter) {
            // Detaches the car from its holder while it is driven; the exit branch puts it back
            // under VehiclesContainer.
            PlayerVehicleRoot.transform.SetParent(null);
            // With a weapon equipped (index above 0), the weapon system is reset and an extra
            // second passes, so entering takes 1.7 s before the fade ends instead of 0.7 s.
            if (gm.playerObject.GetComponent<PlayerScript>().CurrentEquippedWeapon > 0) {
                gm.playerObject.GetComponent<PlayerScript>().ResetPlayerWeaponSystem();
                yield return new WaitForSeconds(1f);
            }
            // The minimap camera is hidden for the duration of the fade and shown again after the
            // wait.
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);
            PlayerVehicleRoot.GetComponent<CarScript>().carAlarm.Stop();
            // Stopping by name affects only a LightsOnOff coroutine that CarScript started by
            // name.
            PlayerVehicleRoot.GetComponent<CarScript>().StopCoroutine("LightsOnOff");
            foreach (GameObject GO in enabledObjects_Enter) {
                if (GO.GetComponent<EasyTween>() != null) {
                    GO.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                } else {
                    GO.SetActive(true);
                }
            }
            foreach (GameObject GO in disabledObjects_Enter) {
                if (GO.GetComponent<EasyTween>() != null) {
                    GO.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                } else {
                    GO.SetActive(false);
                }
            }
            // A second toggle of the fade panel reverses its animation and reveals the scene.
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // The hidden player is parented to this object so it travels with the car.
            gm.playerObject.transform.parent = gameObject.transform;
            DriveMode(PlayerVehicleRoot, true);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3f);
        } else {
            PlayerVehicleRoot.transform.SetParent(PlayerVehicles_Holder.transform);
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);
            foreach (GameObject GO in enabledObjects_Exit) {
                if (GO.GetComponent<EasyTween>() != null) {
                    GO.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                } else {
                    GO.SetActive(true);
                }
            }
            foreach (GameObject GO in disabledObjects_Exit) {
                if (GO.GetComponent<EasyTween>() != null) {
                    GO.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                } else {
                    GO.SetActive(false);
                }
            }
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // The player is unparented before DriveMode reactivates it on exit.
            gm.playerObject.transform.parent = null;
            DriveMode(PlayerVehicleRoot, false);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3f);
        }
    }
}
