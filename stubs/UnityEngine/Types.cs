// Stand-in for the engine's value types, static services (Time, Application, Debug, Input, PlayerPrefs,
// Resources, Handheld) and asset and rendering components; art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Vector2 here keeps the exact field-by-field == below, unlike Unity's Vector2, which treats
    /// two vectors as equal within a small tolerance.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        /// <summary>
        /// new Quaternion() has every component zero here, unlike Unity, whose identity has w = 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Resolution { }

    public class HideInInspector : Attribute { }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Host.step;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed to listeners is always an empty string here, unlike Unity, which
        /// passes the logged call's stack trace.
        /// </summary>
        internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static int targetFrameRate;
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true when running inside the
        /// editor.
        /// </summary>
        public static bool isEditor => false;
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".picker");
        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        static void Write(object message, LogType type)
        {
            string text = message + "";
            Console.WriteLine((type == LogType.Error ? "Error: " : "") + text);
            Application.Logged(text, type);
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public class Display
    {
        public static Display main = new Display();
        public int systemWidth = 1080, systemHeight = 1920;
    }

    /// <summary>The host sets the mouse: mouseDown for button 0, and its position.</summary>
    public static class Input
    {
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs the text "Handheld.Vibrate", unlike Unity, which vibrates the device; the
        /// tests look for that log line.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    /// <summary>Kept in a file under persistentDataPath, read again when that folder changes.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string folder;

        static string FileName => Path.Combine(Application.persistentDataPath, "prefs.txt");
        static Dictionary<string, int> Values
        {
            get
            {
                if (folder != Application.persistentDataPath)
                {
                    folder = Application.persistentDataPath;
                    values = File.Exists(FileName)
                        ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.Resource(path) as T;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class Texture : Object { }
    public class Mesh : Object { }
    public class AudioClip : Object { public float length = 0.2f; }
    public class Sprite : Object { public Vector2 size = new Vector2(100, 100); }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Material source) { name = source?.name; color = source?.color ?? Color.white; mainTexture = source?.mainTexture; }
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
    }

    public class MeshFilter : Component { public Mesh mesh; }

    /// <summary>material is the renderer's own copy from its first use; bounds come from the scale.</summary>
    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool own;
        public Material material
        {
            get
            {
                if (!own) { sharedMaterial = new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }
        /// <summary>
        /// Derived only from the transform's position and lossy scale, unlike Unity, which takes
        /// bounds from the rendered geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Camera : Behaviour
    {
        public static Camera main => Host.MainCamera();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] float until = -1;
        /// <summary>
        /// Playing is simulated by time alone: Play marks the clip as playing until Time.time
        /// passes its length, with no audio output.
        /// </summary>
        public bool isPlaying => Time.time < until;
        public void Play() => until = Time.time + (clip != null ? clip.length : 0f);
    }

    /// <summary>
    /// Keeps its parameters; the host gives it the clips' events: setting a parameter (a trigger or
    /// an integer, "" for the clip that plays on start) sends a message to the object after a delay.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<(string parameter, float delay, string message)> events = new List<(string, float, string)>();
        [NonSerialized] public Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetTrigger(string name) { parameters[name] = 1; Play(name); }
        public void ResetTrigger(string name) => parameters[name] = 0;
        public void SetInteger(string name, int value) { parameters[name] = value; Play(name); }
        void Start() => Play("");
        void Play(string name)
        {
            if (!enabled) return;
            foreach (var e in events) if (e.parameter == name) Host.Later(this, e.delay, e.message);
        }
    }
}
