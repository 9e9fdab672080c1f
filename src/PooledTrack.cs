using UnityEngine;

public class PooledTrack : MonoBehaviour
{
    public int trackSpeed;
    public float moveDelta;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, 0, trackSpeed * Time.deltaTime);

        if (transform.localPosition.z >= 100)
        {


            // Carrying the overshoot keeps spacing even: z 103.5 respawns at z 3.5.
            moveDelta = transform.localPosition.z - 100;
            // Deactivating first lets GetPooledObject hand back this same track.
            gameObject.SetActive(false);
            TrafficPool.SharedInstance.Shoot(moveDelta, transform.localPosition.x);
        }
    }
}
