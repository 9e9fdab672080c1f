/*
 * Each frame, also in edit mode, moves this object to the point chosen by ReflectionProbePosition,
 * taken from the camera or the car.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RealtimeCubeMapPosUpdate : MonoBehaviour
{
	
	public enum Position
	{
		CamPos,
		CamXZ_GroundY,
		YFlippedCamPos,
		CarPos
	}
	
	public Position ReflectionProbePosition;
	public Transform mainCamPos, carPos;

	// Update is called once per frame
	void Update()
	{
		Vector3 camPos = mainCamPos.position;
		
		Vector3 reflProbePos = camPos;
		switch (ReflectionProbePosition) {
		case Position.CamPos:
			reflProbePos = camPos;
			break;
		case Position.CamXZ_GroundY:
			reflProbePos = camPos; 
			// Keeps the camera's x and z but drops the probe to y=0.
			reflProbePos.y = 0;
			break;
		case Position.YFlippedCamPos:
			reflProbePos = camPos;
			// A camera at y=5 gives a probe at y=-5.
			reflProbePos.y *= -1;
			break;
		case Position.CarPos:
			reflProbePos = carPos.position;
			break;
		}
		transform.position = reflProbePos;
	}
}
