// Stand-ins for online services that are not rebuilt: Unity Ads (the test-mode placeholder ad,
// watched to the end unless a test sets another result), Unity Analytics (logs the event) and
// Remote Settings (key=value lines from the file named by REMOTE_SETTINGS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static ShowResult nextResult = ShowResult.Finished;
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady() => isInitialized;
        public static void Show(ShowOptions options)
        {
            var result = nextResult;
            nextResult = ShowResult.Finished;
            // The result arrives synchronously inside Show, while real ads call back only after
            // the ad closes.
            options?.resultCallback?.Invoke(result);
        }
        /// <summary>Test only: the result of the next ad shown.</summary>
        public static void SetNextResult(ShowResult result) => nextResult = result;
        internal static void Reset() { isInitialized = false; nextResult = ShowResult.Finished; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static bool pending;
        static Action<bool, bool, int> completed;
        public static event Action<bool, bool, int> Completed
        {
            add { completed += value; pending = true; }
            remove { completed -= value; }
        }

        static string Value(string key)
        {
            var path = Environment.GetEnvironmentVariable("REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            return File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2 && p[0].Trim() == key)
                .Select(p => p[1].Trim()).LastOrDefault();
        }

        public static bool GetBool(string key, bool defaultValue = false) => bool.TryParse(Value(key), out var b) ? b : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Value(key), out var i) ? i : defaultValue;

        internal static void Fetch()
        {
            if (!pending) return;
            pending = false;
            completed?.Invoke(true, true, 200);
        }
        internal static void Reset() { completed = null; pending = false; }
    }
}
