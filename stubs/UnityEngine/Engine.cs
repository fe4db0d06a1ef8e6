// Stand-in for the Unity engine (not Unity's code): assets, resources, time, camera, canvas,
// line and sound components, and the editor's attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// Reads text assets from the Resources folder copied beside the built assemblies.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // Only TextAsset loads in this stub, and any other type gives null; Unity also loads
            // sprites, prefabs and other assets.
            if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(folder))
            {
                return null;
            }
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by UNITY_PERSISTENT_DATA_PATH, else ~/.wordgame; created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordgame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth here, unlike Unity, where it is the measured length of the last
        /// frame.
        /// </summary>
        public const float deltaTime = 1f / 60f;

        public static float time { get; internal set; }
    }

    /// <summary>
    /// There is no renderer: screen and world coordinates are the same.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            // This stub takes any camera on an active object and ignores tag and enabled; Unity's
            // main is the first enabled camera tagged MainCamera.
            get { return EngineLoop.Components<Camera>().FirstOrDefault(camera => camera.gameObject.activeInHierarchy); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField]
        private float m_ScaleFactor = 1f;

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }
    }

    public class LineRenderer : Component
    {
        [SerializeField]
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// There is no sound device here.
        /// </summary>
        public void Play()
        {
        }
    }
}
