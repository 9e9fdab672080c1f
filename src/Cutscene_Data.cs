using UnityEngine;

/// <summary>
/// Holds cutscene caption text and a duration, set in the Inspector.
/// </summary>
public class Cutscene_Data : MonoBehaviour
{
    
    public string textCam;
    public string textBlack;
    public float duration;

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
