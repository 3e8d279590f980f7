// Stand-in for UnityEngine's Application, Screen, SystemInfo, Time, PlayerPrefs and Resources (the engine is not rebuilt here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { }

    public class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public delegate void LowMemoryCallback();
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static string dataPath { get { return Engine.dataPath; } }
        public static string persistentDataPath { get { return Engine.persistentDataPath; } }
        public static string streamingAssetsPath { get { return Engine.streamingAssetsPath; } }
        public static RuntimePlatform platform { get { return Engine.platform; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static NetworkReachability internetReachability { get { return Engine.internetReachability; } }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public class Screen
    {
        public static int width { get { return Engine.screenWidth; } }
        public static int height { get { return Engine.screenHeight; } }
    }

    public class SystemInfo
    {
        // Desktop players cannot read a battery.
        public static float batteryLevel { get { return -1f; } }
    }

    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        /// <summary>
        /// Unity keeps prefs in a platform store and writes them on quit or on PlayerPrefs.Save.
        /// This stub rewrites PlayerPrefs.json under persistentDataPath on every call.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public class Resources
    {
        /// <summary>
        /// Unity's unload runs over later frames. This one frees nothing and returns an operation
        /// that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }
}
