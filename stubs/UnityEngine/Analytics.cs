// Stand-in for Unity Analytics (UnityEngine.Analytics): events are recorded, not sent. The
// namespaces UnityEngine.Advertisements and UnityEngine.SocialPlatforms are imported by the game
// but nothing of them is called; each holds one empty type so that the imports resolve.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static partial class Analytics
    {
        public static readonly List<string> Events = new List<string>();
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            Engine.Record("[Analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
namespace UnityEngine.Advertisements { public static class Advertisement { } }
namespace UnityEngine.SocialPlatforms { public static class Range { } }
