// Stand-in for the Unity engine, which is not rebuilt: sound, camera, rendering and GUI reduced to
// plain holders of what the scripts set, with the clip length read from a WAV file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// The length is the data chunk's size over the byte rate of the fmt chunk.
        /// </summary>
        internal static AudioClip FromWav(string path, string name)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.ReadBytes(12);
                int byteRate = 0;
                while (true)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (id == "data")
                        return new AudioClip { name = name, length = (float)size / byteRate };
                    byte[] chunk = reader.ReadBytes(size);
                    if (id == "fmt ")
                        byteRate = BitConverter.ToInt32(chunk, 8);
                }
            }
        }
    }

    /// <summary>
    /// While playing, time moves on with the frames and stops at the clip's end.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend = 1f;
        public bool playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            paused = false;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || paused;
            paused = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
                return;
            // Time moves by deltaTime whatever pitch is, while in Unity a pitch other than 1
            // changes how fast the clip plays through.
            time += deltaTime;
            if (time >= clip.length)
            {
                time = clip.length;
                isPlaying = false;
            }
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.gray;

        public static Camera main
        {
            // This returns the first camera found on any active object, with no tag check, unlike
            // Unity, which returns the first enabled camera tagged MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public class Material
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color value) ? value : Color.white; }
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;

        internal override Component Clone()
        {
            var clone = (Renderer)base.Clone();
            clone.material = new Material(material);
            return clone;
        }
    }

    /// <summary>
    /// Records the triggers that were set, for the host to read.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int particleCount;

        public void Emit(int count)
        {
            // The count only grows here, while in Unity emitted particles expire after their
            // lifetime and the count falls again.
            particleCount += count;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            alignment = other.alignment;
            fontSize = other.fontSize;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>
    /// Keeps the labels drawn in this frame's OnGUI, for the host to read.
    /// </summary>
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Position and style are ignored and nothing is drawn, while Unity renders the text in
            // the given rectangle.
            labels.Add(text);
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) { Print(LogType.Log, message); }
        public static void LogWarning(object message) { Print(LogType.Warning, message); }
        public static void LogError(object message) { Print(LogType.Error, message); }
        public static void LogException(Exception exception) { Print(LogType.Exception, exception); }

        private static void Print(LogType type, object message)
        {
            Console.WriteLine("[" + type + "] " + message);
        }
    }
}
