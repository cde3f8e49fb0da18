// Stand-in for the Unity engine: Time, Debug, PlayerPrefs (in memory), Input (state the host sets
// for one frame), KeyCode, Screen (720x1280), Application, Resources, and the plain-state
// components and assets (Camera, Gyroscope, AudioSource/AudioClip, Animation, Animator,
// ParticleSystem, Renderer, Material, Sprite, TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Time.time advances by the fixed deltaTime (0.02 s) at the end of each Engine.Frame().</summary>
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return 0.02f; } }
    }

    /// <summary>Prints each line to Console.Out.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Log(message); }
    }

    /// <summary>Kept in memory; Engine.Reset clears it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 userAcceleration;
    }

    /// <summary>
    /// What the host sets. SetKeyForFrame / SetMouseButtonForFrame hold a key or mouse button down for
    /// the next Engine.Frame() only (GetKeyDown / GetMouseButtonDown true in it; GetMouseButtonUp true in
    /// the frame after). mousePosition, touchCount and gyro are plain settable state.
    /// Engine.PointerDown and Engine.Click also press mouse button 0 for the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseReleased = new HashSet<int>();
        public static Vector3 mousePosition;
        public static int touchCount;
        public static Gyroscope gyro = new Gyroscope();

        public static void SetKeyForFrame(KeyCode key) { held.Add(key); }
        public static void SetMouseButtonForFrame(int button) { mouseHeld.Add(button); }

        public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseHeld.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseReleased.Contains(button); }

        internal static void EndFrame()
        {
            held.Clear();
            mouseReleased.Clear(); mouseReleased.UnionWith(mouseHeld); mouseHeld.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); mouseHeld.Clear(); mouseReleased.Clear();
            mousePosition = Vector3.zero; touchCount = 0; gyro = new Gyroscope();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }
    }

    /// <summary>
    /// Load: a TextAsset reads Resources/&lt;path&gt;.* next to the program (null if there is none); anything
    /// else is a blank placeholder named after the path (a GameObject/Component: a template object in no
    /// scene, named after the path's last part, that Instantiate copies). The same path gives the same asset.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var key0 = "text:" + path;
                if (cache.TryGetValue(key0, out var c0)) return c0;
                string file = FindFile(path);
                if (file == null) return null;
                var ta = new TextAsset(File.ReadAllBytes(file)) { name = path.Split('/').Last() };
                cache[key0] = ta;
                return ta;
            }
            string last = path.Split('/').Last();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var key = "prefab:" + path;
                GameObject go;
                if (cache.TryGetValue(key, out var c) && !c.destroyed) go = (GameObject)c;
                else { go = new GameObject(last, false, true); cache[key] = go; }
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            var akey = type.FullName + ":" + path;
            if (cache.TryGetValue(akey, out var a) && !a.destroyed) return a;
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = last;
            cache[akey] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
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
        public TextAsset() : this(new byte[0]) { }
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
    }
    public class Texture2D : Object
    {
        public int width = 100, height = 100;
    }
    /// <summary>A blank sprite has a blank 100x100 texture.</summary>
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
    }
    public class AudioClip : Object
    {
        public float length = 1f;
    }
    /// <summary>Plain state: the values set by name.</summary>
    public class Material : Object
    {
        internal Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetColor(string n, Color c) { props[n] = c; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public void SetInt(string n, int i) { props[n] = i; }
        internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.props = new Dictionary<string, object>(props);
            return m;
        }
    }

    // ---------------- components with plain state ----------------
    /// <summary>
    /// Camera.main: the camera on an object named "Main Camera", else the first camera on a loaded root,
    /// else the first camera anywhere; a root "Main Camera" with a Camera is made when there is none.
    /// Conversions are identity.
    /// </summary>
    public class Camera : Behaviour
    {
        internal static Camera mainCamera;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                if (mainCamera != null && mainCamera.gameObject.activeInHierarchy) return mainCamera;
                var all = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => !c.destroyed && c.enabled).ToList();
                mainCamera = all.FirstOrDefault(c => c.gameObject.name == "Main Camera")
                    ?? all.FirstOrDefault(c => ReferenceEquals(c.transform.parent, null)) ?? all.FirstOrDefault();
                if (mainCamera == null) mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
                return mainCamera;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    /// <summary>
    /// Plain state, nothing audible. A clip that is played finishes at once unless it loops: isPlaying is
    /// true from Play to Stop only for a looping source with a clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing && loop && clip != null; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AnimationState
    {
        public float speed = 1f, time, length = 1f;
    }
    /// <summary>A played clip is finished at once: isPlaying is always false.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) { s = new AnimationState(); states[name] = s; }
                return s;
            }
        }
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) { return stateName != null && (stateName == name || name.EndsWith("." + stateName)); }
    }
    /// <summary>Plain state: the state played, which is finished at once.</summary>
    public class Animator : Behaviour
    {
        string currentState;
        public void Play(string stateName) { currentState = stateName; }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void SetInteger(string name, int v) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = currentState }; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Renderer : Component
    {
        public Material material = new Material { name = "Default-Material" };
    }
    public class MeshRenderer : Renderer { }
}
