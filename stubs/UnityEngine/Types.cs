// Stand-in for the rest of the Unity engine API the scripts call: values, logging, input, the
// application, Resources, PlayerPrefs, textures and sound. Prefab registration is the host's part.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        /// <summary>
        /// Floats print with default formatting, so Vector3.one shows as "(1, 1, 1)". Unity prints
        /// a fixed number of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public static class Mathf
    {
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Runtime.keyDown == key; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }

        public static void LogWarning(object message) { Write(message, LogType.Warning); }

        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            string text = type == LogType.Log ? message + "" : type + ": " + message;
            Console.WriteLine(text);
            Application.Report(message + "", type);
        }
    }

    public static class Application
    {
        static string dataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>A writable folder that outlives the run: beside the program unless set first.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(AppContext.BaseDirectory, "persistentData");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only and has no setter.
            set { dataPath = value; }
        }

        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Runtime.quit = true;
        }

        internal static void Report(string message, LogType type)
        {
            // The stack trace handed to listeners is always empty here. Unity passes the trace of
            // the log call.
            if (logMessageReceived != null) logMessageReceived(message, string.Empty, type);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object { }

    public enum TextureFormat { ARGB32 }

    /// <summary>Keeps the image bytes as they came; nothing is decoded.</summary>
    public class Texture2D : Texture
    {
        internal byte[] data = new byte[0];

        Texture2D() { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // This reports success for any bytes, even ones that are not an image. Unity's
            // LoadImage returns false when the data cannot be decoded.
            return true;
        }

        /// <summary>
        /// This returns the bytes exactly as they were loaded, with no PNG encoding. Unity encodes
        /// the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return data; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Debug.Log("[Audio] play " + clip.name + " at volume " + volume);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The host's part: builds a prefab outside the scene, where Instantiate copies it from.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            Runtime.building = true;
            try
            {
                var root = new GameObject(Path.GetFileName(path));
                build(root);
                prefabs[path] = root;
            }
            finally
            {
                Runtime.building = false;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A registered prefab, a text file of the Resources folder, or for art a blank
        /// placeholder named after the path.</summary>
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
            {
                Debug.Log("[Resources] Load " + path);
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in new[] { ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            // An unknown path still yields an object here. Unity returns null when nothing exists
            // at the path.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = path;
            return placeholder;
        }
    }

    /// <summary>Values live in memory; Save writes them to a file in persistentDataPath, and the
    /// first use reads that file back.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)))
                            values[pair.Key] = pair.Value is long l ? (int)l : pair.Value is double d ? (float)d : pair.Value;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// Values reach the file only through this call. Unity also writes PlayerPrefs to disk by
        /// itself when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }
}
