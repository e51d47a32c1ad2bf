// Stand-in for the Unity engine (UnityEngine): time, input fed by the host, the Android device's
// screen and platform, logging, random numbers, PlayerPrefs kept in a file, scene loading and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = "";
        public static string identifier = "com.example.runner";
        public static string lastOpenedURL;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        // The int form leaves out the maximum, the float form takes both ends.
        public static int Range(int min, int max) => max <= min ? min : min + random.Next(max - min);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Kept in memory and written to PlayerPrefs.txt under Application.persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
                        values[line[1]] = line[0] == "i" ? int.Parse(line[2]) : (object)line[2];
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host queues one key release or touch a frame; the mouse follows the touch, as on a phone.</summary>
    public static class Input
    {
        static Queue<object> queued = new Queue<object>();
        static object current;

        public static void Queue(object keyOrTouch) => queued.Enqueue(keyOrTouch);
        internal static void NextFrame() => current = queued.Count > 0 ? queued.Dequeue() : null;

        public static bool GetKeyUp(KeyCode key) => current is KeyCode k && k == key;
        public static int touchCount => current is Touch ? 1 : 0;
        public static Touch GetTouch(int index) => (Touch)current;
        public static bool GetMouseButtonDown(int button) => button == 0 && current is Touch t && t.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && current is Touch t && t.phase == TouchPhase.Ended;
        public static Vector3 mousePosition => current is Touch t ? t.position : new Vector2(0, 0);
    }

    public struct LayerMask
    {
        public int value;
        // Unity's built-in layers, then the project's own from layer 8.
        public static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Tile" };
        public static int GetMask(params string[] names) => names.Select(n => layers.IndexOf(n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads a text asset shipped in the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new T { name = path, text = File.ReadAllText(file) } : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene changes at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
