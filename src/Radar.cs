using UnityEngine;

/// <summary>
/// The minimap's mission marker. GameManager puts the newest mission point in slot 0 and enables
/// the radar.
/// </summary>
public class Radar : MonoBehaviour
{
    public GameObject[] trackedObjects;
}
