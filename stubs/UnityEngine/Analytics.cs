// Stand-in for Unity Analytics (UnityEngine.Analytics): events are recorded, not sent. The
// namespaces UnityEngine.Advertisements and UnityEngine.SocialPlatforms are imported by the game
// but nothing of them is called; each holds one empty type so that the imports resolve.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static partial class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Engine.Record("[Analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
namespace UnityEngine.Advertisements { public static class Advertisement { } }
namespace UnityEngine.SocialPlatforms { public static class Range { } }
