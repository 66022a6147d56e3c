// Stand-in for the Unity engine's player services: Time, Input, Screen, Application, Debug,
// PlayerPrefs (a file under persistentDataPath), Resources (Resources/<name>.xml beside the game)
// and Gizmos; the host sets the platform, the screen, the save folder and each frame's input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time;
        static float s_deltaTime;
        static float s_realtime;
        static int s_frameCount;

        public static float timeScale = 1f;
        public static float deltaTime { get { return s_deltaTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        internal static int frameCount { get { return s_frameCount; } }

        internal static void Reset() { s_time = s_realtime = s_deltaTime = 0f; s_frameCount = 0; }

        internal static void Advance(float step)
        {
            s_frameCount++;
            s_realtime += step;
            s_deltaTime = step * timeScale;
            s_time += s_deltaTime;
        }
    }

    public enum KeyCode { None, Space, Escape, Home, Q, E }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_released = new HashSet<KeyCode>();
        static List<Touch> s_touches = new List<Touch>();

        public static bool multiTouchEnabled;
        public static Vector3 mousePosition;

        // The host's part: a key held, or a finger on the screen, for the next frame.
        public static void Press(KeyCode key) { s_keys.Add(key); }
        public static void AddTouch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            Touch t = new Touch();
            t.position = position;
            t.deltaPosition = delta;
            t.phase = phase;
            s_touches.Add(t);
            mousePosition = position;
        }

        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        /// <summary>
        /// GetKeyDown answers exactly as GetKey in this stub: it is true for any key pressed in the
        /// current frame, whereas Unity gives true only in the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_released.Contains(key); }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        internal static void EndFrame()
        {
            s_released = s_keys;
            s_keys = new HashSet<KeyCode>();
            s_touches.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string persistentDataPath = "save";
        public static string dataPath = AppContext.BaseDirectory;
        public static int targetFrameRate;

        public static void LoadLevel(int index) { Engine.s_levelToLoad = index; }
        public static void LoadLevel(string name) { Engine.s_levelNameToLoad = name; }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing and pauses nothing in this stub, where Unity draws a line in the Scene
        /// view and Break pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void Break() { }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_ints;
        static string s_path;

        static Dictionary<string, int> Ints()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (s_ints != null && s_path == path) return s_ints;
            s_path = path;
            s_ints = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0) s_ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
            }
            return s_ints;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Ints().TryGetValue(key, out value) ? value : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Rewrites the whole file on every call in this stub, while Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Ints()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in s_ints) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(s_path, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            if (!File.Exists(file)) return null;
            TextAsset asset = new TextAsset();
            asset.name = path;
            asset.text = File.ReadAllText(file);
            return asset;
        }
    }
}
