// Stand-in for the Unity engine, so the game's scripts run here: time, input, screen, application,
// saved preferences, resources, assets, logging and randomness.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameDeltaTime = 1f / 60f;
        internal static float fixedTime;
        internal static bool inFixed;
        static float now;

        public static float time { get => inFixed ? fixedTime : now; internal set => now = value; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDeltaTime;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape, Q, R, W }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseUp;
        internal static Vector3 mouse;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static Vector3 mousePosition => mouse;

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
            mouseUp = false;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal static bool locked;
        internal static (int w, int h)? pending;

        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            if (!locked) pending = (width, height);
        }

        internal static void ApplyPending()
        {
            if (pending is (int w, int h)) { width = w; height = h; }
            pending = null;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        public static void Quit() => World.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        static void Write(string line)
        {
            World.logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }

    public class Sprite : Object { internal Sprite() { } }

    public class AudioClip : Object { internal AudioClip() { } }

    public class Material : Object { internal Material() { } }

    public static class Resources
    {
        static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

        /// <summary>Only sprites are served: one per Resources/&lt;path&gt;.png beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite) || !File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return null;
            if (!loaded.TryGetValue(path, out Sprite sprite)) loaded[path] = sprite = new Sprite { name = path };
            return sprite as T;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }
}
