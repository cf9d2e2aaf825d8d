// Stand-in for the Unity engine's Application, Screen, Time, Input, Debug, Camera and the plain enums
// the scripts use. Simulated time advances one frame (1/30 s) per Player.Frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        /// <summary>Environment variable that points persistentDataPath elsewhere (tests, runs).</summary>
        public const string PersistentDataPathVariable = "GAME_PERSISTENT_DATA_PATH";
        static string s_DataPath;
        static readonly List<string> s_OpenedUrls = new List<string>();

        /// <summary>
        /// Always WindowsPlayer here, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>The repo's Assets folder, found upward from where the program runs.</summary>
        public static string dataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                // Searched upward from the program's base folder, then taken from the working
                // folder; Unity sets this path itself.
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "Assets");
                    if (Directory.Exists(Path.Combine(candidate, "StreamingAssets"))) return s_DataPath = candidate;
                }
                return s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                // An environment variable can override the path here; Unity derives it from the
                // company and product names.
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "EscapeGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Taken from the UI culture, with seven languages only and all others Unknown;
                // Unity has many more values.
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "de": return SystemLanguage.German;
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Every URL opened so far, in order.</summary>
        public static IReadOnlyList<string> OpenedUrls => s_OpenedUrls;
        public static void OpenURL(string url)
        {
            // Only recorded and printed here; Unity opens the URL.
            s_OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; in Unity, Screen width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Each frame lasts Player.FrameTime here, not the measured real time as in Unity.
            unscaledDeltaTime = Player.FrameTime;
            realtimeSinceStartup += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        static readonly bool[] s_Down = new bool[3], s_Held = new bool[3], s_Up = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => s_Down[button];
        public static bool GetMouseButton(int button) => s_Held[button];
        public static bool GetMouseButtonUp(int button) => s_Up[button];

        /// <summary>Host/test control: press or release a mouse button at a screen point for the next frame.</summary>
        public static void SetMouseButton(int button, bool down, Vector2 screenPosition)
        {
            mousePosition = screenPosition;
            if (down && !s_Held[button]) s_Down[button] = true;
            if (!down && s_Held[button]) s_Up[button] = true;
            s_Held[button] = down;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) s_Down[i] = s_Up[i] = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);

        /// <summary>Raised for every message, for tests that watch the log.</summary>
        public static event Action<LogType, string> logMessageReceived;

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine($"[{type}] {text}");
            logMessageReceived?.Invoke(type, text);
        }
    }

    public class Camera : Behaviour
    {
        static Camera s_Main;
        /// <summary>A camera always exists: world space is screen space with its origin at the screen's centre.</summary>
        public static Camera main
        {
            get
            {
                // Made on first use here; Unity gives null when no camera is tagged MainCamera.
                if (s_Main == null)
                {
                    var go = new GameObject("Main Camera");
                    Object.DontDestroyOnLoad(go);
                    s_Main = go.AddComponent<Camera>();
                }
                return s_Main;
            }
        }
        /// <summary>
        /// Only a shift by half the screen here, with no projection or camera placement as in
        /// Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
    }
}
