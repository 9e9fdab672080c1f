// Stand-in for the Invector third-person controller asset: the third-person camera (named states,
// rotation by input, zoom, following its target) and the top-down click-to-move cursor.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Orbits its target at the current state's distance and height.</summary>
public class v3rdPersonCamera : MonoBehaviour
{
    /// <summary>A named camera setting (e.g. "Default", "Strafing").</summary>
    [System.Serializable]
    public class State
    {
        public string Name;
        public float distance = 6f, height = 1.5f, minDistance = 2f, maxDistance = 12f;
    }

    public Transform target;
    public Transform lockTarget;
    public float xSpeed = 3f, ySpeed = 3f, zoomSpeed = 2f, minPitch = -10f, maxPitch = 80f;
    public float yaw, pitch = 40f;
    public List<State> states = new List<State> { new State { Name = "Default" } };
    public State currentState;

    State Current => currentState ?? (currentState = states.Count > 0 ? states[0] : new State { Name = "Default" });

    /// <summary>Switches to the named state, adding it (copied from the current one) the first time.</summary>
    public void ChangeState(string stateName, bool hasSmooth)
    {
        var s = states.Find(x => x.Name == stateName);
        if (s == null)
        {
            var c = Current;
            s = new State { Name = stateName, distance = c.distance, height = c.height, minDistance = c.minDistance, maxDistance = c.maxDistance };
            states.Add(s);
        }
        currentState = s;
    }

    public void RotateCamera(float x, float y)
    {
        yaw += x * xSpeed;
        pitch = Mathf.Clamp(pitch - y * ySpeed, minPitch, maxPitch);
    }

    public void Zoom(float scrollValue)
    {
        var s = Current;
        s.distance = Mathf.Clamp(s.distance - scrollValue * zoomSpeed, s.minDistance, s.maxDistance);
    }

    void LateUpdate()
    {
        if (target == null) return;
        var s = Current;
        var rotation = Quaternion.Euler(pitch, yaw, 0);
        transform.position = target.position + Vector3.up * s.height - rotation * Vector3.forward * s.distance;
        transform.rotation = rotation;
    }
}

namespace Invector
{
    /// <summary>The click-to-move destination marker; its children are its visuals.</summary>
    public class TopDownCursor : MonoBehaviour
    {
        public void Enable() => Show(true);
        public void Disable() => Show(false);
        void Show(bool on) { foreach (Transform child in transform) child.gameObject.SetActive(on); }

        /// <summary>True when the point is within distance of the cursor on the ground plane.</summary>
        public bool Near(Vector3 point, float distance)
        {
            var d = point - transform.position;
            d.y = 0;
            return d.magnitude <= distance;
        }
    }
}
