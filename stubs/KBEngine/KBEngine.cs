// Stand-in for the KBEngine client plug-in and, through Server, for the game's server.
// The plug-in part keeps the entities, their properties and the event lists; the server part
// only prints and keeps each call the game sends, and hands on what the host says the server does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;

namespace KBEngine
{
	public class Entity
	{
		public int id;
		public bool inWorld;
		public object renderObj;
		internal bool player;
		internal Dictionary<string, object> properties = new Dictionary<string, object>();

		public virtual void __init__() { }
		public virtual void onDestroy() { }
		public virtual void onEnterWorld() { inWorld = true; }
		public virtual void onLeaveWorld() { inWorld = false; }
		public bool isPlayer() { return player; }

		public object getDefinedProperty(string name)
		{
			object value;
			return properties.TryGetValue(name, out value) ? value : null;
		}

		public void baseCall(string name, params object[] args) { Server.Receive("base", name, args); }
		public void cellCall(string name, params object[] args) { Server.Receive("cell", name, args); }
	}

	// The events the plug-in fires to the game (Out). The game registers for none of the In events
	// it fires to the plug-in, so deregistering from them does nothing.
	public static class Event
	{
		class Pair { public object obj; public string method; }
		static Dictionary<string, List<Pair>> outs = new Dictionary<string, List<Pair>>();

		public static void registerOut(string evt, object obj, string method)
		{
			if (!outs.ContainsKey(evt)) outs[evt] = new List<Pair>();
			outs[evt].Add(new Pair { obj = obj, method = method });
		}
		public static void deregisterOut(object obj)
		{
			foreach (List<Pair> pairs in outs.Values) pairs.RemoveAll(p => p.obj == obj);
		}
		public static void deregisterIn(object obj) { }
		public static void clear() { outs.Clear(); }

		public static void fireOut(string evt, params object[] args)
		{
			List<Pair> pairs;
			if (!outs.TryGetValue(evt, out pairs)) return;
			foreach (Pair p in pairs.ToArray())
				p.obj.GetType().GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(p.obj, args);
		}
	}

	public class KBEngineApp
	{
		public static KBEngineApp app = new KBEngineApp();
		public UInt64 entity_uuid = 1;
		public Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
		public int entity_id;

		public Entity player()
		{
			Entity e;
			return entities.TryGetValue(entity_id, out e) ? e : null;
		}

		// The types of the Avatar's properties, as the entity definitions give them; the others are int or string.
		static readonly Dictionary<string, Type> propertyTypes = new Dictionary<string, Type> {
			{ "UID", typeof(UInt64) }, { "inBattle", typeof(Byte) }, { "isRobot", typeof(Byte) },
			{ "lastWatchAddTimestamp", typeof(uint) }, { "lastTakeResetTimestamp", typeof(uint) },
		};

