/*
 * Keeps the first environment object alive across scene loads and destroys any later copy that
 * starts while one is registered.
 */
using UnityEngine;

public class SingletonEnvironment : MonoBehaviour
{
    public static SingletonEnvironment EnvironmentInstance;

    // Use this for initialization
    void Start()
    {
        if (EnvironmentInstance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            EnvironmentInstance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
