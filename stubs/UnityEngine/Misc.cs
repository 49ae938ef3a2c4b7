// Stand-in for Unity's engine API: Time, Screen, Application, Debug, Resources, the asset types
// Texture and TextAsset, and the attributes the game's scripts carry.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Game time, moved on by Host.Frame.</summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Realtime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;

        public static float timeScale { get; set; } = 1f;

        /// <summary>Scaled seconds of the last frame.</summary>
        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        /// <summary>Seconds of the last frame, not scaled.</summary>
        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        /// <summary>Scaled seconds since the start.</summary>
        public static float time
        {
            get { return (float)s_Time; }
        }

        /// <summary>Seconds since the start, not scaled.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)s_Realtime; }
        }

        internal static void Advance(float seconds)
        {
            s_DeltaTime = seconds * timeScale;
            s_UnscaledDeltaTime = seconds;
            s_Time += s_DeltaTime;
            s_Realtime += seconds;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Realtime = 0;
            s_DeltaTime = 0;
            s_UnscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }

    /// <summary>The screen size in pixels; the host may set it.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public static class Application
    {
        private static string s_PersistentDataPath;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The name given to the last LoadLevel.</summary>
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>Set by Quit; a host loop stops on it.</summary>
        public static bool isQuitRequested { get; private set; }

        public static void Quit()
        {
            isQuitRequested = true;
        }

        /// <summary>Destroys every root scene object not kept by DontDestroyOnLoad. Scenes are not
        /// written down, so the new level's objects are the host's to make.</summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.isAsset && !go.keptOnLoad)
                {
                    Object.Destroy(go);
                }
            }
            loadedLevelName = name;
        }

        /// <summary>The folder for saved data: ~/.airstrike unless the host sets another. It is
        /// made when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".airstrike");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>The program's folder.</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        internal static void Reset()
        {
            isQuitRequested = false;
            loadedLevelName = "";
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public class Texture : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        private static readonly string[] s_TextEndings = { ".txt", ".xml", ".csv" };

        /// <summary>The text file dataPath/Resources/path (ending .txt, .xml or .csv) as a
        /// TextAsset, or null.</summary>
        public static Object Load(string path)
        {
            foreach (string ending in s_TextEndings)
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ending);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
