// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) and the script attributes.
// Lifecycle, frames and coroutines live in Engine.cs, Instantiate's copying in Cloning.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;
        [NonSerialized] string objName = "";
        [NonSerialized] static int nextId = 1;
        [NonSerialized] int instanceId = nextId++;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

        /// <summary>Destroyed at the end of the frame (after t seconds when t &gt; 0).</summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroy(target); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        /// <summary>The scene a root object belongs to (null for children and for assets).</summary>
        [NonSerialized] internal SceneData sceneData;
        /// <summary>A template (Resources prefab): never gets Awake/Start/Update.</summary>
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool wasActiveInHierarchy;
        /// <summary>The scene list's entry this object was made from (its field links).</summary>
        [NonSerialized] internal SceneObject sceneDef;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool addToScene, bool asset = false)
        {
            this.name = name;
            isAsset = asset;
            var tr = new RectTransform();
            tr.gameObjectField = this;
            comps.Add(tr);
            if (addToScene && !asset) Engine.AddRoot(this, null);
            wasActiveInHierarchy = !asset;
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField)
                    if (!t.gameObjectField.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.OnActivationChanged(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            var c = FindComponent(type);
            if (c != null) return c;
            // Unity returns null when no component of the type is found, but this stub adds one
            // whenever Engine.CanAdd allows it, so a lookup can create a component.
            if (Engine.CanAdd(type)) return Engine.AddComponent(this, type, true, true);
            return null;
        }
        internal Component FindComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in Engine.Subtree(this, includeInactive))
            {
                var c = go.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            // Unity returns null when nothing in the subtree has a T, but this stub falls back to
            // GetComponent, which can add one to this object.
            return GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            foreach (var go in Engine.Subtree(this, includeInactive)) r.AddRange(go.GetComponents<T>());
            return r.ToArray();
        }
        /// <summary>The first T on this object or a parent (added here when none has it).</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentField)
            {
                var c = t.gameObjectField.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return GetComponent<T>();
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }

        /// <summary>Finds an active object by name or path; a missing one is made (an empty object).</summary>
        public static GameObject Find(string name) { return Engine.FindOrMake(name); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;
        [NonSerialized] internal bool awoken, enabledCalled, started, startQueued;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField?.transform; } }
        public override string name { get { return gameObjectField != null ? gameObjectField.name : base.name; } set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(false); }
        public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.OnEnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObjectField != null && gameObjectField.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutineByName(this, methodName, value); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal List<Transform> childList = new List<Transform>();
        internal Vector3 localPositionField;
        internal Vector3 localScaleField = Vector3.one;
        internal Vector3 localEulerField;

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount { get { return childList.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0) throw new UnityException("Transform child out of bounds");
            // a child that is looked up and not there is made, as the scene or prefab that would hold it is not written
            while (index >= childList.Count) Engine.MakeChild(this, childList.Count.ToString());
            return childList[index];
        }
        public IEnumerator GetEnumerator() { return childList.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored here. Unity adjusts the local values to keep the world
        /// pose when it is true; since position equals localPosition in this stub, there is no
        /// world pose to keep.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays) { Engine.SetParent(this, p); }
        public int GetSiblingIndex() { return parentField != null ? parentField.childList.IndexOf(this) : Engine.RootIndex(gameObjectField); }
        public void SetSiblingIndex(int index)
        {
            // Unity also reorders root objects within their scene, but this stub leaves roots
            // where they are.
            if (parentField == null) return;
            var l = parentField.childList;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        /// <summary>Child by path "a/b"; a missing one is made (an empty child), as the scene is not written.</summary>
        public Transform Find(string path) { return Engine.FindChildOrMake(this, path, true); }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        /// <summary>
        /// Unity's position is the world position after all parent transforms, but here it is the
        /// local position, whatever the parents hold.
        /// </summary>
        public Vector3 position { get { return localPositionField; } set { localPositionField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        /// <summary>Read back in 0..360 as Unity does (eulerAngles == localEulerAngles).</summary>
        public Vector3 localEulerAngles { get { return Wrap(localEulerField); } set { localEulerField = value; } }
        public Vector3 eulerAngles { get { return Wrap(localEulerField); } set { localEulerField = value; } }
        static Vector3 Wrap(Vector3 e) { return new Vector3((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360); }
        /// <summary>
        /// the angles are added to the stored Euler values. Unity composes rotations as
        /// quaternions, so turns about more than one axis can give different angles.
        /// </summary>
        public void Rotate(float x, float y, float z) { localEulerField += new Vector3(x, y, z); }
        public bool IsChildOf(Transform p) { for (var t = this; !ReferenceEquals(t, null); t = t.parentField) if (ReferenceEquals(t, p)) return true; return false; }
    }

    /// <summary>Every GameObject's transform is a RectTransform here (so either lookup finds it).</summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 sizeDeltaField = new Vector2(100, 100);
        internal Vector2 pivotField = new Vector2(0.5f, 0.5f);
        internal Vector2 offsetMinField, offsetMaxField;

        public Vector2 anchoredPosition { get { return new Vector2(localPositionField.x, localPositionField.y); } set { localPositionField = new Vector3(value.x, value.y, localPositionField.z); } }
        public Vector3 anchoredPosition3D { get { return localPositionField; } set { localPositionField = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }
        public Vector2 pivot { get { return pivotField; } set { pivotField = value; } }
        public Vector2 offsetMin { get { return offsetMinField; } set { offsetMinField = value; } }
        public Vector2 offsetMax { get { return offsetMaxField; } set { offsetMaxField = value; } }
        /// <summary>
        /// the size is always sizeDelta because this stub has no anchors, and offsetMin and
        /// offsetMax never change it. In Unity, sizeDelta equals the size only when the anchors
        /// meet.
        /// </summary>
        public Rect rect { get { return new Rect(-pivotField.x * sizeDeltaField.x, -pivotField.y * sizeDeltaField.y, sizeDeltaField.x, sizeDeltaField.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// the camera is ignored and x, y are returned as they are. Unity projects the point
        /// through the camera and gives x, y directly only when the camera is null.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
    }

    public class UnityException : Exception { public UnityException(string m) : base(m) { } }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
