/*
 * Tracks a pursuit heat level and reflects it in a UI fill image, audio cues and a flashing
 * minimap background. Raising heat updates the fill and may play a cue, then restarts the minimap
 * flash sequence. Lowering happens directly through DecreaseHeatLevel or by the self-repeating
 * CoolDown coroutine. All three paths rely on the UIController reference cached in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class FelonySystem : MonoBehaviour
{
    private static FelonySystem Felony_instance;

    public float current_heatLevel;
    public float max_HeatLevel;
    public bool isCallReported;
    public bool isHeatAllow = true;
    public AudioClip armedSuspect;
    public AudioClip shotsFired;
    public AudioClip inPursuit;

    public Camera minimap;

    private UIController uicontroller;

    // Start is called before the first frame update
    void Start()
    {
        // If no object named UIController exists in the scene, this lookup fails, and every later
        // heat change depends on it.
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }


    public void PedestrianCallReport()
    {
        // Applies only from exactly zero heat, and the jump of 2 lands on the armed-suspect cue.
        if (!isCallReported && current_heatLevel == 0)
        {
            IncreaseHeatLevel(2f);
        }
    }

    public void IncreaseHeatLevel(float val)
    {
        // The limit is checked before adding, so heat can pass the maximum: with max 5 and heat 4,
        // adding 2 gives 6.
        if (isHeatAllow && current_heatLevel < max_HeatLevel)
        {
            current_heatLevel += val;
            uicontroller.FelonyStarsFill.fillAmount = current_heatLevel / max_HeatLevel;

            // Exact float comparison: 0+2 or 1.5+0.5 plays the cue, but 1+2=3 plays nothing.
            if (current_heatLevel == 2)
            {
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().PlayOneShot(armedSuspect);
                }
                GameObject.Find("BG_Police").GetComponent<AudioSource>().Play();
            }
            else if (current_heatLevel == 1)
            {
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().PlayOneShot(inPursuit);
                }

            }

            // Stopping it by name first makes the flash start over instead of overlapping a
            // running sequence.
            StopCoroutine("MinimapColorFelony");
            StartCoroutine("MinimapColorFelony");
        }
   }


    public void DecreaseHeatLevel(float val)
    {
        if (current_heatLevel > 0)
        {
            // Clamped so that a large decrease leaves zero, not a negative level.
            current_heatLevel = Mathf.Max(0, current_heatLevel - val);
            uicontroller.FelonyStarsFill.fillAmount = current_heatLevel / max_HeatLevel;
        }
    }

    /// <summary>
    /// Drops one level per minute and snaps anything below 1 to zero: 2.5 becomes 1.5, then 0.5,
    /// which becomes 0, so it stops after two minutes.
    /// </summary>
    public IEnumerator CoolDown()
    {
        if(current_heatLevel > 0)
        {
            yield return new WaitForSeconds(60);
            current_heatLevel = current_heatLevel - 1;

            if(current_heatLevel < 1)
            {
                current_heatLevel = 0;
            }

            uicontroller.FelonyStarsFill.fillAmount = current_heatLevel / max_HeatLevel;

            if (current_heatLevel > 0)
            {
                StartCoroutine("CoolDown");
            }
        }
    }
    /// <summary>
    /// Alternates red and blue tints each second over nine waits, then ends on grey.
    /// </summary>
    public IEnumerator MinimapColorFelony()
    {
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(135, 70, 70, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(70, 70, 135, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(135, 70, 70, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(70, 70, 135, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(135, 70, 70, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(70, 70, 135, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(135, 70, 70, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = new Color32(70, 70, 135, 5);
        yield return new WaitForSeconds(1);
        minimap.backgroundColor = Color.grey;
    }
}
