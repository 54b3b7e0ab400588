// Stand-ins for Unity's runtime services: Time, Random (Unity's ranges), Debug (lines on standard
// output), Application, Screen, SystemInfo, PlayerPrefs (a real store saved to a file under
// persistentDataPath) and Resources (prefabs the player program registered by name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Unscaled seconds per frame; the player program may set it.</summary>
        public static float frameStep = 1f / 60f;
        internal static double timeAsDouble;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = fixedTime = 0;
            timeAsDouble = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            // deltaTime is frameStep scaled by timeScale, not measured wall-clock time as in
            // Unity, so every frame has the same length.
            deltaTime = frameStep * timeScale;
            timeAsDouble += deltaTime;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 gives the same sequence on each run, whereas Unity seeds its generator
        /// differently on each start.
        /// </summary>
        static System.Random rng = new System.Random(0);

        /// <summary>Whole numbers from min up to, not including, max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        /// <summary>Any number from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors go to standard output just as Log does, with no level mark.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }

        public static void LogException(Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// These three report fixed values, whatever the real network, platform or build.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }

        /// <summary>The folder of saved data: $UNITY_PERSISTENT_DATA_PATH, else a folder of the user's.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "WaterPark");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The shipped StreamingAssets folder: $UNITY_STREAMING_ASSETS_PATH, else the one beside the program.</summary>
        public static string streamingAssetsPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : path;
            }
        }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        /// <summary>A fixed id for this machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length < 3) continue;
                            string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                            values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                                : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                        }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        /// <summary>Forgets every entry; the file is emptied on the next Save.</summary>
        public static void DeleteAll() { values = new Dictionary<string, object>(); }

        /// <summary>Every entry, for the player program's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList(); }

        /// <summary>
        /// Only Save writes the file here, while Unity also saves prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers a prefab or asset under its name, as a file under a Resources folder would be.</summary>
        public static void Register(string name, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.SetParent(null, true);
                go.SetAsset(true);
            }
            assets[name] = asset;
        }

        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path) { return assets.TryGetValue(path, out var a) && a ? a : null; }
        public static T Load<T>(string path) where T : Object
        {
            Object a = Load(path);
            if (a is T t) return t;
            return a is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)go.GetComponent(typeof(T)) : null;
        }
        /// <summary>
        /// type is ignored here, while Unity returns only an asset of that type.
        /// </summary>
        public static Object Load(string path, Type type) { return Load(path); }
    }
}
