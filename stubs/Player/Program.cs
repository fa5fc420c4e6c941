// Stands in for the Unity player: starts the game at its first scene, runs frames (28 a second of game time) and
// plays the user's part from commands, one a line, read from a file given as argument or from standard input:
//   tap <path> [method [argument]]   press <path> [seconds]   drag <path> <target path>   touch <path> [UI path under the finger]
// (drag: a finger from one object to the other: a UI object gets NGUI's press/drag/drop moving it onto the target,
// a 3D one only the screen touch; touch: a finger down and up on an object, over no UI unless it is one or one is named)
//   type <path> <text>   wait <seconds> [path: stop once it is there]   show [path]   quit
// A path is "/"-separated object names as GameObject.Find takes them ("name[2]" picks the third of same-named siblings);
// quote a path that holds spaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	static string scene = "";

	static int Main(string[] args)
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		TextReader input = new StreamReader(args.Length > 0 ? File.OpenRead(args[0]) : Console.OpenStandardInput(), Encoding.UTF8);
		bool echo = args.Length > 0 || Console.IsInputRedirected;
		Start();
		string line;
		while (!Engine.QuitRequested)
		{
			if (!echo)
				Console.Write("> ");
			if ((line = input.ReadLine()) == null)
				break;
			if (echo && Split(line).Count > 0 && !line.Trim().StartsWith("#"))
				Console.WriteLine("> " + line.Trim());
			if (!Command(line))
				break;
		}
		if (!Engine.QuitRequested)
			Application.Quit();
		Console.Out.Flush();
		Environment.Exit(0);
		return 0;
	}

	public static void Start()
	{
		scene = "";
		Scenes.Register();
		Application.LoadLevel("1Splash");
		Step();
	}

	public static bool Command(string line)
	{
		List<string> w = Split(line);
		if (w.Count == 0 || w[0].StartsWith("#"))
			return true;
		try
		{
			return Run(w);
		}
		catch (Exception e)
		{
			Console.WriteLine("!! " + e.Message);
			return true;
		}
	}

	static bool Run(List<string> w)
	{
		string cmd = w[0], a1 = w.Count > 1 ? w[1] : null, a2 = w.Count > 2 ? w[2] : null;
		if (Array.IndexOf(new[] { "tap", "press", "drag", "touch", "type", "wait", "show", "quit" }, cmd) < 0)
			throw new ArgumentException("unknown command " + cmd);
		GameObject go = cmd == "wait" || cmd == "quit" || cmd == "show" && a1 == null ? null : Need(a1);
		switch (cmd)
		{
		case "tap":
			Collider[] colliders = go.GetComponents<Collider>();
			if (colliders.Length > 0 && !colliders[0].enabled || Covered(go))
				break;
			Touching(go);
			if (a2 != null)
				go.SendMessage(a2, Arg(go, a2, w.Count > 3 ? string.Join(" ", w.Skip(3)) : null));
			else
			{
				UICamera.Notify(go, "OnPress", true);
				Step();
				UICamera.Notify(go, "OnPress", false);
				UICamera.Notify(go, "OnClick", null);
			}
			Step();
			break;
		case "press":
			Touching(go);
			UICamera.Notify(go, "OnPress", true);
			Wait(a2 == null ? 0f : Number(a2));
			UICamera.Notify(go, "OnPress", false);
			Step();
			break;
		case "drag":
			GameObject target = Need(a2);
			UIRoot ui = NGUITools.FindInParents<UIRoot>(go);
			Touching(ui != null ? go : null);
			Engine.Touch(go, target);
			Step();
			if (ui == null)
			{
				Wait(0.2f);
				break;
			}
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnDragStart", null);
			Vector3 way = go.transform.parent.InverseTransformPoint(target.transform.position) - go.transform.localPosition;
			for (int i = 0; i < 3; i++)
			{
				Step();
				UICamera.hoveredObject = UICamera.currentTouch.current = target;
				UICamera.Notify(go, "OnDrag", (Vector2)(way / 3f / ui.pixelSizeAdjustment));
			}
			Step();
			UICamera.Notify(target, "OnDrop", go);
			UICamera.Notify(go, "OnDragEnd", null);
			UICamera.Notify(go, "OnPress", false);
			Step();
			break;
		case "touch":
			Touching(a2 != null ? Need(a2) : NGUITools.FindInParents<UIRoot>(go) != null ? go : null);
			Engine.Touch(go);
			Step();
			Step();
			break;
		case "type":
			UIInput field = go.GetComponent<UIInput>();
			if (field == null)
				throw new ArgumentException(a1 + " is no text field");
			field.value = string.Join(" ", w.Skip(2));
			Step();
			break;
		case "wait":
			Wait(Number(a1), a2);
			break;
		case "show":
			if (go != null)
				Show(go, 0, go.name);
			else
				foreach (GameObject root in Roots())
					Show(root, 0, root.name);
			break;
		case "quit":
			return false;
		}
		return true;
	}

	static void Step()
	{
		Engine.Frame();
		Thread.Sleep(2);
		if (Application.loadedLevelName != scene)
		{
			scene = Application.loadedLevelName;
			Console.WriteLine("== scene " + scene);
		}
	}

	static void Wait(float seconds, string until = null)
	{
		float end = Time.unscaledTime + seconds;
		do
			Step();
		while (Time.unscaledTime < end && !Engine.QuitRequested && (until == null || !Found(until)));
	}

	static bool Found(string path)
	{
		try { return Need(path) != null; }
		catch (ArgumentException) { return false; }
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// NGUI hands a touch to the topmost collider: an open pack popup's full-screen colliders (its own or its block
	// modal's) take the touches meant for what lies beside it under the same parent.
	static bool Covered(GameObject go)
	{
		foreach (Control_Popup_BoosterPackEffect p in UnityEngine.Object.FindObjectsOfType<Control_Popup_BoosterPackEffect>())
			if (Within(go.transform, p.transform.parent) && !Within(go.transform, p.transform))
				return true;
		return false;
	}

	static bool Within(Transform t, Transform root)
	{
		for (; t != null; t = t.parent)
			if (t == root)
				return true;
		return false;
	}

	static void Touching(GameObject go)
	{
		UICamera.hoveredObject = go;
		UICamera.currentTouch = new UICamera.MouseOrTouch { current = go, pressed = go };
	}

	static object Arg(GameObject go, string method, string arg)
	{
		if (arg == null)
			return null;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == method && m.GetParameters().Length == 1)
				{
					Type t = m.GetParameters()[0].ParameterType;
					return t.IsEnum ? Enum.Parse(t, arg, true) : t.IsAssignableFrom(typeof(string)) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
				}
		return arg;
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line)
		{
			if (c == '"')
				quoted = !quoted;
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (any)
					words.Add(sb.ToString());
				sb.Length = 0;
				any = false;
				continue;
			}
			else
				sb.Append(c);
			any = true;
		}
		if (any)
			words.Add(sb.ToString());
		return words;
	}

	static IEnumerable<GameObject> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null);
	}

	static IEnumerable<GameObject> Children(GameObject g)
	{
		for (int i = 0; i < g.transform.childCount; i++)
			if (g.transform.GetChild(i).gameObject.activeSelf)
				yield return g.transform.GetChild(i).gameObject;
	}

	static GameObject Need(string path)
	{
		if (path == null)
			throw new ArgumentException("a path is missing");
		string[] segs = path.Trim('/').Split('/');
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			GameObject hit = Descend(g, segs, 0);
			if (hit != null)
				return hit;
		}
		throw new ArgumentException("no active object " + path);
	}

	static GameObject Descend(GameObject g, string[] segs, int i)
	{
		if (!segs[i].StartsWith(g.name) || Label(g) != segs[i])
			return null;
		if (i == segs.Length - 1)
			return g;
		foreach (GameObject c in Children(g))
		{
			GameObject hit = Descend(c, segs, i + 1);
			if (hit != null)
				return hit;
		}
		return null;
	}

	static int Index(GameObject g)
	{
		IEnumerable<GameObject> siblings = g.transform.parent == null ? Roots() : Children(g.transform.parent.gameObject);
		return siblings.TakeWhile(s => s != g).Count(s => s.name == g.name);
	}

	static string Label(GameObject g)
	{
		int i = Index(g);
		return i == 0 ? g.name : g.name + "[" + i + "]";
	}

	static void Show(GameObject g, int depth, string label)
	{
		if (!g.GetComponentsInChildren<Component>().Any(c => c is UIWidget || c is UIButton || c is UIInput))
			return;
		StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(label);
		foreach (Component c in g.GetComponents<Component>())
			if (c is UILabel)
				sb.Append(" \"").Append(((UILabel)c).text.Replace("\n", "\\n")).Append('"');
			else if (c is UISprite && !string.IsNullOrEmpty(((UISprite)c).spriteName))
				sb.Append(" <").Append(((UISprite)c).spriteName).Append('>');
			else if (c is UIButton || c is UIInput)
				sb.Append(c is UIButton ? " [button]" : " [input]");
		Console.WriteLine(sb);
		foreach (GameObject c in Children(g))
			Show(c, depth + 1, Label(c));
	}
}
