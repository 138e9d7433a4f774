// Stand-in of the Unity engine: application, device settings, PlayerPrefs, input, resources, Ping and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Platform defaults to Android, so isMobilePlatform is true unless UNITY_PLATFORM names a
    /// desktop or web player.
    /// </summary>
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

    public static class Application
    {
        /// <summary>Setting UNITY_PLATFORM (a RuntimePlatform name), default Android.</summary>
        public static RuntimePlatform platform { get; set; } =
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Here this is the folder holding the PlayerPrefs JSON file, unlike Unity, where it is a
        /// per-application data folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath => Path.GetDirectoryName(PlayerPrefs.FilePath);
        public static int loadedLevel => SceneManagement.SceneManager.active;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static float GetStreamProgressForLevel(int levelIndex) => 1f;
        /// <summary>Reports the URL on standard output: there is no browser here.</summary>
        public static void OpenURL(string url) => Console.WriteLine("[engine] open URL " + url);
        /// <summary>
        /// Only prints a line and the process keeps running, unlike Unity, where a built player
        /// closes.
        /// </summary>
        public static void Quit() => Console.WriteLine("[engine] quit");
    }

    public static class SystemInfo
    {
        /// <summary>Setting UNITY_SYSTEM_MEMORY (MB), default this machine's memory.</summary>
        public static int systemMemorySize { get; set; } =
            int.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_MEMORY"), out int mb) ? mb
            : (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>
        /// A fixed text, unlike Unity, which reports the device's model.
        /// </summary>
        public static string deviceModel => "stand-in";
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, unlike Unity, where it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Engine.Report(e);
    }

    /// <summary>PlayerPrefs kept in a JSON file (setting UNITY_PLAYERPREFS), written at the end of each frame and on Save.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }
        static Dictionary<string, object> values;
        static bool dirty;
        static readonly IFormatProvider Invariant = System.Globalization.CultureInfo.InvariantCulture;

        public static string FilePath
        {
            get => path ??= Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin", "PlayerPrefs.json");
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                        values[kv.Key] = kv.Value[0] == "int" ? int.Parse(kv.Value[1], Invariant)
                            : kv.Value[0] == "float" ? float.Parse(kv.Value[1], Invariant) : (object)kv.Value[1];
                return values;
            }
        }

        static T Get<T>(string key, T fallback) => Values.TryGetValue(key, out object v) && v is T t ? t : fallback;
        static void Set(string key, object value) { Values[key] = value; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; Flush(); }
        public static void Save() { dirty = true; Flush(); }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values.ToDictionary(kv => kv.Key, kv => new[] {
                kv.Value is int ? "int" : kv.Value is float ? "float" : "string", Convert.ToString(kv.Value, Invariant) })));
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen = true;
        static Resolution native = new Resolution { width = 1280, height = 720, refreshRate = 60 };
        /// <summary>
        /// A fixed 1280x720 at 60 Hz, unlike Unity, which reports the display's actual mode.
        /// </summary>
        public static Resolution currentResolution => native;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() => SetResolution(native.width, native.height, true);
    }

    public static class QualitySettings
    {
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        internal static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static float shadowDistance = 50f;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
        public static Material skybox;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Axes, keys and touches come from the host.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// These four always report nothing pressed, unlike Unity, which reads the real keyboard
        /// and mouse.
        /// </summary>
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        internal static void Reset() { axes.Clear(); touches.Clear(); }
    }
    public enum KeyCode { None, Escape, Space, Return, LeftShift, W, A, S, D, Q, E }

    public static class Resources
    {
        /// <summary>The placeholder in the app's Resources folder named so, or null when there is none.</summary>
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, path + ".*").Any(f => Path.GetFileNameWithoutExtension(f) == path))
                return null;
            if (typeof(AudioClip).IsAssignableFrom(type)) return new AudioClip { name = path };
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = path };
            return new GameObject(path, true);
        }
        /// <summary>
        /// Returns an operation that is already done and unloads nothing, unlike Unity, which frees
        /// assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }

    /// <summary>
    /// Never contacts the address the code names: it pings the host of setting UNITY_PING_HOST (default 127.0.0.1), and
    /// isDone turns true when that host answers.
    /// </summary>
    public sealed class Ping
    {
        public static string Host = Environment.GetEnvironmentVariable("UNITY_PING_HOST") ?? "127.0.0.1";
        readonly System.Threading.Tasks.Task<bool> reply;
        public readonly string ip;
        public Ping(string address)
        {
            ip = address;
            reply = System.Threading.Tasks.Task.Run(() =>
            {
                try { return new System.Net.NetworkInformation.Ping().Send(Host, 1000).Status == System.Net.NetworkInformation.IPStatus.Success; }
                catch (Exception) { return false; }
            });
        }
        public bool isDone => reply.IsCompleted && reply.Result;
        /// <summary>
        /// Gives 1 once answered, unlike Unity, which gives the round-trip time in milliseconds.
        /// </summary>
        public int time => isDone ? 1 : -1;
    }

    /// <summary>A plain leaderboard stand-in: keeps the scores reported per board and says so on standard output.</summary>
    public static class Social
    {
        public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.TryGetValue(board, out var list)) Scores[board] = list = new List<long>();
            list.Add(score);
            Console.WriteLine("[leaderboard] " + board + " <- " + score);
            callback?.Invoke(true);
        }
        internal static void Reset() => Scores.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => "scene" + buildIndex;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static int active;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        /// <summary>
        /// The mode is ignored: an additive load replaces the scene as a single one would, unlike
        /// Unity, which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Engine.RequestScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { scene = sceneBuildIndex };
            Engine.Operations.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
