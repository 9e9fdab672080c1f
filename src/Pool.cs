/*
 * Holds a fixed-size array of inactive copies of one prefab. CreatePool must run before GetObject,
 * which activates and returns the first copy not currently active.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    GameObject[] ObjectPool;
    GameObject ObjectToPool;
    public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
    {
        ObjectPool = new GameObject[numberOfObjects];
        this.ObjectToPool = ObjectToPool;

        for (int i = 0; i < ObjectPool.Length; i++)
        {
            ObjectPool[i] = Instantiate(ObjectToPool);
            ObjectPool[i].SetActive(false);
        }
    }

    /// <summary>
    /// Slots are scanned in order, and a slot can be handed out again once its object is
    /// deactivated. The method returns null when every live copy is active.
    /// </summary>
    public GameObject GetObject()
    {
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            if (ObjectPool[i])
            {
                if (!ObjectPool[i].activeSelf)
                {
                    ObjectPool[i].SetActive(true);
                    return ObjectPool[i];
                }
            }
            else
            {
                // A destroyed slot is refilled, and the fresh instance is returned.
                ObjectPool[i] = Instantiate(ObjectToPool);
                ObjectPool[i].SetActive(true);
                return ObjectPool[i];
            }
        }

        return null;
    }
}
