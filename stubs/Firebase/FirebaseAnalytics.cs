// Stand-in for the Firebase Analytics SDK: events are recorded, not sent. Each logged event is
// written to the host log as "[Firebase] name" or "[Firebase] name parameter=value".
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public static partial class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Engine.Record("[Firebase] " + name);
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            LogEvent(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            LogEvent(name + " " + parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture));
    }
}
