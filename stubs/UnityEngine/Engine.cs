// Stand-in for Unity's platform classes (not Unity): Time, Debug, Application, PlayerPrefs and
// the inspector attributes, which are markers with no behaviour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float time { get { return (float)Host.gameTime; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Reads an environment variable instead of the build type: it is true only when
        /// DEBUG_BUILD is "1", while in Unity it is true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return Environment.GetEnvironmentVariable("DEBUG_BUILD") == "1"; }
        }

        public static void Log(object message)
        {
            Host.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Host.Print("error: " + message);
        }

        // Editor-only drawing: nothing to draw here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    /// <summary>
    /// Every draw call here has an empty body, so nothing is ever drawn, whereas Unity draws gizmos
    /// in the Scene view.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static string bundleIdentifier = "";

        /// <summary>
        /// Always true in this stub; Unity gives false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// PERSISTENT_DATA_PATH, else a folder "save" in the working directory.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address through the host, where Unity opens it with the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.Print("open url " + url);
        }
    }

    /// <summary>
    /// Ints and strings kept in a file under persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Forgets what was read, so the next call reads the file again (a new run of the game).
        /// </summary>
        internal static void Reload()
        {
            store = null;
        }

        static void Write()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Write();
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
