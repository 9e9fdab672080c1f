/*
 * Scrolls the renderer's main texture offset by Pan units per second.
 */
using UnityEngine;

public class PanMaterial : MonoBehaviour {

	 public Vector2 Pan;
	 public Renderer renderer;
     private Vector2 uvOffset = Vector2.zero;
	 void Start(){

	 }
     void  LateUpdate ()
     {
         uvOffset += (Pan * Time.deltaTime);
         // The % keeps each axis within (-1, 1).
         uvOffset.x = uvOffset.x % 1;
         uvOffset.y = uvOffset.y % 1;
         renderer.material.mainTextureOffset = uvOffset;
     }
}
