// Stand-in for the rotation tween component: while enabled it turns its transform's local
// rotation from `from` to `to` (Euler angles) over `duration` seconds, once, starting each time
// it is enabled.
using UnityEngine;

public partial class TweenRotation : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    float elapsed;

    void OnEnable()
    {
        elapsed = 0;
        transform.localRotation = Quaternion.Euler(from);
    }

    void Update()
    {
        if (elapsed >= duration) return;
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), t);
    }
}
