// Stand-in for the engine's platform services: Input, PlayerPrefs (kept in a JSON file), JsonUtility
// (on System.Text.Json), Resources, SceneManager, Application, Screen and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Space,
        UpArrow,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>
        /// The phone's tilt; the host sets it.
        /// </summary>
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode _key)
        {
            return down.Contains(_key);
        }

        public static bool GetKeyUp(KeyCode _key)
        {
            return up.Contains(_key);
        }

        internal static void BeginFrame(HashSet<KeyCode> _pressed, HashSet<KeyCode> _released)
        {
            down = new HashSet<KeyCode>(_pressed);
            up = new HashSet<KeyCode>(_released);
        }
    }

    /// <summary>
    /// Kept in the JSON file at FilePath: the PLAYERPREFS_FILE environment variable, or
    /// PlayerPrefs.json in the user's local application data folder. As in the engine, a task's
    /// worker thread may not use it.
    /// </summary>
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> data;

        public static string FilePath
        {
            get
            {
                return filePath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "river-kraken", "PlayerPrefs.json");
            }
            set
            {
                filePath = value;
                data = null;
            }
        }

        static Dictionary<string, string> Data
        {
            get
            {
                Engine.MainThreadOnly("PlayerPrefs");
                if (data == null)
                {
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        public static string GetString(string _key, string _defaultValue = "")
        {
            return Data.TryGetValue(_key, out string value) ? value : _defaultValue;
        }

        public static void SetString(string _key, string _value)
        {
            Data[_key] = _value;
            Save();
        }

        public static void SetInt(string _key, int _value)
        {
            SetString(_key, _value.ToString());
        }

        public static bool HasKey(string _key)
        {
            return Data.ContainsKey(_key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>
    /// Public fields only; broken JSON throws.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object _obj)
        {
            return JsonSerializer.Serialize(_obj, _obj.GetType(), options);
        }

        public static T FromJson<T>(string _json)
        {
            return JsonSerializer.Deserialize<T>(_json, options);
        }

        public static object FromJson(string _json, Type _type)
        {
            return JsonSerializer.Deserialize(_json, _type, options);
        }
    }

    /// <summary>
    /// Serves the assets that the host registers with Engine.AddResource.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string _path) where T : Object
        {
            return Engine.LoadResource(_path) as T;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    /// <summary>
    /// internetReachability and platform are settable so the host can play another network or device.
    /// </summary>
    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string _url)
        {
            Console.WriteLine("[open url] " + _url);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogError(object _message)
        {
            Console.WriteLine("[error] " + _message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads the scenes that the host registers with Engine.AddScene, at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int _sceneBuildIndex)
        {
            Engine.QueueScene(_sceneBuildIndex, null);
        }

        public static AsyncOperation LoadSceneAsync(string _sceneName)
        {
            return Engine.QueueScene(-1, _sceneName);
        }
    }
}
