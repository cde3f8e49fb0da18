// The host: stand-in for the Unity player and for the game's server side. It loads the first scene,
// runs frames, and reads commands (one a line, '#' starts a comment) from standard input or from the
// file named as its argument. Scenes are not written: Scenes.cs lists their objects instead.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using KBEngine;
using LitJson;
using UnityEngine;

public static class Host
{
	public static void Main(string[] args)
	{
		Start();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
			Execute(line);
	}

	// A new game: the engine and the plug-in start over, the first scene loads and its first frame runs.
	public static void Start()
	{
		Engine.Reset();
		KBEngine.Event.clear();
		KBEngineApp.app = new KBEngineApp();
		Server.calls.Clear();
		Scenes.Define();
		UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.First);
		Engine.Frame();
	}

	public static void Execute(string line)
	{
		int hash = line.IndexOf('#');
		string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			if (!Run(w)) return;
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Trim().Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + at);
		}
		Engine.Frame();
	}

	static bool Run(string[] w)
	{
		string rest = w.Length > 2 ? w[2] : "";
		string cmd = w[0], at = null;
		if (cmd.Contains("@")) { at = cmd.Substring(cmd.IndexOf('@') + 1); cmd = cmd.Substring(0, cmd.IndexOf('@')); }
		switch (cmd)
		{
			case "login": KBEngineApp.app.createEntity("Avatar", int.Parse(w[1]), Json(rest), true); return true;
			case "enter": KBEngineApp.app.createEntity("Avatar", int.Parse(w[1]), Json(rest), false); return true;
			case "leave": KBEngineApp.app.destroyEntity(int.Parse(w[1])); return true;
			case "server": KBEngineApp.app.callMethod(Entity(at), w[1], Json(rest)); return true;
			case "set": KBEngineApp.app.setProperty(Entity(at), w[1], Json(rest)); return true;
			case "fire":
				JsonData a = Json(rest);
				KBEngine.Event.fireOut(w[1], Enumerable.Range(0, a.Count).Select(i => KBEngineApp.Convert(a[i], typeof(object))).ToArray());
				return true;
			// UnityEngine.Input has no public way to set a key's state from script, so
			// SetKeyForFrame is a member of this stub only, not of Unity's Input class.
			case "key": Input.SetKeyForFrame((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); return true;
			case "wait": Engine.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return false;
		}
		UnityEngine.GameObject go = Engine.Find(w[1]);
		if (go == null) { Console.WriteLine("no object " + w[1]); return false; }
		switch (cmd)
		{
			case "click": Engine.Click(go); break;
			case "down": Engine.PointerDown(go); break;
			case "up": Engine.PointerUp(go); break;
			case "drag":
				string[] d = rest.Split(' ');
				Engine.Drag(go, float.Parse(d[0]), float.Parse(d[1]), d.Length > 2 ? Engine.Find(d[2]) : null);
				break;
			case "type":
				UnityEngine.UI.InputField field = go.GetComponent<UnityEngine.UI.InputField>();
				field.text = rest;
				// In Unity, assigning InputField.text raises onValueChanged but never onEndEdit,
				// which normally fires only when the field loses focus; that is why the end of
				// editing is invoked here by hand.
				field.onEndEdit.Invoke(field.text);
				break;
			case "show": Console.Write(Engine.Show(go)); return false;
			case "call": Call(go, rest); break;
			default: Console.WriteLine("unknown command " + cmd); return false;
		}
		return true;
	}

	// call <path> <Script>.<method> <json array>: what a button's handler that the scene would bind calls.
	static void Call(UnityEngine.GameObject go, string rest)
	{
		string[] p = rest.Split(new[] { ' ' }, 2);
		string[] sm = p[0].Split('.');
		Component c = go.GetComponents<Component>().First(x => x.GetType().Name == sm[0]);
		JsonData args = Json(p.Length > 1 ? p[1] : "[]");
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == sm[1] && x.GetParameters().Length >= args.Count);
		ParameterInfo[] ps = m.GetParameters();
		object r = m.Invoke(c, ps.Select((q, i) => i < args.Count ? KBEngineApp.Convert(args[i], q.ParameterType) : q.DefaultValue).ToArray());
		if (r is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
	}

	static Entity Entity(string id)
	{
		return id == null ? KBEngineApp.app.player() : KBEngineApp.app.entities[int.Parse(id)];
	}

	static JsonData Json(string text)
	{
		return JsonMapper.ToObject("[" + (text.Length == 0 ? "{}" : text) + "]")[0];
	}
}
