// STAND-IN for the Unity engine (not Unity's code): clock, preferences, console, resources, input,
// camera, sound and the small components the scripts touch, kept as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float levelLoadedAt;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadedAt;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        // Recorded for the host, since the stand-in has no player to close.
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public static class Resources
    {
        // The placeholder art ships in a Resources folder beside the program.
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder)) return null;
            var file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : Asset(file) as T;
        }

        public static Object[] LoadAll(string path)
        {
            var folder = Path.Combine(root, path);
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).Select(Asset).ToArray();
        }

        private static Object Asset(string file) => new Sprite { name = Path.GetFileNameWithoutExtension(file) };
    }

    public static class Input
    {
        // Set by the host: where the pointer is, in screen pixels.
        public static Vector3 mousePosition { get; set; }
    }

    public class Camera : Behaviour
    {
        // Screen pixels are world units; the host may change the screen's size.
        public static float screenWidth = 1024, screenHeight = 768;
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToViewportPoint(Vector3 position) => new Vector3(position.x / screenWidth, position.y / screenHeight, position.z);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class BoxCollider2D : Behaviour { }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
