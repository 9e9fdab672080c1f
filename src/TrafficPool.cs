/*
 * Acts as a shared pool of track pieces. In Start it creates amountToPool inactive children,
 * cycling through objectsToPool. Shoot reuses the first inactive piece at a given lane and z
 * offset. InitialTracks activates up to six pieces spaced along x. SharedInstance is set in Awake,
 * but pooledObjects exists only after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficPool : MonoBehaviour
{
    public static TrafficPool SharedInstance;
    public List<GameObject> pooledObjects;
    public GameObject[] objectsToPool;
    public int amountToPool;
    public GameObject poolStartPos;
    int temp;
    void Awake()
    {
        SharedInstance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < amountToPool; i++)
        {
            // temp cycles the prefab index. For example, with 3 prefabs and amountToPool 5, the
            // order is 0, 1, 2, 0, 1.
            GameObject obj = Instantiate(objectsToPool[temp], transform.position, transform.rotation);
            temp += 1;
            if (temp >= objectsToPool.Length) temp = 0;

            obj.transform.parent = transform;
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    /// <summary>
    /// Returns the first piece that is inactive in the hierarchy, without activating it, or null
    /// when every piece is in use.
    /// </summary>
    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        return null;
    }
    public void Shoot(float moveDelta, float lanePosition)
    {
        GameObject track = GetPooledObject();
        if (track != null)
        {
            // PooledTrack passes the amount it overshot z 100 as moveDelta. A piece that reached
            // 100.3 therefore restarts at local z 0.3 in the same lane, and y comes from
            // poolStartPos's world position.
            track.transform.localPosition = new Vector3(lanePosition, poolStartPos.transform.position.y, moveDelta);
            track.SetActive(true);


        }
    }

    public void InitialTracks()
    {
        for (int i = 0; i < 6; i++)
        {

            GameObject track = GetPooledObject();

            if (track != null)
            {
                // Each activated piece moves along x by 50 times (i + 1), so the offsets run 50,
                // 100 and so on up to 300 from its current position.
                track.transform.position = new Vector3(track.transform.position.x + ((i + 1) * 50), track.transform.position.y, track.transform.position.z);
                track.SetActive(true);
            }
        }
    }

}
