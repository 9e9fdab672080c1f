/*
 * Renders the scene from this object's position into a cubemap render texture, also in edit mode,
 * and sets it as the global shader texture colin_SpecCube0. A hidden, disabled camera and the
 * texture are created when missing and destroyed in OnDisable. Each LateUpdate renders all six
 * faces or one face per frame, and the bit1 to bit6 toggles further limit which faces are drawn.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RealtimeCubeMapRender : MonoBehaviour {
	public int cubemapSize = 128;
	public	bool oneFacePerFrame = false;
	public	float zNear = 1.0f;
	public	float zFar = 100.0f;
	public Shader replacementRender;
	
	private	Camera cam;
	private	RenderTexture rtex;

    public LayerMask culling;
    public bool bit1;
    public bool bit2;
    public bool bit3;
    public bool bit4;
    public bool bit5;
    public bool bit6;
     // Use this for initialization
	void Start () {
		UpdateCubemap(63);		// always update all faces on start
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (oneFacePerFrame)
		{
			// Cycles through faces 0 to 5; frame 14 gives face 2 and mask 4.
			var faceToRender = Time.frameCount % 6;
			var faceMask = 1 << faceToRender;
			UpdateCubemap(faceMask);
		}
		else
		{
			UpdateCubemap(63);
		}
	}
	
	void UpdateCubemap (int faceMask) {
		if (!cam)
		{
			GameObject go = new GameObject( "CubemapCamera", typeof(Camera) );
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = transform.position;
			go.transform.rotation = Quaternion.identity;
			cam = go.GetComponent<Camera>();
			cam.nearClipPlane = zNear;
			cam.farClipPlane = zFar;
			cam.cullingMask = culling;
			cam.clearFlags = CameraClearFlags.Skybox;
			cam.backgroundColor = Color.black;
			cam.enabled = false;
			cam.SetReplacementShader(replacementRender,"RenderType");
		}

		if (!rtex)
		{
			rtex = new RenderTexture(cubemapSize, cubemapSize, 16);
			rtex.isCubemap = true;
			rtex.hideFlags = HideFlags.HideAndDontSave;
		}

		Shader.SetGlobalTexture("colin_SpecCube0", rtex);
		cam.transform.position = transform.position;
		// Only faces set in both masks render; with oneFacePerFrame and bit3 off, mask 4 draws
		// nothing that frame.
		cam.RenderToCubemap (rtex,faceMask & calculateBitMask());
	}

    void OnDisable()
    {
        if (cam)
        {
            DestroyImmediate(cam.gameObject);
        }
        DestroyImmediate(rtex);
    }

    int calculateBitMask()
    {
        // bit1 to bit6 add 1 to 32; bit1 and bit3 alone give 5.
        int value = 0;
        value += convertBoolToInt(bit1);
        value += 2*convertBoolToInt(bit2);
        value += 4*convertBoolToInt(bit3);
        value += 8*convertBoolToInt(bit4);
        value += 16*convertBoolToInt(bit5);
        value += 32*convertBoolToInt(bit6);
     return value;
    }

    int convertBoolToInt(bool boolValue)
    {
        if (boolValue)
            return 1;
        return 0;
    }
}
