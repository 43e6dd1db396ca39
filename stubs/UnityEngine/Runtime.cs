// Stand-in for Unity's runtime services: time, input, logging, PlayerPrefs (kept in playerprefs.json in the
// working directory), JsonUtility, vibration and gizmos (both print a line), and the attributes the code uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The host sets it false for the editor view.</summary>
        public static bool isPlaying { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Input
    {
        private static bool held;
        private static bool wasHeld;
        private static bool nextHeld;
        private static Vector3 nextPosition;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 can read as pressed in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>The pointer that the next frames see (the host's input).</summary>
        public static void SetMouse(bool pressed, Vector3 position)
        {
            nextHeld = pressed;
            nextPosition = position;
        }

        internal static void NextFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = nextPosition;
        }
    }

    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string value) ? value : defaultValue;

        /// <summary>Written through at once, so progress lasts even when the process is killed.</summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(Prefs));
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties, so
        /// private [SerializeField] fields are left out here, while Unity's JsonUtility writes
        /// those fields and skips properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[Handheld] Vibrate");
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) => Debug.Log($"[Gizmos] sphere {color} at {center} radius {radius}");
        public static void DrawCube(Vector3 center, Vector3 size) => Debug.Log($"[Gizmos] cube {color} at {center} size {size}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub; Unity's attribute keeps them in its min and max
        /// fields and uses them for the inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
