// Stand-in for the Unity Standard Assets cross-platform input manager: virtual buttons and axes
// that on-screen controls (here: the host) press and set, read by the game like Input. A button
// pressed with SetButtonDown reads as down during the next frame only (Time.frameCount), stays
// held until SetButtonUp, and reads as up during the frame after that. Buttons also read the
// host's keys through UnityEngine.Input, and axes are the host's (UnityEngine.Input.GetAxis).
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static partial class CrossPlatformInputManager
    {
        class VirtualButton { public bool held; public int downFrame = -1, upFrame = -1; }

        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        /// <summary>A fresh world (Engine.Reset) forgets old presses.</summary>
        internal static void Forget() => buttons.Clear();
        static VirtualButton Button(string name)
        {
            if (!buttons.TryGetValue(name, out var b)) buttons[name] = b = new VirtualButton();
            return b;
        }

        /// <summary>Presses the virtual button: down in the next frame, held until SetButtonUp.</summary>
        public static void SetButtonDown(string name)
        {
            var b = Button(name);
            if (b.held) return;
            b.held = true;
            b.downFrame = Time.frameCount + 1;
        }
        /// <summary>Releases the virtual button: up in the next frame.</summary>
        public static void SetButtonUp(string name)
        {
            var b = Button(name);
            if (!b.held) return;
            b.held = false;
            b.upFrame = Time.frameCount + 1;
        }
        public static bool GetButton(string name) => (buttons.TryGetValue(name, out var b) && b.held) || Input.GetButton(name);
        public static bool GetButtonDown(string name) => (buttons.TryGetValue(name, out var b) && b.downFrame == Time.frameCount) || Input.GetButtonDown(name);
        public static bool GetButtonUp(string name) => (buttons.TryGetValue(name, out var b) && b.upFrame == Time.frameCount) || Input.GetButtonUp(name);
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
