// Stand-in for the Unity engine: time, input, the camera, the console, vibration, PlayerPrefs and
// scene loading. The host sets the time and the input through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        P = 112,
    }

    /// <summary>Button 0 is the finger: down and up last one frame, held lasts while pressed.</summary>
    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool held;
        static bool wasHeld, down, up;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pointer;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        /// <summary>
        /// Any button other than 0 always reads false here, while Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void BeginFrame()
        {
            down = held && !wasHeld;
            up = !held && wasHeld;
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            keys.Clear();
        }

        internal static void Clear()
        {
            held = wasHeld = down = up = false;
            keys.Clear();
            pendingKeys.Clear();
        }
    }

    /// <summary>A perspective camera of fieldOfView degrees (vertical) over pixelWidth x
    /// pixelHeight pixels, origin at the bottom left.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// The pixel size is a plain, writable field with a fixed default here. In Unity,
        /// pixelWidth and pixelHeight are read-only and come from the screen or the target texture.
        /// </summary>
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float HalfHeight => (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / pixelWidth * 2 - 1) * HalfHeight * aspect, (position.y / pixelHeight * 2 - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * HalfHeight * aspect) + 1) / 2, (local.y / (local.z * HalfHeight) + 1) / 2, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x / pixelWidth * 2 - 1) * HalfHeight * aspect * position.z, (position.y / pixelHeight * 2 - 1) * HalfHeight * position.z, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output("[Log] " + message);
        public static void LogWarning(object message) => Engine.Output("[Warning] " + message);
        public static void LogError(object message) => Engine.Output("[Error] " + message);

        /// <summary>Editor drawing: nothing.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    /// <summary>Editor drawing: nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Output("[Vibrate]");
    }

    /// <summary>Whole numbers by key, kept in a small text file (one "key=value" a line) that is
    /// written on each set.</summary>
    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, int> values;

        /// <summary>The file; the host sets it before the first read.</summary>
        public static string FilePath
        {
            get => path;
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>A layer mask as an int; layer names are Unity's built-in ones plus those the host
    /// adds.</summary>
    public struct LayerMask
    {
        static readonly Dictionary<string, int> names = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
        };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => layerName != null && names.TryGetValue(layerName, out int layer) ? layer : -1;

        public static void AddLayer(int layer, string layerName) => names[layerName] = layer;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
