// Stand-in for the on-screen touch joystick asset: the sticks are the host's input, so GetAxis
// returns UnityEngine.Input.GetAxis for the same name (set with Engine.SetAxis). Each stick keeps
// its display settings only.
using UnityEngine;

public partial class TouchController : MonoBehaviour
{
    /// <summary>The on-screen sticks; one by default.</summary>
    public TouchStick[] sticks = { new TouchStick() };

    public float GetAxis(string name) => Input.GetAxis(name);
}

/// <summary>One on-screen stick of a TouchController: display settings only.</summary>
[System.Serializable]
public partial class TouchStick
{
    /// <summary>When true the stick draws with its own colors instead of the default ones.</summary>
    public bool overrideColors;
}
