// Stand-in for the Unity engine: the player loop. Stub-only entry point for the host and tests:
//
//   UnityEngine.Engine.Frame()                      run one frame (see Frame below for the order)
//   UnityEngine.Engine.Run(float seconds)           frames until that much Time.time has passed
//   UnityEngine.Engine.Reset()                      destroy everything, clear scenes, coroutines, invokes,
//                                                   time, Random seed, PlayerPrefs, Input, SceneRegistry,
//                                                   Resources cache and the exception list
//   UnityEngine.Engine.Find(string path)            "/Root/Child/..." ("Child[n]": the n-th of that name) from the loaded roots; never creates; null if missing
//   UnityEngine.Engine.Show(GameObject go)          the tree under go as text
//   UnityEngine.Engine.PointerDown/PointerUp/Click/Drag(GameObject ...)
//                                                   pointer events (in EventSystems.cs)
//   UnityEngine.Engine.Exceptions                   exceptions caught in Awake/Start/Update/coroutines/
//                                                   Invoke/event handlers (printed as Debug.LogException does)
//
// Scenes are defined through UnityEngine.SceneManagement.SceneRegistry (Scenes.cs) and loaded with
// SceneManager.LoadScene. LoadSceneAsync completes at the start of the next Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---------------- state ----------------
        internal static int frameCount;
        internal static double time;
        static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData dontDestroyScene;
        internal static SceneData activeScene;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        /// <summary>Every exception caught by the player loop or the event dispatch, in order.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        class InvokeEntry { public MonoBehaviour owner; public string method; public double time; }

        // ---------------- frames ----------------
        /// <summary>
        /// One frame: pending async scene loads complete, pending Starts, Update, Starts of what Update made,
        /// coroutines (null / WaitForSeconds / nested Coroutine / AsyncOperation), Invokes
        /// that are due, then Destroy()ed objects go, Time.time += Time.deltaTime,
        /// and Input held for this frame is cleared.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            try
            {
                foreach (var op in pendingLoads.ToList()) { pendingLoads.Remove(op); op.Complete(); }
                RunStarts();
                // Only Update is sent here; LateUpdate, FixedUpdate and OnGUI are never called by
                // this loop, unlike Unity's player loop.
                foreach (var c in LiveBehaviours()) if (c.started && CanRun(c)) Call(c, "Update");
                RunStarts();
                foreach (var co in coroutines.ToList())
                {
                    if (co.done) continue;
                    if (!OwnerAlive(co)) { Kill(co); continue; }
                    if (co.Ready()) Step(co);
                }
                foreach (var inv in invokes.ToList())
                {
                    if (!invokes.Contains(inv)) continue;
                    if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                    if (time + 1e-5 < inv.time) continue;
                    invokes.Remove(inv);
                    CallByName(inv.owner, inv.method);
                }
                foreach (var d in destroyQueue.ToList())
                    if (time + 1e-5 >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            }
            finally
            {
                time += Time.deltaTime;
                Input.EndFrame();
            }
        }

        /// <summary>Runs frames until Time.time has advanced by at least <paramref name="seconds"/> (at least one frame).</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-5;
            int guard = 0;
            do { Frame(); } while (time < end && ++guard < 10000000);
        }

        /// <summary>Destroys every object and clears all engine state so a test can start over.</summary>
        public static void Reset()
        {
            foreach (var s in scenes.ToList()) foreach (var r in s.roots.ToList()) DestroyNow(r);
            scenes.Clear();
            dontDestroyScene = null; activeScene = null;
            coroutines.Clear(); invokes.Clear(); startQueue.Clear(); destroyQueue.Clear(); pendingLoads.Clear();
            Exceptions.Clear();
            frameCount = 0; time = 0;
            Random.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            SceneRegistry.Clear();
            Resources.Clear();
            Camera.mainCamera = null;
            UnityEngine.EventSystems.EventSystem.current = null;
        }

        // ---------------- lookups for the host ----------------
        /// <summary>"/Root/Child/..." from the loaded roots (any scene, DontDestroyOnLoad too); "Child[n]" is the n-th child of that name,
        /// from 0. Never creates. Inactive objects are found.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Trim('/').Split('/');
            GameObject cur = null;
            foreach (var s in scenes)
            {
                foreach (var r in s.roots) if (!r.destroyed && r.name == parts[0]) { cur = r; break; }
                if (cur != null) break;
            }
            for (int i = 1; i < parts.Length && !ReferenceEquals(cur, null); i++)
            {
                string n = parts[i];
                int k = 0, b = n.LastIndexOf('[');
                if (b > 0 && n.EndsWith("]") && int.TryParse(n.Substring(b + 1, n.Length - b - 2), out k)) n = n.Substring(0, b);
                var t = cur.transform.childList.Where(c => !c.destroyed && c.gameObjectField.name == n).Skip(k).FirstOrDefault();
                cur = t?.gameObjectField;
            }
            return cur;
        }

        /// <summary>The tree under go, one line per object: name, "(inactive)" when not activeSelf, and the Text's text.</summary>
        public static string Show(GameObject go)
        {
            var sb = new StringBuilder();
            if (!ReferenceEquals(go, null)) ShowInto(sb, go, 0);
            return sb.ToString();
        }
        static void ShowInto(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelfField) sb.Append(" (inactive)");
            var text = go.FindComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
            if (text != null) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
            sb.Append('\n');
            foreach (var c in go.transform.childList) if (!c.destroyed) ShowInto(sb, c.gameObjectField, depth + 1);
        }

        // ---------------- exceptions ----------------
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            string at = "";
            try
            {
                var f = new StackTrace(e, false).GetFrames()?.FirstOrDefault(fr => fr.GetMethod() != null);
                var m = f?.GetMethod();
                if (m != null) at = " at " + (m.DeclaringType != null ? m.DeclaringType.FullName + "." : "") + m.Name;
            }
            catch { }
            Console.Out.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + at);
        }

        // ---------------- scenes and roots ----------------
        internal static IEnumerable<SceneData> LoadedScenes { get { return scenes; } }
        internal static SceneData EnsureActiveScene()
        {
            if (activeScene == null || !scenes.Contains(activeScene))
            {
                activeScene = scenes.FirstOrDefault(s => s != dontDestroyScene);
                if (activeScene == null) { activeScene = new SceneData("Untitled"); scenes.Add(activeScene); }
            }
            return activeScene;
        }
        internal static void AddScene(SceneData s) { scenes.Add(s); }
        internal static void RemoveScene(SceneData s)
        {
            foreach (var r in s.roots.ToList()) DestroyNow(r);
            s.loaded = false;
            scenes.Remove(s);
            if (activeScene == s) activeScene = null;
        }
        internal static void AddRoot(GameObject go, SceneData s)
        {
            s = s ?? EnsureActiveScene();
            go.sceneData = s;
            s.roots.Add(go);
        }
        internal static int RootIndex(GameObject go) { return go.sceneData != null ? go.sceneData.roots.IndexOf(go) : 0; }

        internal static void DontDestroy(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObjectField;
            if (ReferenceEquals(go, null) || go.destroyed) return;
            var root = go.transform.root.gameObjectField;
            if (root.isAsset) return;
            if (dontDestroyScene == null) { dontDestroyScene = new SceneData("DontDestroyOnLoad"); scenes.Add(dontDestroyScene); }
            if (root.sceneData == dontDestroyScene) return;
            root.sceneData?.roots.Remove(root);
            AddRoot(root, dontDestroyScene);
        }

        /// <summary>Every object in the loaded scenes (roots and descendants, inactive too), scene by scene.</summary>
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (var s in scenes.ToList())
                foreach (var r in s.roots.ToList())
                    foreach (var g in Subtree(r, true)) yield return g;
        }
        internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelfField)) yield break;
            yield return go;
            foreach (var c in go.transform.childList.ToList())
                foreach (var g in Subtree(c.gameObjectField, includeInactive)) yield return g;
        }
        static IEnumerable<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in AllSceneObjects())
                if (go.wasActiveInHierarchy)
                    foreach (var c in go.comps) if (c is Behaviour b) list.Add(b);
            return list;
        }
        static bool IsLive(GameObject go)
        {
            if (go.destroyed) return false;
            var root = go.transform.root.gameObjectField;
            return !root.isAsset && root.sceneData != null && !root.destroyed;
        }
        static bool CanRun(Behaviour b) { return !b.destroyed && b.enabledField && b.gameObjectField.wasActiveInHierarchy; }

        internal static void SetParent(Transform t, Transform p)
        {
            if (ReferenceEquals(t.parentField, p) && (!ReferenceEquals(p, null) || t.gameObjectField.sceneData != null)) return;
            for (var q = p; !ReferenceEquals(q, null); q = q.parentField)
                if (ReferenceEquals(q, t)) throw new UnityException("Cannot make a transform its own ancestor");
            var go = t.gameObjectField;
            var oldRoot = t.root.gameObjectField;
            SceneData oldScene = oldRoot.sceneData;
            if (!ReferenceEquals(t.parentField, null)) t.parentField.childList.Remove(t);
            else if (go.sceneData != null) { go.sceneData.roots.Remove(go); }
            t.parentField = p;
            if (!ReferenceEquals(p, null)) { p.childList.Add(t); go.sceneData = null; }
            else if (!oldRoot.isAsset) AddRoot(go, oldScene != null && oldScene.loaded ? oldScene : null);
            else go.isAsset = true;
            Refresh(go);
        }

        // ---------------- lifecycle ----------------
        internal static void OnActivationChanged(GameObject go) { Refresh(go); }

        /// <summary>Brings the subtree's Awake/OnEnable/OnDisable in line with activeInHierarchy.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            bool now = IsLive(go) && go.activeInHierarchy;
            if (now != go.wasActiveInHierarchy)
            {
                go.wasActiveInHierarchy = now;
                foreach (var c in go.comps.ToList())
                {
                    if (now) { if (!go.wasActiveInHierarchy) break; Activate(c); }
                    else Deactivate(c);
                }
                if (!now) StopCoroutinesOf(go);
            }
            foreach (var ch in go.transform.childList.ToList()) Refresh(ch.gameObjectField);
        }

        static void Activate(Component c)
        {
            if (c.destroyed || !(c is Behaviour b)) return;
            if (!c.awoken) { c.awoken = true; Call(b, "Awake"); }
            if (c.destroyed || !c.gameObjectField.wasActiveInHierarchy || !b.enabledField) return;
            if (!c.enabledCalled) { c.enabledCalled = true; Call(b, "OnEnable"); }
            if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
        }
        static void Deactivate(Component c)
        {
            if (c.enabledCalled && c is Behaviour b) { c.enabledCalled = false; Call(b, "OnDisable"); }
        }
        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.destroyed || ReferenceEquals(b.gameObjectField, null) || !b.gameObjectField.wasActiveInHierarchy) return;
            if (b.enabledField) Activate(b); else Deactivate(b);
        }
        static void RunStarts()
        {
            int guard = 0;
            while (startQueue.Count > 0 && guard++ < 1000)
            {
                var batch = startQueue.ToList();
                startQueue.Clear();
                foreach (var c in batch)
                {
                    c.startQueued = false;
                    if (c.destroyed || c.started) continue;
                    var b = (Behaviour)c;
                    if (!CanRun(b)) continue;   // re-queued when it becomes active and enabled
                    c.started = true;
                    var r = Call(b, "Start");
                    if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argCount)
        {
            var key = (t, name + "/" + argCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
            {
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }
        /// <summary>Calls a message method (Awake, Start, Update...) if the script has it; exceptions are reported.</summary>
        static object Call(Behaviour b, string name)
        {
            if (b.GetType().Assembly == typeof(Engine).Assembly) return null;
            var m = FindMethod(b.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (Exception e) { Report(e); return null; }
        }
        static void CallByName(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return; }
            try { m.Invoke(b, null); } catch (Exception e) { Report(e); }
        }

        // ---------------- components ----------------
        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }
        internal static bool IsProjectScript(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Engine).Assembly;
        }
        // A component that is looked up and not there stands in for one the scene or prefab held
        // (lookedUp): it has woken already, as it would have when that object was first active.
        internal static Component AddComponent(GameObject go, Type type, bool fill, bool lookedUp = false)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            if (!CanAdd(type)) throw new ArgumentException("Cannot add component of type " + type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = go;
            go.comps.Add(c);
            if (fill && IsProjectScript(type)) FillFields(c, null);
            if (go.wasActiveInHierarchy) Activate(c);
            else if (lookedUp && c is Behaviour b) { c.awoken = true; Call(b, "Awake"); }
            return c;
        }

        // ---------------- GameObject.Find / Transform.Find ----------------
        internal static GameObject FindOrMake(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            IEnumerable<GameObject> firsts = rooted
                ? scenes.SelectMany(s => s.roots)
                : AllSceneObjects();
            foreach (var first in firsts.ToList())
            {
                if (first.name != parts[0] || !first.activeInHierarchy) continue;
                if (parts.Length == 1) return first;
                var t = FindChildNoMake(first.transform, string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObjectField.activeInHierarchy) return t.gameObjectField;
            }
            // missing: made, as the scene that would hold it is not written
            var firstMatch = scenes.SelectMany(s => s.roots).FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
            // Unity's GameObject.Find gives null when nothing matches, but this stub creates a new
            // active root object here and makes any missing children under it.
            if (firstMatch == null) firstMatch = new GameObject(parts[0]);
            if (parts.Length == 1) return firstMatch;
            return FindChildOrMake(firstMatch.transform, string.Join("/", parts.Skip(1)), true).gameObjectField;
        }
        internal static Transform FindChildNoMake(Transform t, string path)
        {
            foreach (var p in path.Split('/'))
            {
                if (p.Length == 0 || p == ".") continue;
                if (p == "..") { t = t.parentField; if (ReferenceEquals(t, null)) return null; continue; }
                t = t.childList.FirstOrDefault(c => !c.destroyed && c.gameObjectField.name == p);
                if (ReferenceEquals(t, null)) return null;
            }
            return t;
        }
        internal static Transform FindChildOrMake(Transform t, string path, bool make)
        {
            if (path == null) return null;
            foreach (var p in path.Split('/'))
            {
                if (p.Length == 0 || p == ".") continue;
                if (p == "..") { if (!ReferenceEquals(t.parentField, null)) t = t.parentField; continue; }
                var next = t.childList.FirstOrDefault(c => !c.destroyed && c.gameObjectField.name == p);
                if (ReferenceEquals(next, null))
                {
                    if (!make) return null;
                    next = MakeChild(t, p).transform;
                }
                t = next;
            }
            return t;
        }
        internal static GameObject MakeChild(Transform parent, string name)
        {
            var go = new GameObject(name, false);
            go.wasActiveInHierarchy = false;
            go.transform.parentField = parent;
            parent.childList.Add(go.transform);
            Refresh(go);
            return go;
        }

        // ---------------- destroy ----------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, t)));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go, true).ToList();
                if (go.wasActiveInHierarchy)
                    foreach (var g in all) { if (g.wasActiveInHierarchy) { g.wasActiveInHierarchy = false; foreach (var c in g.comps.ToList()) Deactivate(c); } }
                foreach (var g in all)
                    foreach (var c in g.comps.ToList())
                        if (c.awoken && c is Behaviour b) Call(b, "OnDestroy");
                var t = go.transform;
                if (!ReferenceEquals(t.parentField, null)) t.parentField.childList.Remove(t);
                else go.sceneData?.roots.Remove(go);
                foreach (var g in all)
                {
                    StopCoroutinesOf(g);
                    foreach (var c in g.comps) { c.destroyed = true; invokes.RemoveAll(i => ReferenceEquals(i.owner, c)); }
                    g.destroyed = true;
                    if (ReferenceEquals(Camera.mainCamera?.gameObjectField, g)) Camera.mainCamera = null;
                }
            }
            else if (obj is Transform tr)
            {
                DestroyNow(tr.gameObjectField);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) { Deactivate(c); if (c.awoken) Call(b, "OnDestroy"); }
                c.gameObjectField?.comps.Remove(c);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
                foreach (var co in coroutines.Where(x => ReferenceEquals(x.owner, c)).ToList()) Kill(co);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---------------- invokes ----------------
        internal static void AddInvoke(MonoBehaviour b, string method, float t)
        {
            invokes.Add(new InvokeEntry { owner = b, method = method, time = time + Math.Max(0f, t) });
        }
        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b) && i.method == method);
        }

        // ---------------- coroutines ----------------
        internal enum Wait { NextFrame, Seconds, Coroutine, Operation }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || ReferenceEquals(owner.gameObjectField, null) || !owner.gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string name, object value)
        {
            var m = value != null ? FindMethod(owner.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null) args = new[] { value };
            else
            {
                m = FindMethod(owner.GetType(), name, 0);
                if (m == null && value == null)
                {
                    m = FindMethod(owner.GetType(), name, 1);
                    if (m != null) { var pt = m.GetParameters()[0].ParameterType; args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }; }
                }
            }
            if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            IEnumerator e;
            try { e = m.Invoke(owner, args) as IEnumerator; }
            catch (Exception ex) { Report(ex); return null; }
            if (e == null) return null;
            return StartCoroutine(owner, e, name);
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c)).ToList()) Kill(co);
        }
        static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner.gameObjectField, go)).ToList()) Kill(co);
        }
        static bool OwnerAlive(Coroutine co)
        {
            return !co.owner.destroyed && !ReferenceEquals(co.owner.gameObjectField, null) && !co.owner.gameObjectField.destroyed
                && co.owner.gameObjectField.activeInHierarchy;
        }
        /// <summary>Stops a coroutine; coroutines waiting on it go on.</summary>
        static void Kill(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            coroutines.Remove(co);
            ResumeWaiters(co);
        }
        static void ResumeWaiters(Coroutine co)
        {
            foreach (var w in coroutines.Where(x => !x.done && x.wait == Wait.Coroutine && ReferenceEquals(x.waitOn, co)).ToList())
            {
                if (OwnerAlive(w)) Step(w); else Kill(w);
            }
        }
        static void Step(Coroutine co)
        {
            co.waitOn = null;
            int guard = 0;
            while (!co.done)
            {
                if (!OwnerAlive(co)) { Kill(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Kill(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); ResumeWaiters(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    if (++guard > 100000) { Report(new InvalidOperationException("coroutine nesting too deep")); Kill(co); return; }
                    co.stack.Push(nested);
                    continue;
                }
                SetWait(co, y);
                return;
            }
        }
        static void SetWait(Coroutine co, object y)
        {
            co.resumeFrame = frameCount + 1;
            co.waitOn = null;
            switch (y)
            {
                case WaitForSeconds w: co.wait = Wait.Seconds; co.resumeTime = time + w.seconds; break;
                case Coroutine c:
                    if (c.done) co.wait = Wait.NextFrame;
                    else { co.wait = Wait.Coroutine; co.waitOn = c; }
                    break;
                case AsyncOperation op: co.wait = Wait.Operation; co.waitOn = op; break;
                // Any other yielded value only waits for the next frame. A yielded
                // WaitForEndOfFrame, for example, resumes one frame later here, not at the end of
                // the current frame as in Unity.
                default: co.wait = Wait.NextFrame; break;
            }
        }
        internal static bool CoroutineReady(Coroutine co)
        {
            switch (co.wait)
            {
                case Wait.NextFrame: return frameCount >= co.resumeFrame;
                case Wait.Seconds: return frameCount >= co.resumeFrame && time + 1e-5 >= co.resumeTime;
                case Wait.Coroutine: return ((Coroutine)co.waitOn).done;
                case Wait.Operation: return ((AsyncOperation)co.waitOn).isDone;
            }
            return true;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Engine.Wait wait;
        internal int resumeFrame;
        internal double resumeTime;
        internal object waitOn;
        internal Coroutine() { }
        internal bool Ready() { return Engine.CoroutineReady(this); }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
