// Stand-in for the EasyTween UI tween asset: no tweening, just the open/closed state that the
// animation would reach. OpenCloseObjectAnimation opens a closed object (its animated object is
// activated at once) and closes an open one (the animated object is deactivated once the close
// animation's duration has passed, in scaled or unscaled time as set; at once when this
// component's object is inactive). The animated object is `animatedObject`, or this component's
// own GameObject when that is not set. It is open exactly when it is active and not closing.
using System.Collections;
using UnityEngine;

public partial class EasyTween : MonoBehaviour
{
    /// <summary>The object shown when open and hidden when closed; null means this GameObject.</summary>
    public GameObject animatedObject;
    /// <summary>Length of one open or close animation, in seconds.</summary>
    public float duration = 1f;
    /// <summary>When true the animation runs on unscaled time (it plays while the game is paused).</summary>
    public bool unscaledTime;

    Coroutine closing;

    GameObject Target => animatedObject != null ? animatedObject : gameObject;
    bool IsOpen => Target.activeSelf && closing == null;

    public void OpenCloseObjectAnimation()
    {
        bool wasOpen = IsOpen;
        CancelClose();
        var target = Target;
        if (!wasOpen)
        {
            target.SetActive(true);
            return;
        }
        if (duration > 0 && gameObject.activeInHierarchy)
            closing = StartCoroutine(CloseAfterAnimation());
        else target.SetActive(false);
    }

    void CancelClose()
    {
        if (closing != null) StopCoroutine(closing);
        closing = null;
    }

    void FinishClose()
    {
        closing = null;
        Target.SetActive(false);
    }

    IEnumerator CloseAfterAnimation()
    {
        if (unscaledTime) yield return new WaitForSecondsRealtime(duration);
        else yield return new WaitForSeconds(duration);
        FinishClose();
    }

    /// <summary>Deactivating this object stops the close animation's timer, so the close ends now.</summary>
    void OnDisable()
    {
        if (closing != null && !gameObject.activeInHierarchy) FinishClose();
    }

    public float GetAnimationDuration() => duration;
    public void SetAnimatioDuration(float duration) => this.duration = duration;
    public void SetUnscaledTimeAnimation(bool unscaled) => unscaledTime = unscaled;
}
