// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): scenes, preferences,
// input, screen, application and settings. State is kept and returned; PlayerPrefs are saved to a
// file under Engine.DataPath; scenes are built by the host's registered builders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Registers the code that builds the scene with this build index (the host's scene file).</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => SceneManager.builders[buildIndex] = (name, build);
        public static void KeyDown(KeyCode key) => Input.PressKey(key);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void ClickGUI(string label) => GUI.pendingClick = label;
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static partial class Application
    {
        public static string productName => "CityGame";
        /// <summary>
        /// Always Android whatever machine runs the host, where Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        internal static void Reset() => targetFrameRate = -1;
        public static void OpenURL(string url) { Engine.Record("[Application] OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; Engine.Record("[Application] Quit"); }
        /// <summary>No renderer here: writes a blank 1x1 PNG under the data folder.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(Engine.DataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Engine.Record("[Application] CaptureScreenshot " + filename);
        }
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        internal static void Reset() { width = 1280; height = 720; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static partial class Cursor { public static bool visible { get; set; } = true; }

    public static partial class Debug
    {
        public static void Log(object message) => Engine.Record(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Record("Warning: " + message);
        public static void LogError(object message) => Engine.Record("Error: " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Engine.DataPath, "playerprefs.txt");
        internal static void Reload() => values = null;
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length < 3) continue;
                        var key = Uri.UnescapeDataString(p[1]);
                        var val = Uri.UnescapeDataString(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(val, CultureInfo.InvariantCulture) : (object)float.Parse(val, CultureInfo.InvariantCulture);
                    }
                return values;
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllLines(FilePath, Values.Select(kv =>
                (kv.Value is int ? "i" : "f") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        /// <summary>
        /// Every SetInt and SetFloat writes the whole file at once through Save, where Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public static partial class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        internal static void Reset() { shadows = ShadowQuality.All; shadowResolution = ShadowResolution.Medium; masterTextureLimit = 0; antiAliasing = 0; }
    }
    public static partial class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.grey;
        public static Color ambientLight { get; set; } = Color.grey;
        internal static void Reset() { fog = false; fogColor = Color.grey; ambientLight = Color.grey; }
    }
    public sealed partial class LightmapData { }
    public static partial class LightmapSettings { public static LightmapData[] lightmaps { get; set; } = new LightmapData[0]; }

    public static partial class Resources
    {
        /// <summary>Assets that the host placed under a Resources path.</summary>
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static Object Load(string path) => Assets.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    // ---------- input ----------
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public partial struct Touch
    {
        public int fingerId; public Vector2 position, deltaPosition; public TouchPhase phase;
    }
    public static partial class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> Touches = new List<Touch>();
        internal static void Reset() { down.Clear(); held.Clear(); up.Clear(); axes.Clear(); Touches.Clear(); mousePosition = Vector3.zero; }
        internal static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        /// <summary>
        /// A key given by Engine.KeyDown is down and held only in the frame it was pressed, then
        /// reads as up in the next one. Unity instead keeps GetKey true for as long as the key
        /// stays down.
        /// </summary>
        internal static void EndFrame()
        {
            up.Clear();
            foreach (var k in down) { held.Remove(k); up.Add(k); }
            down.Clear();
        }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int i) => Touches[i];
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static float GetAxisRaw(string name) { var v = GetAxis(name); return v > 0 ? 1 : v < 0 ? -1 : 0; }
        /// <summary>
        /// Button names are parsed as KeyCode names, ignoring case, so an unknown name reads as
        /// KeyCode.None and false. Unity throws for a button not set up in the Input Manager.
        /// </summary>
        static KeyCode ButtonKey(string name) => Enum.TryParse<KeyCode>(name, true, out var k) ? k : KeyCode.None;
        public static bool GetButton(string name) => GetKey(ButtonKey(name)) || GetAxis(name) != 0;
        public static bool GetButtonDown(string name) => GetKeyDown(ButtonKey(name));
        public static bool GetButtonUp(string name) => GetKeyUp(ButtonKey(name));
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
    }

    // ---------- immediate-mode GUI ----------
    public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }
    public partial class Event { public EventType type; public static Event current { get; internal set; } = new Event { type = EventType.Layout }; }
    public static partial class GUI
    {
        internal static string pendingClick;
        public static Color color { get; set; } = Color.white;
        /// <summary>True in the frame the host clicked a button with this label.</summary>
        public static bool Button(Rect position, string text)
        {
            // The rectangle is ignored: the first Button call with the clicked label takes the
            // click and clears it, and EndFrame drops a click that no button claimed. Unity tests
            // the mouse event against the rectangle.
            if (pendingClick == null || pendingClick != text) return false;
            pendingClick = null;
            return true;
        }
        public static void DrawTexture(Rect position, Texture image) { }
        internal static void EndFrame() => pendingClick = null;
    }
    /// <summary>No editor view: gizmos keep their color and matrix, and their shapes draw nowhere.</summary>
    public static partial class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        readonly int index;
        internal Scene(int index) { this.index = index; }
        public int buildIndex => index;
        public string name => SceneManager.builders.TryGetValue(index, out var b) ? b.name : index == -1 ? "DontDestroyOnLoad" : "";
    }
    public static partial class SceneManager
    {
        internal static readonly Dictionary<int, (string name, Action build)> builders = new Dictionary<int, (string, Action)>();
        static int pending = -2;
        static AsyncOperation pendingOp;
        internal static void Reset() { pending = -2; pendingOp = null; Engine.ActiveSceneIndex = 0; Engine.LoadingSceneIndex = 0; }
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneIndex);
        /// <summary>
        /// A name with no registered builder makes First throw InvalidOperationException, where
        /// Unity logs an error for a scene not in the build.
        /// </summary>
        static int IndexOf(string name) => builders.First(b => b.Value.name == name).Key;
        /// <summary>Loads at the end of the frame (at once when called outside a frame).</summary>
        public static void LoadScene(int index)
        {
            if (!builders.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            if (Engine.InFrame) pending = index; else Load(index);
        }
        public static void LoadScene(string name) => LoadScene(IndexOf(name));
        /// <summary>Progress climbs to 0.9 over one second of frames, then the scene switches.</summary>
        public static AsyncOperation LoadSceneAsync(int index)
        {
            pendingOp = new AsyncOperation();
            pending = -3 - index;
            return pendingOp;
        }
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(IndexOf(name));
        internal static void EndFrame()
        {
            if (pending <= -3 && pendingOp != null)
            {
                pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.9f * Engine.FrameTime);
                if (pendingOp.progress >= 0.9f)
                {
                    var op = pendingOp; int index = -3 - pending;
                    pendingOp = null; pending = -2;
                    Load(index);
                    op.progress = 1; op.isDone = true;
                }
            }
            else if (pending >= 0) { int index = pending; pending = -2; Load(index); }
        }
        static void Load(int index)
        {
            Engine.SwitchScene(index, builders[index].build);
        }
    }
}
