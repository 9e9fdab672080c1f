// Stand-in for the Unity engine's Android bridge and WWW helper (UnityEngine): there is no device,
// so a Java call is recorded, not made; EscapeURL escapes as Unity's does (spaces as "+").
using System;
using System.Linq;

namespace UnityEngine
{
    public partial class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) =>
            Engine.Record("[Android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
    }
    public partial class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }
}
