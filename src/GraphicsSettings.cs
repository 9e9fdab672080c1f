/*
 * Loads four saved graphics choices from PlayerPrefs in Awake. Each setter applies one choice to
 * QualitySettings, saves it under the same key and passes the index to mc, whose matching method
 * greys out that option's button. SetAllGraphicSettings reapplies the loaded texture, shadow and
 * shadow-resolution values, so it runs after Awake. mc must be assigned before any setter runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettings : MonoBehaviour {

    public int shadowOnOff;
    public int textureQuality;
    public int shadowResolution;
    public int antiAliasingOnOff;

    public MainMenuController mc;


    private void Awake()
    {
        // A missing key gives 0, which the setters read as full-size textures, shadows off, low
        // shadow resolution and anti-aliasing off.
        textureQuality = PlayerPrefs.GetInt("TextureQuality", 0);
        shadowOnOff = PlayerPrefs.GetInt("ShadowOnOff", 0);
        shadowResolution = PlayerPrefs.GetInt("ShadowRes", 0);
        antiAliasingOnOff = PlayerPrefs.GetInt("AntiAliasingOnOff", 0);
    }

    public void SetAllGraphicSettings()
    {
        SetTextureQuality(textureQuality);
        SetShadows(shadowOnOff);
        SetShadowResolution(shadowResolution);
    }

    public void SetTextureQuality(int val)
    {
        // masterTextureLimit drops that many mipmap levels: 0 keeps full size, 1 halves each side.
        // val also indexes mc's textureQuality buttons, so it must be in that array's range.
        QualitySettings.masterTextureLimit = val;
        textureQuality = val;
        PlayerPrefs.SetInt ("TextureQuality", textureQuality);
        mc.SetTextureQuality(val);
    }

    public void SetShadows(int val)
    {
        // A value other than 0 or 1 matches neither branch, so nothing is applied, saved or
        // reported.
        if (val == 0)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
            shadowOnOff = 0;
            PlayerPrefs.SetInt("ShadowOnOff", shadowOnOff);
            mc.SetShadowsOnOff(val);
        }
        if (val == 1)
        {
            shadowOnOff = 1;
            QualitySettings.shadows = ShadowQuality.All;
            PlayerPrefs.SetInt("ShadowOnOff", shadowOnOff);
            mc.SetShadowsOnOff(val);
        }
    }

    public void SetShadowResolution(int val)
    {
        // Indexes 0, 1 and 2 map to Low, Medium and VeryHigh, so a stored 2 means VeryHigh, not
        // High.
        if (val == 0) {
            QualitySettings.shadowResolution = ShadowResolution.Low;
            shadowResolution = 0;
            PlayerPrefs.SetInt("ShadowRes", shadowResolution);
            mc.SetShadowsQuality(val);
        }
        if (val == 1)
        {
            QualitySettings.shadowResolution = ShadowResolution.Medium;
            shadowResolution = 1;
            PlayerPrefs.SetInt("ShadowRes", shadowResolution);
            mc.SetShadowsQuality(val);
        }
        if (val == 2)
        {
            QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
            shadowResolution = 2;
            PlayerPrefs.SetInt("ShadowRes", shadowResolution);
            mc.SetShadowsQuality(val);
        }

    }

    /// <summary>
    /// Saves and reports the anti-aliasing choice: 0 turns multisampling off, 1 sets 4x.
    /// </summary>
    public void SetAntiAliasing(int val)
    {
        if (val == 0)
        {
            antiAliasingOnOff = 0;
            QualitySettings.antiAliasing = 0;
            PlayerPrefs.SetInt("AntiAliasingOnOff", antiAliasingOnOff);
            mc.SetAntiAliasingOnOff(val);
        }
        if (val == 1)
        {
            antiAliasingOnOff = 1;
            QualitySettings.antiAliasing = 4;
            PlayerPrefs.SetInt("AntiAliasingOnOff", antiAliasingOnOff);
            mc.SetAntiAliasingOnOff(val);
        }
    }
}
