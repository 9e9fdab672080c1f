/*
 * Cycles the hint text every three seconds, in order or at random. ShowHints starts itself again
 * at the end of each pass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour {

    public string[] hints;
    public GameObject hint_text;
    public int hintsIndex;
    public bool isLinear;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("ShowHints");
    }

    public IEnumerator ShowHints()
    {
        if (isLinear)
        {
            hintsIndex++;
        }
        else
        {
            hintsIndex = Random.Range(0, hints.Length);
        }

        // A realtime wait keeps hints changing while time is frozen.
        if (Time.timeScale == 0.0f)
        {
            yield return new WaitForSecondsRealtime(3.0f);
        }
        else
        {
            yield return new WaitForSeconds(3.0f);
        }

        // In order, the index runs past the end and is set to -1, so the next increment gives 0.
        // With three hints and a start of 0, the passes show hint 1, then 2, then nothing, then 0.
        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }
        else
        {
            hintsIndex = -1;
        }

        StartCoroutine("ShowHints");
    }
}
