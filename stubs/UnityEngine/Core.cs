// Stand-in for UnityEngine's Time, Debug, Application, Resources, Screen, Camera, AudioSource,
// AudioClip, Sprite, CanvasGroup and the attributes the game uses (Unity engine). Not Unity's code:
// a plain C# stand-in. Nothing is drawn or played: what the code sets is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_DeltaTime;
        internal static bool s_InFixedStep;

        // Seconds of game time since the start.
        public static float time
        {
            get { return (float)(s_InFixedStep ? Engine.s_FixedTime : Engine.s_Time); }
        }

        // Length of the current frame; inside FixedUpdate, the fixed step.
        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    public static class Application
    {
        // Frames per second the game asks for; the stand-in Engine's frame lasts 1/targetFrameRate seconds.
        public static int targetFrameRate { get; set; } = -1;

        // The build's version: informational version of the game assembly (or the entry assembly).
        public static string version
        {
            get
            {
                Assembly a = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == "Game") ?? Assembly.GetEntryAssembly();
                if (a == null)
                    return "";
                AssemblyInformationalVersionAttribute info = a.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                string v = info != null ? info.InformationalVersion : a.GetName().Version?.ToString() ?? "";
                int plus = v.IndexOf('+');
                return plus >= 0 ? v.Substring(0, plus) : v;
            }
        }

        // Folder for saved data: $ATI_DATA_PATH when set, else a folder under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ATI_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AwesomeTavernIdle");
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        // Ends the stand-in Engine loop at the end of the frame (OnApplicationQuit is sent first).
        public static void Quit()
        {
            Engine.RequestQuit();
        }

        // No browser here: the address is written to the console.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // The art is not in the project: a sprite gives a blank placeholder named after the path, the same one for the same path.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip))
                return null;
            string key = typeof(T).Name + ":" + path;
            Object o;
            if (!s_Loaded.TryGetValue(key, out o) || o == null)
            {
                o = typeof(T) == typeof(Sprite) ? (Object)new Sprite() : new AudioClip();
                o.name = path.Substring(path.LastIndexOf('/') + 1);
                if (o is Sprite s)
                    s.m_ResourcePath = path;
                s_Loaded[key] = o;
            }
            return (T)o;
        }
    }

    public sealed class Sprite : Object
    {
        internal string m_ResourcePath;
    }

    public sealed class AudioClip : Object
    {
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get { return m_Playing && isActiveAndEnabled; }
        }

        public void Play()
        {
            m_Playing = clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
