// Stand-ins for the GameAnalytics (GameAnalyticsSDK), Adjust (com.adjust.sdk) and Facebook
// (Facebook.Unity) plug-ins: each call is taken and logged with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics.Initialize");
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01);
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01 + " score " + score);
    }
}

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }
    public enum AdjustLogLevel { Verbose, Debug, Info, Warn, Error, Assert, Suppress }

    public class AdjustConfig
    {
        internal string appToken;
        internal AdjustEnvironment environment;
        internal AdjustLogLevel logLevel = AdjustLogLevel.Info;
        /// <summary>
        /// allowSuppressLogLevel is ignored here; in the Adjust SDK it must be true for
        /// AdjustLogLevel.Suppress to take effect.
        /// </summary>
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
        }
        public void setLogLevel(AdjustLogLevel logLevel) => this.logLevel = logLevel;
    }

    public class AdjustEvent
    {
        internal string eventToken;
        public AdjustEvent(string eventToken) => this.eventToken = eventToken;
    }

    public static class Adjust
    {
        public static void start(AdjustConfig adjustConfig) =>
            Debug.Log("Adjust.start " + adjustConfig.appToken + " " + adjustConfig.environment + " log " + adjustConfig.logLevel);
        public static void trackEvent(AdjustEvent adjustEvent) => Debug.Log("Adjust.trackEvent " + adjustEvent.eventToken);
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() => Debug.Log("FB.Init");
        /// <summary>
        /// valueToSum is dropped from the log; the Facebook SDK sends it with the event.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB.LogAppEvent " + logEvent + (parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))));
    }
}
