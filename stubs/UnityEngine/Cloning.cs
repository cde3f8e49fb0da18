// Stand-in for the Unity engine: Instantiate (copying an object tree as Unity's serialiser does)
// and the filling of a loaded scene's serialised fields (what the editor's links would hold).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObjectField;
            if (ReferenceEquals(srcGo, null))
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var dstGo = CloneTree(srcGo, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, true);
            dstGo.name = srcGo.name + "(Clone)";
            if (!ReferenceEquals(parent, null))
            {
                dstGo.transform.parentField = parent;
                parent.childList.Add(dstGo.transform);
            }
            else AddRoot(dstGo, null);
            Refresh(dstGo);
            return ReferenceEquals(original, srcGo) ? dstGo : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, false);
            dst.wasActiveInHierarchy = false;
            dst.activeSelfField = src.activeSelfField;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectField = dst;
                dst.comps.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var ch in src.transform.childList)
            {
                if (ch.destroyed) continue;
                var cg = CloneTree(ch.gameObjectField, map, pairs);
                cg.transform.parentField = dst.transform;
                dst.transform.childList.Add(cg.transform);
            }
            return dst;
        }

        /// <summary>
        /// Copies what Unity serialises: for the engine's own types every field not marked [NonSerialized];
        /// for project types the public or [SerializeField] fields of a serialisable type (the others keep
        /// what the constructor gave them). References into the copied tree are remapped.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool top, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == stubAssembly;
                foreach (var f in t.GetFields(InstanceFields))
                {
                    if (NotSerialized(f) || f.IsLiteral) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    if (f.IsInitOnly && !engineType) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engineType, depth));
                }
            }
        }
        static bool NotSerialized(FieldInfo f) { return f.IsDefined(typeof(NonSerializedAttribute), false); }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || NotSerialized(f)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }
        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.GetGenericArguments()[0];
                return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);
            }
            if (t.Assembly == stubAssembly) return true;
            if (t.IsGenericType || t.IsAbstract) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, bool engineType, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object u: return map.TryGetValue(u, out var m) ? m : u;
                case string _: return v;
                // Unlike Unity, the copy gets a fresh empty event rather than the original's
                // listeners, so listeners set in the inspector are not carried over to the clone.
                case UnityEventBase _: return Activator.CreateInstance(v.GetType(), true);
                case Array a:
                    {
                        var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, engineType, depth + 1), i);
                        return r;
                    }
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in src) r.Add(CopyValue(e, map, engineType, depth + 1));
                return r;
            }
            if (t.IsValueType && (t.Assembly == stubAssembly || t.Namespace?.StartsWith("System") == true)) return v;
            if (depth > 10) return null;
            if (t.Assembly == stubAssembly || (IsSerializableType(t) && !t.IsPrimitive))
            {
                object copy;
                try { copy = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
                catch { return v; }
                if (t.IsValueType) { copy = v; return copy; }
                CopyAll(v, copy, map, depth + 1);
                return copy;
            }
            return engineType ? v : null;
        }
        static void CopyAll(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == stubAssembly;
                foreach (var f in t.GetFields(InstanceFields))
                {
                    if (f.IsLiteral) continue;
                    if (!engineType && !IsSerialized(f)) { if (!NotSerialized(f)) f.SetValue(dst, f.GetValue(src)); continue; }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engineType, depth));
                }
            }
        }

        // ---------------- scene field filling ----------------
        /// <summary>
        /// Fills the null serialised fields of a project script as a scene's links would: a project script
        /// type links to a loaded object carrying it (the one named like the field first, then its own
        /// object, then the first found; null if none); any other Unity object type gets a blank
        /// placeholder (the child named after the field, made if missing, with that component; or a blank
        /// asset named after the field). Arrays/lists of those get SceneRegistry.ArraySizes["Class.field"]
        /// elements (else their null elements are filled); null strings become "", null arrays/lists
        /// empty, as Unity's serialiser does. A scene object's At(path) puts the named objects of its fields under the object at path, as
        /// the editor's links to other parts of the scene would. [HideInInspector] fields cannot be linked in the editor:
        /// their Unity object references stay null (arrays/lists become empty).
        /// </summary>
        internal static void FillFields(Component c, IList<GameObject> loading)
        {
            for (var t = c.GetType(); t != null && t.Assembly != stubAssembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(InstanceFields))
                {
                    if (!IsSerialized(f)) continue;
                    var ft = f.FieldType;
                    object v = f.GetValue(c);
                    bool hidden = f.GetCustomAttribute<HideInInspector>() != null;
                    try
                    {
                        if (typeof(Object).IsAssignableFrom(ft))
                        {
                            if (!hidden && (v == null || (v is Object uo && uo.destroyed)))
                                f.SetValue(c, Placeholder(c, ft, f.Name, loading));
                        }
                        else if (ft.IsArray)
                        {
                            var et = ft.GetElementType();
                            var a = v as Array;
                            int? size = ArraySize(c.GetType(), t, f.Name);
                            if (size.HasValue && (a == null || a.Length != size.Value))
                            {
                                var na = Array.CreateInstance(et, size.Value);
                                if (a != null) Array.Copy(a, na, Math.Min(a.Length, size.Value));
                                a = na;
                            }
                            if (a == null) a = Array.CreateInstance(et, 0);
                            if (typeof(Object).IsAssignableFrom(et) && !IsProjectScript(et) && !hidden)
                                for (int i = 0; i < a.Length; i++)
                                    if (a.GetValue(i) == null) a.SetValue(Placeholder(c, et, f.Name + i, loading), i);
                            f.SetValue(c, a);
                        }
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        {
                            var et = ft.GetGenericArguments()[0];
                            var l = v as IList ?? (IList)Activator.CreateInstance(ft);
                            int? size = ArraySize(c.GetType(), t, f.Name);
                            if (size.HasValue) { while (l.Count > size.Value) l.RemoveAt(l.Count - 1); while (l.Count < size.Value) l.Add(null); }
                            if (typeof(Object).IsAssignableFrom(et) && !IsProjectScript(et) && !hidden)
                                for (int i = 0; i < l.Count; i++)
                                    if (l[i] == null) l[i] = Placeholder(c, et, f.Name + i, loading);
                            f.SetValue(c, l);
                        }
                        else if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                        else if (v == null && ft.IsClass && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                            f.SetValue(c, Activator.CreateInstance(ft));
                    }
                    catch (Exception e) { Report(e); }
                }
            }
        }
        static int? ArraySize(Type runtime, Type declaring, string field)
        {
            if (SceneRegistry.ArraySizes.TryGetValue(runtime.Name + "." + field, out int n)) return n;
            if (SceneRegistry.ArraySizes.TryGetValue(declaring.Name + "." + field, out n)) return n;
            return null;
        }
        static object Placeholder(Component owner, Type ft, string name, IList<GameObject> loading)
        {
            var def = owner.gameObjectField.sceneDef;
            var holder = def?.FieldsAt != null ? Find(def.FieldsAt) : null;
            if (IsProjectScript(ft))
            {
                IEnumerable<GameObject> where = loading != null ? loading.SelectMany(r => Subtree(r, true)) : Enumerable.Empty<GameObject>();
                if (holder != null) where = Subtree(holder, true).Concat(where);
                var all = where.Concat(AllSceneObjects()).ToList();
                foreach (var go in all)
                    if (go.name == name && go.FindComponent(ft) is Component named) return named;
                var own = owner.gameObjectField.FindComponent(ft);
                if (own != null) return own;
                foreach (var go in all)
                    if (go.FindComponent(ft) is Component c) return c;
                return null;
            }
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && !CanAdd(ft)) return null;
                var tr = holder != null ? holder.transform : owner.transform;
                var child = tr.childList.FirstOrDefault(ch => !ch.destroyed && ch.gameObjectField.name == name)?.gameObjectField
                            ?? Subtree(owner.gameObjectField, true).Skip(1).FirstOrDefault(g => g.name == name) ?? MakeChild(tr, name);
                if (ft == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(ft)) return child.transform;
                return child.FindComponent(ft) ?? AddComponent(child, ft, true);
            }
            if (ft.IsAbstract || ft == typeof(Object)) return null;
            var asset = (Object)Activator.CreateInstance(ft, true);
            asset.name = name;
            return asset;
        }
    }

    public partial class Object
    {
        /// <summary>
        /// This is a shallow copy: arrays, lists and nested objects held in the fields stay shared
        /// with the original, whereas Unity's Instantiate of an asset copies its serialised data.
        /// </summary>
        internal virtual Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.instanceId = nextId++;
            return o;
        }
    }
}
