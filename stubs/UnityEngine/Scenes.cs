// Stand-in for the Unity engine: scenes (UnityEngine.SceneManagement) and the stub-only scene
// registry the host fills in place of the scene files:
//
//   SceneRegistry.Define("MainUI", new SceneObject("Canvas", typeof(UI_ShowMode)).Add(new SceneObject("Panel")), ...)
//   new SceneObject("Row", typeof(Item_Parament)).Set("contentID", 1)   // a value (or a link, by path) the scene holds
//   SceneRegistry.ArraySizes["GeneralResources.HeroIcon"] = 70;
//   SceneManager.LoadScene("MainUI");
//
// Loading a scene makes its objects, sets the values it holds, fills their scripts' other null serialised fields (Engine.FillFields),
// then runs Awake/OnEnable; Start runs at the next Frame(). LoadScene and UnloadScene act at once;
// LoadSceneAsync completes at the start of the next Engine.Frame().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>One object of a scene definition: name, the script types on it, its children.</summary>
    public class SceneObject
    {
        public string Name;
        public List<Type> Scripts = new List<Type>();
        public List<SceneObject> Children = new List<SceneObject>();
        public Dictionary<string, object> Values = new Dictionary<string, object>();
        public bool Active = true;
        public string FieldsAt;
        public SceneObject(string name, params Type[] scripts) { Name = name; Scripts.AddRange(scripts); }
        /// <summary>The scripts' fields link to objects under the object at path (named after the fields), not under this one.</summary>
        public SceneObject At(string path) { FieldsAt = path; return this; }
        /// <summary>Adds children; returns this (for chaining).</summary>
        public SceneObject Add(params SceneObject[] children) { Children.AddRange(children); return this; }
        public SceneObject Inactive() { Active = false; return this; }
        /// <summary>A field the scene holds for this object's scripts: a value, or the path (from this object, or from a root when it starts with "/") of the object it links to.</summary>
        public SceneObject Set(string field, object value) { Values[field] = value; return this; }
    }

    /// <summary>Stub-only: the scenes the host defines, and the sizes of art arrays ("ClassName.fieldName" -> count).</summary>
    public static class SceneRegistry
    {
        public static readonly Dictionary<string, List<SceneObject>> Scenes = new Dictionary<string, List<SceneObject>>();
        public static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>();
        public static void Define(string sceneName, params SceneObject[] roots) { Scenes[sceneName] = roots.ToList(); }
        public static void Clear() { Scenes.Clear(); ArraySizes.Clear(); }
    }

    internal sealed class SceneData
    {
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public bool loaded = true;
        public SceneData(string name) { this.name = name; }
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData d) { data = d; }
        public bool IsValid() { return data != null && data.loaded; }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Where(r => !r.destroyed).ToArray(); }
    }

    public static class SceneManager
    {
        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.LoadedScenes.FirstOrDefault(s => s.name == name && s != Engine.dontDestroyScene));
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            op.onComplete = () => Load(sceneName, LoadSceneMode.Single);
            Engine.pendingLoads.Add(op);
            return op;
        }
        public static bool UnloadScene(string sceneName)
        {
            var s = Engine.LoadedScenes.FirstOrDefault(x => x.name == sceneName && x != Engine.dontDestroyScene);
            if (s == null) return false;
            Engine.RemoveScene(s);
            return true;
        }

        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!SceneRegistry.Scenes.TryGetValue(sceneName, out var def))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in Engine.LoadedScenes.Where(x => x != Engine.dontDestroyScene).ToList()) Engine.RemoveScene(s);
            var scene = new SceneData(sceneName);
            var roots = new List<GameObject>();
            var values = new List<KeyValuePair<GameObject, SceneObject>>();
            foreach (var d in def) roots.Add(Build(d, null, values));
            // attach to the scene (not yet live: wasActiveInHierarchy stays false until Refresh)
            Engine.AddScene(scene);
            foreach (var r in roots) { r.sceneData = scene; scene.roots.Add(r); }
            foreach (var v in values) SetValues(v.Key, v.Value.Values);
            if (mode == LoadSceneMode.Single || Engine.activeScene == null || !Engine.LoadedScenes.Contains(Engine.activeScene)
                || Engine.activeScene.name == "Untitled" && Engine.activeScene.roots.Count == 0)
                Engine.activeScene = scene;
            var comps = roots.SelectMany(r => Engine.Subtree(r, true)).SelectMany(g => g.comps).ToList();
            foreach (var c in comps)
                if (Engine.IsProjectScript(c.GetType())) Engine.FillFields(c, roots);
            foreach (var r in roots) Engine.Refresh(r);
        }

        static void SetValues(GameObject go, Dictionary<string, object> values)
        {
            foreach (var c in go.comps)
                foreach (var v in values)
                {
                    var f = c.GetType().GetField(v.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (f == null) continue;
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) { f.SetValue(c, Convert.ChangeType(v.Value, f.FieldType)); continue; }
                    string path = (string)v.Value;
                    var t = path.StartsWith("/") ? Engine.Find(path).transform : Engine.FindChildNoMake(go.transform, path);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? t.gameObjectField : typeof(Transform).IsAssignableFrom(f.FieldType) ? t : (object)t.gameObjectField.FindComponent(f.FieldType));
                }
        }

        static GameObject Build(SceneObject d, Transform parent, List<KeyValuePair<GameObject, SceneObject>> values)
        {
            var go = new GameObject(d.Name, false);
            go.wasActiveInHierarchy = false;
            go.activeSelfField = d.Active;
            go.sceneDef = d;
            if (parent != null) { go.transform.parentField = parent; parent.childList.Add(go.transform); }
            foreach (var t in d.Scripts) Engine.AddComponent(go, t, false);
            if (d.Values.Count > 0) values.Add(new KeyValuePair<GameObject, SceneObject>(go, d));
            foreach (var ch in d.Children) Build(ch, go.transform, values);
            return go;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action onComplete;
        bool done;
        public bool isDone { get { return done; } }
        internal void Complete()
        {
            if (done) return;
            onComplete?.Invoke();
            done = true;
        }
    }
}
