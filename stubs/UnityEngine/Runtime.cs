// Stand-in for UnityEngine's runtime services: Time (scaled and unscaled clocks the frame loop advances),
// Input (fed by the host: a key is down for one frame, mouse button 0, touches), Debug, Application
// (persistentDataPath can be pointed at a folder), Screen, PlayerPrefs (kept in a file there) and
// AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Headless;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        static float dt, unscaledDt;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => unscaledDt;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;

        internal static void BeginFrame(float realDt)
        {
            frameCount++;
            unscaledDt = realDt;
            dt = realDt * timeScale;
            unscaledTimeD += realDt;
            timeD += dt;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0
    }

    public struct Touch { }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void Press(KeyCode key) => down.Add(key);
        internal static void Mouse(bool pressed)
        {
            if (pressed && !mouseHeld) mouseDown = true;
            if (!pressed && mouseHeld) mouseUp = true;
            mouseHeld = pressed;
        }
        internal static void EndFrame()
        {
            down.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(LogType.Log, message);
        public static void LogWarning(object message) => Engine.Write(LogType.Warning, message);
        public static void LogError(object message) => Engine.Write(LogType.Error, message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.CurrentDirectory, "save");
        /// <summary>Where saves live; a host or a test points it at a folder of its own.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static int targetFrameRate = -1;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    /// <summary>Keyed values kept in one file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload() => values = null;
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = System.IO.File.Exists(File)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        static void Set(string key, object v)
        {
            Values[key] = JsonSerializer.SerializeToElement(v);
            Save();
        }
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
