// Stand-in for the Unity engine: Time, Debug, PlayerPrefs (in memory), Input (state the host sets
// for one frame), KeyCode, Screen (720x1280), Application, Resources, and the plain-state
// components and assets (Camera, Gyroscope, Audio, Animation, Animator, ParticleSystem, Renderer,
// Material, Shader, Texture, Sprite, Font, TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Time.time advances by a fixed deltaTime (0.02 s × timeScale) at the end of each Engine.Frame().</summary>
    public static class Time
    {
        internal const float fixedDeltaTimeInternal = 0.02f;
        public static float timeScale = 1f;
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return fixedDeltaTimeInternal * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedDeltaTimeInternal; } }
        public static float unscaledTime { get { return (float)Engine.realTime; } }
        public static float fixedDeltaTime { get { return fixedDeltaTimeInternal; } set { } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Prints each line to Console.Out.</summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.Out.WriteLine(Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine(Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Out.WriteLine(Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>Prints "Exception: type: message at frame" and records it in Engine.Exceptions.</summary>
        public static void LogException(Exception e) { Engine.Report(e); }
        public static void LogException(Exception e, Object context) { Engine.Report(e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
    }

    /// <summary>Kept in memory; Engine.Reset clears it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition, rawPosition;
        public TouchPhase phase;
        public int tapCount;
        public float deltaTime;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 userAcceleration, gravity, rotationRate, rotationRateUnbiased;
        public Quaternion attitude = Quaternion.identity;
        public float updateInterval;
    }

    /// <summary>
    /// What the host sets for the current frame. SetKeyForFrame/SetMouseButtonForFrame hold a key or
    /// button down for the next Engine.Frame() only (GetKey and GetKeyDown true in it, GetKeyUp true
    /// in the frame after); mousePosition, touches and gyro are plain settable state.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseReleased = new HashSet<int>();
        public static Vector3 mousePosition;
        public static List<Touch> Touches = new List<Touch>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Vector3 acceleration;
        public static bool multiTouchEnabled = true;
        public static bool anyKey { get { return held.Count > 0 || mouseHeld.Count > 0; } }
        public static bool anyKeyDown { get { return anyKey; } }

        public static void SetKeyForFrame(KeyCode key) { held.Add(key); }
        public static void SetMouseButtonForFrame(int button) { held.Add(KeyCode.Mouse0 + button); mouseHeld.Add(button); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return mouseHeld.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseReleased.Contains(button); }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static Touch[] touches { get { return Touches.ToArray(); } }

        internal static void EndFrame()
        {
            released.Clear(); released.UnionWith(held); held.Clear();
            mouseReleased.Clear(); mouseReleased.UnionWith(mouseHeld); mouseHeld.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); released.Clear(); mouseHeld.Clear(); mouseReleased.Clear();
            mousePosition = Vector3.zero; Touches.Clear(); gyro = new Gyroscope(); acceleration = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static float dpi = 320f;
        public static bool fullScreen = true;
        public static int sleepTimeout;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = 50;
        public static bool runInBackground;
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets").Replace('\\', '/'); } }
        public static string version { get { return "1.0"; } }
        public static void Quit() { Console.Out.WriteLine("Application.Quit"); }
        public static void OpenURL(string url) { Console.Out.WriteLine("Application.OpenURL " + url); }
    }

    /// <summary>
    /// Load: a TextAsset reads Resources/&lt;path&gt;.* next to the program; anything else is a blank
    /// placeholder named after the path (a GameObject/Component: a template object, not in any scene,
    /// named after the path's last part). The same path gives the same asset.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                if (file == null) return null;
                var key0 = "text:" + path;
                if (cache.TryGetValue(key0, out var c0) && !c0.destroyed) return c0;
                var ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                cache[key0] = ta;
                return ta;
            }
            string last = path.Split('/').Last();
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var key = "prefab:" + path;
                GameObject go;
                if (cache.TryGetValue(key, out var c) && !c.destroyed) go = (GameObject)c;
                else { go = new GameObject(last, false, true); cache[key] = go; }
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            var akey = type.FullName + ":" + path;
            if (cache.TryGetValue(akey, out var a) && !a.destroyed) return a;
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = last;
            cache[akey] = asset;
            return asset;
        }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object o) { }

        static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string full = Path.Combine(dir, path);
            string d = Path.GetDirectoryName(full), n = Path.GetFileName(full);
            if (!Directory.Exists(d)) return null;
            return Directory.GetFiles(d, n + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                ?? (File.Exists(full) ? full : null);
        }
    }

    // ---------------- assets ----------------
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }
    public class Texture : Object
    {
        public int width = 64, height = 64;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) { return Color.white; }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "whiteTexture" }; } }
    }
    public class RenderTexture : Texture { }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public Bounds bounds;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        public int renderQueue;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; foreach (var kv in source.props) props[kv.Key] = kv.Value; } }
        public void SetColor(string n, Color c) { props[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) { return props.TryGetValue(n, out var v) && v is Color c ? c : (n == "_Color" ? color : Color.white); }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) { return props.TryGetValue(n, out var v) && v is float f ? f : 0f; }
        public void SetInt(string n, int i) { props[n] = i; }
        public int GetInt(string n) { return props.TryGetValue(n, out var v) && v is int i ? i : 0; }
        public void SetVector(string n, Vector4 v) { props[n] = v; }
        public Vector4 GetVector(string n) { return props.TryGetValue(n, out var v) && v is Vector4 x ? x : Vector4.zero; }
        public void SetTexture(string n, Texture t) { props[n] = t; if (n == "_MainTex") mainTexture = t; }
        public Texture GetTexture(string n) { return props.TryGetValue(n, out var v) ? v as Texture : (n == "_MainTex" ? mainTexture : null); }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST_offset"] = o; if (n == "_MainTex") mainTextureOffset = o; }
        public Vector2 GetTextureOffset(string n) { return props.TryGetValue(n + "_ST_offset", out var v) && v is Vector2 o ? o : Vector2.zero; }
        public bool HasProperty(string n) { return true; }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples, channels = 1, frequency = 44100;
    }
    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // ---------------- components with plain state ----------------
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>Camera.main is the first enabled camera found (or set); screen/world conversions are identity.</summary>
    public class Camera : Behaviour
    {
        internal static Camera mainCamera;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, aspect = 720f / 1280f;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        /// <summary>The first camera in the loaded scenes (tagged MainCamera first); made if none.</summary>
        public static Camera main
        {
            get
            {
                if (mainCamera != null && mainCamera.gameObject.activeInHierarchy) return mainCamera;
                var all = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).ToList();
                mainCamera = all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
                if (mainCamera == null) { var go = new GameObject("Main Camera") { tag = "MainCamera" }; mainCamera = go.AddComponent<Camera>(); }
                return mainCamera;
            }
        }
        public static Camera[] allCameras { get { return Engine.AllSceneObjects().SelectMany(g => g.comps.OfType<Camera>()).ToArray(); } }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return WorldToViewportPoint(p); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return ViewportToWorldPoint(p); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
        public void Render() { }
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider?.transform; } }
    }
    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    /// <summary>Nothing is hit.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; time = 0; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        /// <summary>Nothing audible.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time, normalizedTime, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 1f; } }
    }
    /// <summary>A played clip finishes at once: isPlaying is always false.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string lastPlayed;
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) { s = new AnimationState { name = name, clip = new AnimationClip { name = name } }; states[name] = s; }
                return s;
            }
        }
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }
        public bool Play() { lastPlayed = clip != null ? clip.name : lastPlayed; return true; }
        public bool Play(string animation) { lastPlayed = animation; var s = this[animation]; s.time = 0; s.normalizedTime = 1f; return true; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public int GetClipCount() { return states.Count; }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        public float normalizedTime, length, speed;
        public int shortNameHash, fullPathHash;
        internal string stateName;
        public bool IsName(string name) { return stateName == name; }
    }
    /// <summary>Plain state: Play/SetTrigger/SetBool/... are remembered.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public string currentState;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public void CrossFade(string stateName, float t) { currentState = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = 1f, length = 1f, speed = speed, stateName = currentState }; }
        public void Rebind() { }
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
    }

    /// <summary>Plain state: Play/Stop set isPlaying.</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public bool loop;
        public float duration = 1f, time, startDelay, startLifetime = 1f, startSpeed = 1f, startSize = 1f, playbackSpeed = 1f;
        public Color startColor = Color.white;
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return material != null ? new[] { material } : new Material[0]; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Bounds bounds;
        public Renderer() { material = new Material { name = "Default-Material" }; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
        public Vector3 GetPosition(int i) { return positions.TryGetValue(i, out var p) ? p : Vector3.zero; }
    }
}