		// The server creates an entity: its properties are set, __init__ runs, and it enters the world.
		public Entity createEntity(string className, int eid, JsonData props, bool isPlayer)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("KBEngine." + className)).First(t => t != null);
			Entity e = (Entity)Activator.CreateInstance(type);
			e.id = eid;
			e.player = isPlayer;
			if (isPlayer) entity_id = eid;
			foreach (string key in props.Keys) e.properties[key] = PropertyValue(key, props[key]);
			entities[eid] = e;
			e.__init__();
			// As the plug-in does once an entity is made: each property's set_<name> runs, its old value the type's default.
			foreach (string key in props.Keys)
			{
				MethodInfo m = type.GetMethod("set_" + key, new Type[] { typeof(object) });
				object value = e.properties[key];
				if (m != null) m.Invoke(e, new object[] { value is string ? null : Activator.CreateInstance(value.GetType()) });
			}
			e.onEnterWorld();
			Event.fireOut("onEnterWorld", e);
			return e;
		}

		public void destroyEntity(int eid)
		{
			Entity e;
			if (!entities.TryGetValue(eid, out e)) return;
			e.onLeaveWorld();
			Event.fireOut("onLeaveWorld", e);
			e.onDestroy();
			entities.Remove(eid);
		}

		// A property changes: it is set, then the entity's set_<name>(old) is called.
		public void setProperty(Entity e, string name, JsonData value)
		{
			object old = e.getDefinedProperty(name);
			e.properties[name] = PropertyValue(name, value);
			MethodInfo m = e.GetType().GetMethod("set_" + name, new Type[] { typeof(object) });
			if (m != null) m.Invoke(e, new object[] { old });
		}

		// The server calls a method of the entity: the JSON arguments become the parameters' types.
		public void callMethod(Entity e, string name, JsonData args)
		{
			MethodInfo m = e.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new MissingMethodException(e.GetType().Name, name);
			ParameterInfo[] ps = m.GetParameters();
			object[] values = new object[ps.Length];
			bool ids64 = uint64Ids.Contains(name);
			for (int i = 0; i < ps.Length; i++)
				values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType, ids64) : ps[i].DefaultValue;
			m.Invoke(e, values);
		}

		object PropertyValue(string name, JsonData value)
		{
			Type t;
			if (propertyTypes.TryGetValue(name, out t)) return Convert(value, t);
			return value.IsString ? (object)(string)value : Convert(value, typeof(int));
		}

		// The methods whose "id" fields (and bare id lists) the entity definitions declare as UINT64.
		static readonly HashSet<string> uint64Ids = new HashSet<string> { "onSendFriendsList", "onReqAddFriend", "respLadderFriendRankList", "onReciveNewChat", "respPlayerDetailsInfo" };
		// Fields of FIXED_DICT arguments whose definitions are not INT32.
		static readonly Dictionary<string, Type> fieldTypes = new Dictionary<string, Type> {
			{ "canUse", typeof(byte) }, { "dbid", typeof(ulong) }, { "senderID", typeof(ulong) }, { "reciverID", typeof(ulong) },
		};

		public static object Convert(JsonData v, Type t, bool ids64 = false)
		{
			if (t == typeof(string)) return v.IsString ? (string)v : v.ToJson();
			if (t == typeof(UnityEngine.Vector2)) return new UnityEngine.Vector2((float)(double)Convert(v[0], typeof(double)), (float)(double)Convert(v[1], typeof(double)));
			if (t == typeof(Dictionary<string, object>) || t == typeof(List<object>) || t == typeof(object)) return Plain(v, null, ids64);
			if (v.IsBoolean) return System.Convert.ChangeType((bool)v ? 1 : 0, t);
			if (v.IsString) return System.Convert.ChangeType((string)v, t, System.Globalization.CultureInfo.InvariantCulture);
			return System.Convert.ChangeType(Plain(v), t);
		}

		// JSON as the plug-in hands it on: objects as Dictionary<string,object>, arrays as List<object>,
		// whole numbers as int (ulong when too large), others as float.
		static object Plain(JsonData v, string key = null, bool ids64 = false)
		{
			if (v == null) return null;
			if (v.IsObject) return v.Keys.ToDictionary(k => k, k => Plain(v[k], k, ids64));
			if (v.IsArray) { List<object> l = new List<object>(); for (int i = 0; i < v.Count; i++) l.Add(Plain(v[i], ids64 && key == null ? "id" : null, ids64)); return l; }
			Type t;
			if (key != null && (fieldTypes.TryGetValue(key, out t) || (ids64 && key == "id" && (t = typeof(ulong)) != null)))
				return System.Convert.ChangeType(Plain(v), t);
			if (v.IsString) return (string)v;
			if (v.IsBoolean) return (bool)v;
			if (v.IsInt) return (int)v;
			if (v.IsLong) { long n = (long)v; return n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : (ulong)n; }
			return (float)(double)v;
		}
	}

	// The game's server: not rebuilt. It prints each call the game sends and keeps it for tests.
	public static class Server
	{
		public static List<string> calls = new List<string>();

		public static void Receive(string part, string name, object[] args)
		{
			if (args.Length == 1 && args[0] is object[]) args = (object[])args[0];
			string line = "-> " + part + " " + name + " " + JsonMapper.ToJson(args.Select(Jsonable).ToArray());
			calls.Add(line);
			Console.WriteLine(line);
		}

		static object Jsonable(object a)
		{
			if (a is UnityEngine.Vector2) { UnityEngine.Vector2 v = (UnityEngine.Vector2)a; return new double[] { v.x, v.y }; }
			if (a is ulong || a is uint || a is byte) return System.Convert.ToInt64(a);
			if (a is float) return (double)(float)a;
			return a;
		}
	}
}
