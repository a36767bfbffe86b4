// Stand-in for Unity's scenes, Resources, PlayerPrefs, Application and Debug. Scenes and
// Resources hold what the host registered; PlayerPrefs live in a file in the persistent folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene> sceneUnloaded;
        public static Scene GetActiveScene() => new Scene(Host.activeScene);
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void Reset() => sceneUnloaded = null;
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static bool isPlaying => true;
        /// <summary>
        /// A fixed value, while Unity reports the platform the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture.Name;
                if (!c.StartsWith("zh")) return c.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
                return c.Contains("Hant") || c.EndsWith("TW") || c.EndsWith("HK") ? SystemLanguage.ChineseTraditional
                    : c == "zh" ? SystemLanguage.Chinese : SystemLanguage.ChineseSimplified;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.LogWriter.WriteLine(message);
        public static void LogError(object message)
        {
            Host.Errors.Add(message?.ToString());
            Host.LogWriter.WriteLine("Error: " + message);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue("i" + key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue("s" + key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set("i" + key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set("s" + key, value);

        static void Set(string key, string value)
        {
            values[key] = value;
            // Writes the whole file on every Set, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }
    }
}
