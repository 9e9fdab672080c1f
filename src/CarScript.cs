using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CarScript : MonoBehaviour {
	GameManager gameManager;
	public HealthManager hm;
	public GameObject carDoor,CarBodyMesh;
	public Transform hitParticle;
	public GameObject parkedAt;
	public GameObject fireParticle,explosionParticle;
	public AudioClip[] getHitAudio;
	public AudioSource carAlarm;
	public GameObject[] backLight;
	public bool isDead;
	public bool isDriving;
	public bool incrementCarsDestroyed;
	public bool incrementObjective;
	public string objectiveName="";
	/// <summary>
	/// If this car is Traffic or not
	/// </summary>
	public bool isAI;
	public GameObject waypoint;
	/// <summary>
	/// Magnitude of the steer for Traffic car only
	/// </summary>
	public float steerMagnitude;
	/// <summary>
	/// Events triggered when this car destroyed
	/// </summary>
	[SerializeField]
	public TriggerEvents AfterDestroyed;
	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{

	}
	// Use this for initialization
	void Start () {
		if (!gameManager) {
			// Needs an object named GameManager that has a GameManager component in the scene.
			gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		}
	}
	void Update(){
		// if this car is a traffic car, get its waypoint position and calculate the steer value
		if (isAI) {
			Vector3 relative = transform.InverseTransformPoint (waypoint.transform.position);
			// Sine of the angle to the waypoint, -1 full left to 1 full right; e.g. local (3,0,4)
			// gives 0.6. A waypoint at the car's origin divides by zero.
			steerMagnitude = relative.x / relative.magnitude;
			EVP.VehicleController vc = GetComponent<EVP.VehicleController> ();
			vc.steerInput = steerMagnitude;
			vc.throttleInput = 1;
		}
	}	
/// <summary>
/// Trigger check for the AI system
/// </summary>
/// <param name="col">Col.</param>
	public void OnTriggerEnter(Collider col){
		//if col is a worldnode object, check the nodetype, if its a traffic, set the waypoint to its next connected node
		if (col.gameObject.CompareTag ("WorldNode")) {
			if(col.gameObject.GetComponent<Nodes>().nodeType==Nodes.NodeType.Traffic){
				// Always takes the first connection, so a traffic car never picks another branch.
				waypoint = col.GetComponent<Nodes> ().connect_Nodes [0];
			}			
		}
	}
	/// <summary>
	/// check the if this car is a parked vehicle, and has left its spot, retun the isOccupied to false and the occupiedBy to null
	/// </summary>
	/// <param name="col">Col.</param>
	public void OnTriggerExit(Collider col){
			if (col.gameObject.CompareTag ("WorldNode")) {
				if (col.gameObject.GetComponent<Nodes> ().nodeType == Nodes.NodeType.ParkedVehicle) {
					if (col.GetComponent<Nodes>().isOccupied) {
						// Frees the spot only if this car is the one recorded there.
						if (col.GetComponent<Nodes>().OccupiedBy == this.gameObject) {
							col.GetComponent<Nodes>().isOccupied = false;
							col.GetComponent<Nodes>().OccupiedBy = null;
						}
					}				
				}
			}
		}
	/// <summary>
	/// An IEnumerator that blinks the car back light while the alarm is playing, and turns it off when it stops
	/// </summary>
	/// <returns>The off.</returns>
	public IEnumerator LightsOnOff()
	{
		backLight[0].SetActive(true);
		yield return new WaitForSeconds(0.25f);
		backLight[0].SetActive(false);
		yield return new WaitForSeconds(0.25f);
		// Each pass blinks once over 0.5 s and starts a new pass while the alarm plays.
		if (carAlarm.isPlaying)
		{
			StartCoroutine("LightsOnOff");
		}else
		{
			backLight [0].SetActive (false);
		}			
	}
	/// <summary>
	/// An interface that reduce the health level on this car based on the damage
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="target">Target.</param>
	public void GetHit(int damage,Transform target,bool isGun=false )
	{		
		// Damage applies only while health is positive; the death block below still runs at zero.
		if (hm.health > 0)
		{		
			// Started once, so repeated hits during the alarm don't stack blink loops.
			if (!carAlarm.isPlaying)
			{
				carAlarm.Play();
				StartCoroutine("LightsOnOff");
			}
			hm.health -= damage;				
			CarBodyMesh.GetComponent<Animator>().StopPlayback();
			CarBodyMesh.GetComponent<Animator>().Play("Passied_Damage");
			if (!isGun) {
				Instantiate (hitParticle, target.GetComponent<Collider> ().ClosestPointOnBounds (transform.position), Quaternion.identity);
			}
	
			if (!isGun) {
				// The int Range excludes its max, so the index is always valid; an empty array
				// throws.
				GetComponent<AudioSource> ().PlayOneShot (getHitAudio [(int)Random.Range (0, getHitAudio.Length)]);		
			}				
			// Fire starts only if health lands exactly on 60; e.g. 25-point hits from 100 skip it.
			if (hm.health == 60)				
			{
				fireParticle.SetActive(true);
				carAlarm.Stop();
			}
		}
		if (hm.health <= 0) {
			// Clamp so health never reads negative after a large hit.
			hm.health = 0;
			// Guards so the objective count and AfterDestroyed fire once per car.
			if (!isDead) {
				isDead = true;
				if (incrementObjective) {
					gameManager.IncrementObjective (objectiveName, 1);
				}
				// Untagged so lookups by the old tag no longer find the wreck.
				gameObject.tag = "Untagged";
				carAlarm.Stop ();
				StopAllCoroutines ();
				if (carDoor) {
					carDoor.GetComponent<EnterCar> ().uicontroller.EnterCarDoor_UI.SetActive (false);
				}
				if (carDoor) {
					carDoor.SetActive (false);
				}
				fireParticle.SetActive (false);
				explosionParticle.SetActive (true);
				AfterDeathActions ();
			}

		}
	}
	/// <summary>
	/// This method calls the AfterDestroyed TriggerEvents
	/// </summary>
	public void AfterDeathActions(){		
		AfterDestroyed.Invoke();	
	}

}
