/*
 * Draws the minimap render texture in a screen rectangle sized as fractions of the screen.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public RenderTexture MiniMapTexture;
    public Material MiniMapMaterial;

    public Vector4 rectOffset = new Vector4(0.81f, 0.02f, 0.18f, 0.28f);

    public float offset;
    void Awake()
    {
        offset = 10;
    }
    void OnGUI()
    {
        // On 1920x1080 the default gives x 1555.2, y 21.6, width 345.6, height 302.4.
        Rect textureRect = new Rect(rectOffset.x * Screen.width, rectOffset.y * Screen.height, rectOffset.z * Screen.width, rectOffset.w * Screen.height);
        if (Event.current.type == EventType.Repaint)
        {
            Graphics.DrawTexture(textureRect, MiniMapTexture, MiniMapMaterial);
        }
    }
}
