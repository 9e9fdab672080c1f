/*
 * Acts as a trigger around the player that wakes nearby enemies and spawns world content. Entering
 * enemies are switched on and added to the player's enemiesInSight list, and distant world nodes
 * ask WorldManager for NPCs, parked cars or traffic. On exit, undetected enemies are put back to
 * sleep, pedestrians are deactivated and uncounted, and parked cars not being driven are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using UnityEngine.AI;

public class enemyInSight : MonoBehaviour {
	public PlayerScript playerscript;

	private WorldManager wm;
	private VehiclesSpawner vs;
	private GameManager gm;

	// Use this for initialization
	void Start () {
		wm = GameObject.Find ("WorldManager").GetComponent<WorldManager>();
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();
		playerscript = gm.playerObject.GetComponent<PlayerScript>();
	}

	void OnTriggerEnter (Collider col){

		if (col.CompareTag ("Enemy")) {

			// Enemies with RunCirclesNavMesh are left as they are. Others are woken by enabling
			// animation, navigation and AI and by making the rigidbody non-kinematic.
			if (!col.GetComponent<RunCirclesNavMesh> ()) {
				col.GetComponent<Animator> ().enabled = true;
				col.GetComponent<NavMeshAgent> ().enabled = true;
				col.GetComponent<ThirdPersonCharacter> ().enabled = true;
				col.GetComponent<AICharacterControl> ().enabled = true;
				col.GetComponent<EnemyAI_Alternate> ().enabled = true;
				col.GetComponent<Rigidbody> ().isKinematic = false;
			}


			// Dead enemies and duplicates are never added to the list.
			if(!playerscript.enemiesInSight.Contains(col.gameObject) && !col.gameObject.GetComponent<EnemyAI_Alternate>().isDead){
				playerscript.enemiesInSight.Add(col.gameObject);
			}
		}
		else if (col.CompareTag ("Pedestrian")) {

			if (!playerscript.enemiesInSight.Contains (col.gameObject)) {
				if (!col.gameObject.GetComponent<EnemyAI_Alternate> ().isDead) {
					playerscript.enemiesInSight.Add (col.gameObject);
				}

				if(wm.pedsStatus == WorldManager.PedsStatus.Panic){
					
				}

				
			}
		}

		// Only nodes more than 18 units from this trigger's centre spawn anything; for example, a
		// node entering at 20 units spawns, but one at 10 does not.
		if(col.CompareTag("WorldNode") && Vector3.Distance(col.transform.position, transform.position) > 18){

			if(col.GetComponent<Nodes>().nodeType == Nodes.NodeType.Patrol || col.GetComponent<Nodes>().nodeType == Nodes.NodeType.Police){

				// The maxPeds check is repeated before each of the concurrentSpawnedNPCs spawns.
				for(int i = 0; i<col.GetComponent<Nodes>().concurrentSpawnedNPCs; i++) {
					if (wm.currentPeds < wm.maxPeds) {
						wm.Shoot (col.gameObject);
					}
				}
			}

			else if(col.GetComponent<Nodes>().nodeType == Nodes.NodeType.ParkedVehicle){
				// A parked-car node spawns only when it is neither flagged occupied nor holding a
				// car.
				if (!col.GetComponent<Nodes> ().isOccupied && col.GetComponent<Nodes> ().OccupiedBy == null) {
					wm.ShootV (col.gameObject, false);
				}
			}

			else if(col.GetComponent<Nodes>().nodeType == Nodes.NodeType.Traffic){

				if (col.GetComponent<Nodes> ().AllowSpawn && wm.currentTrafficCars < wm.maxTrafficCars) {
					wm.ShootV (col.gameObject, true);
				}
			}
		}
	}

	void OnTriggerExit (Collider col){
		if (col.CompareTag ("Enemy")) {

			// Enemies that have detected the player stay awake after leaving, but every enemy is
			// removed from the list.
			if (!col.GetComponent<EnemyAI_Alternate> ().playerDetected) {
				if (!col.GetComponent<RunCirclesNavMesh> ()) {
					col.GetComponent<Animator> ().enabled = false;
					col.GetComponent<NavMeshAgent> ().enabled = false;
					col.GetComponent<ThirdPersonCharacter> ().enabled = false;
					col.GetComponent<AICharacterControl> ().enabled = false;
					col.GetComponent<EnemyAI_Alternate> ().enabled = false;
					col.GetComponent<Rigidbody> ().isKinematic = true;
				}
			}
			if (playerscript.enemiesInSight.Contains (col.gameObject)) {
				playerscript.enemiesInSight.Remove (col.gameObject);
			}
		}
		if(col.CompareTag("Pedestrian")){
			// Leaving pedestrians are deactivated and reset: their node links are cleared, the
			// panic coroutine is stopped and panicOnced is set back to false.
			col.gameObject.SetActive (false);
			col.gameObject.GetComponent<PedestrianBehaviour> ().ParentNode = null;
			col.gameObject.GetComponent<PedestrianBehaviour> ().currentTargetNode = null;
			col.GetComponent<EnemyAI_Alternate> ().StopCoroutine ("PanicByShooting");
			col.GetComponent<EnemyAI_Alternate> ().panicOnced = false;


			// currentPeds drops only for pedestrians still in the list, so each listed pedestrian
			// lowers it once.
			if(playerscript.enemiesInSight.Contains(col.gameObject)){
				playerscript.enemiesInSight.Remove(col.gameObject);
				wm.currentPeds--;
			}
		}
		if(col.CompareTag("Car")){
			

		}

		// Leaving a parked-car node frees it, and its car is hidden unless it is being driven.
		if(col.CompareTag("WorldNode") && col.GetComponent<Nodes>().nodeType == Nodes.NodeType.ParkedVehicle && col.GetComponent<Nodes>().isOccupied && col.GetComponent<Nodes>().OccupiedBy!=null){
			col.gameObject.GetComponent<Nodes>().isOccupied = false;
			if (!col.GetComponent<Nodes> ().OccupiedBy.GetComponent<CarScript> ().isDriving) {
				col.GetComponent<Nodes> ().OccupiedBy.SetActive (false);
			}
			col.GetComponent<Nodes> ().OccupiedBy = null;
		}

	}

}
