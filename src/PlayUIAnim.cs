/*
 * Plays the attached EasyTween's open/close animation, either on request or after a delay each
 * time the object is enabled.
 */
using UnityEngine;

public class PlayUIAnim : MonoBehaviour
{
    public float delay;
    public bool isPlayOnStart;

    private void OnEnable()
    {
        if (isPlayOnStart)
            Invoke("PlayAnim", delay);
    }

    public void PlayAnim()
    {
        gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
