/*
 * Lets the player board and leave a raft, following the car flow but with no lock or availability
 * checks. The trigger shows the enter button and points both door buttons at this raft.
 * EnterExitRaft then runs the same 0.7-second fade coroutine, which toggles the configured objects
 * and calls DriveMode. DriveMode swaps the third-person camera for a SmoothFollow camera aimed at
 * the raft child named CameraFollowTransform, and toggles raftControllers. gm and uicontroller are
 * not looked up here, so they must be assigned before the trigger fires.
 */
using UnityEngine;

public class EnterRaft : MonoBehaviour {
    public UIController uicontroller;
    public GameManager gm;
    public GameObject[] raftControllers;
    public GameObject[] enabledObjects_Enter, disabledObjects_Enter, enabledObjects_Exit, disabledObjects_Exit;

    void Start() {

    }

    public void OnTriggerEnter(Collider col) {
        // Unlike the car, objects tagged PlayerCar also bring up the prompt, not only Player.
        if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("PlayerCar")) {
            uicontroller.EnterCarDoor_UI.SetActive(true);
            uicontroller.EnterCarDoor_UI.GetComponent<UnityEngine.UI.Button>().interactable = true;
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
            // The exit button also receives this raft, so a later exit acts on the same raft.
            uicontroller.ExitCarDoor_UI.GetComponent<CarDoorButton>().currentCar = this.gameObject;
        }
    }

    public void OnTriggerExit(Collider col) {
        // Only the enter button is hidden and cleared; the exit button keeps its reference to this
        // raft.
        if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("PlayerCar")) {
            uicontroller.EnterCarDoor_UI.SetActive(false);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = null;
        }
    }

    public void EnterExitRaft(bool enter) {
        StartCoroutine("EnterExit_Car_Transition", enter);
    }

    public void DriveMode(GameObject car, bool enter) {
        if (enter) {
            gm.playerObject.SetActive(false);
            gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled = false;
            // Find looks only among the raft's children by that name; if no such child exists, the
            // camera and minimap targets become null.
            gm.car_Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = car.transform.Find("CameraFollowTransform");
            gm.car_Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = car.transform.Find("CameraFollowTransform");
            gm.minimapCam.transform.parent = null;
            // Same minimap setup as the car: placed at the raft origin and looking straight down.
            gm.minimapCam.transform.parent = car.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0f, 0f, 0f);
            gm.minimapCam.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            for (int i = 0; i < raftControllers.Length; i++) {
                raftControllers[i].SetActive(true);
            }
        } else {
            gm.playerObject.SetActive(true);
            gm.minimapCam.transform.parent = null;
            gm.minimapCam.transform.parent = gm.player_Cam.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0f, 0f, 15f);
            gm.minimapCam.transform.localEulerAngles = new Vector3(34f, 0f, 0f);
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = gm.playerObject.transform;
            for (int i = 0; i < raftControllers.Length; i++) {
                raftControllers[i].SetActive(false);
            }
            // Camera control returns to the third-person camera only after the raft controls are
            // switched off.
            gm.car_Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
            gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled = true;
        }
    }

    /// <summary>
    /// Same fade-then-swap timing as the car coroutine, but with no weapon reset and no
    /// re-parenting of the vehicle.
    /// </summary>
    System.Collections.IEnumerator EnterExit_Car_Transition(bool enter) {
        if (enter) {
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);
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
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.playerObject.transform.parent = gameObject.transform;
            // The vehicle passed to DriveMode is the root of this object's hierarchy, so this
            // component can sit on a child trigger of the raft.
            DriveMode(transform.root.gameObject, true);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3f);
        } else {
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
            gm.playerObject.transform.parent = null;
            DriveMode(transform.root.gameObject, false);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3f);
        }
    }
}
