// Stand-in for the Firebase Analytics SDK: events are recorded, not sent. Each logged event is
// kept in FirebaseAnalytics.Events and written to the host log as "[Firebase] name" or
// "[Firebase] name parameter=value".
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public static partial class FirebaseAnalytics
    {
        /// <summary>Every event logged so far, in order, as written to the host log without the prefix.</summary>
        public static readonly List<string> Events = new List<string>();

        static void Add(string line)
        {
            Events.Add(line);
            Engine.Record("[Firebase] " + line);
        }

        public static void LogEvent(string name) => Add(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Add(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            Add(name + " " + parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture));
    }
}
