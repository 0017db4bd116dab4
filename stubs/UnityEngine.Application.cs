// Stand-in for Unity's application services: Application (folders from environment variables,
// Quit ends the host loop), Screen, Cursor and QualitySettings (state only), Debug (prints to
// standard output) and Resources (prefabs from the host's registry, blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Folder("GAME_PERSISTENT_DATA_PATH", "persistent"); } }
        public static string streamingAssetsPath { get { return Folder("GAME_STREAMING_ASSETS_PATH", "StreamingAssets"); } }

        // The folder the environment variable names, else one under the current directory; created when read.
        static string Folder(string variable, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), fallback);
            path = Path.GetFullPath(path);
            Directory.CreateDirectory(path);
            return path;
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }   // no cursor is drawn
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        // Untyped: the registered prefab, else null.
        public static Object Load(string path) { return EngineHost.LoadPrefab(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // Typed: a prefab from the registry (or a component of its root); art that is not here is a
        // blank placeholder of the asked type, the same one for the same path; data (TextAsset,
        // ScriptableObject) is null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject go = EngineHost.LoadPrefab(path);
            if (go != null && systemTypeInstance.IsInstanceOfType(go)) return go;
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
                return go == null ? null : go.GetComponent(systemTypeInstance);
            if (systemTypeInstance == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)
                || systemTypeInstance.IsAbstract || systemTypeInstance == typeof(Object)) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            Object placeholder;
            if (s_Placeholders.TryGetValue(key, out placeholder) && placeholder) return placeholder;
            placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
            placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
            s_Placeholders[key] = placeholder;
            return placeholder;
        }

        internal static void ResetState() { s_Placeholders.Clear(); }
    }
}
