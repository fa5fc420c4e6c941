// The stand-in's own driver (no Unity counterpart): frames, lifecycle, coroutines, cloning,
// destruction, scenes, prefabs and the Inspector wiring, plus the API that the player and tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Frame advances the clocks by this fixed step (Time.time scaled by timeScale), so
		/// unlike Unity, deltaTime and realtimeSinceStartup never follow the wall clock.
		/// </summary>
		public const float FrameTime = 1f / 28f;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<Action> later = new List<Action>();
		internal static int defer;
		internal static bool buildingAsset;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string, bool), Target> picks = new Dictionary<(Type, string, bool), Target>();
		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
		static readonly Assembly stubs = typeof(Engine).Assembly;
		static string pendingScene;
		static AsyncOperation pendingOp;
		static string resourcesRoot;

		public static bool QuitRequested { get; internal set; }

		public static string ResourcesRoot
		{
			get
			{
				if (resourcesRoot == null)
				{
					string here = Path.Combine(Path.GetDirectoryName(stubs.Location), "Resources");
					resourcesRoot = here;
					for (string d = Directory.GetCurrentDirectory(); !Directory.Exists(here) && d != null; d = Path.GetDirectoryName(d))
						if (Directory.Exists(Path.Combine(d, "src", "Resources")))
						{
							resourcesRoot = Path.Combine(d, "src", "Resources");
							break;
						}
				}
				return resourcesRoot;
			}
			set { resourcesRoot = value; }
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string resourcesPath, Action<GameObject> setup) { prefabs[resourcesPath] = setup; }
		internal static bool HasPrefab(string path) { return prefabs.ContainsKey(path); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.unscaledTime += FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			Action[] calls = later.ToArray();
			later.Clear();
			foreach (Action a in calls)
				Guard(a);
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
				if (mb.onEnabled && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Message(mb, "Start");
				}
			foreach (MonoBehaviour mb in list)
				if (mb.onEnabled && mb.started && !mb.destroyed)
					Message(mb, "Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in list)
				if (mb.onEnabled && mb.started && !mb.destroyed)
					Message(mb, "LateUpdate");
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingScene != null)
				LoadNow();
		}

		public static void Wait(float seconds)
		{
			for (float t = 0f; t < seconds; t += FrameTime)
				Frame();
		}

		public static void Touch(GameObject target) { Input.Queue(target, target); }
		public static void Touch(GameObject from, GameObject to) { Input.Queue(from, to); }

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null)
					DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			deferred.Clear();
			later.Clear();
			defer = 0;
			buildingAsset = false;
			scenes.Clear();
			prefabs.Clear();
			assets.Clear();
			pendingScene = null;
			pendingOp = null;
			QuitRequested = false;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.Unload();
		}

		internal static AsyncOperation LoadScene(string name)
		{
			pendingScene = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		static void LoadNow()
		{
			string name = pendingScene;
			AsyncOperation op = pendingOp;
			pendingScene = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep)
					DestroyNow(g);
			Application.loadedLevelName = name;
			Action build;
			// A name missing from the table still clears the old scene and leaves it empty, with
			// only a warning; Unity logs an error and keeps the current scene.
			if (scenes.TryGetValue(name, out build))
				Build(build);
			else
				Debug.LogWarning("Scene '" + name + "' is not in the scene table");
			// OnLevelWasLoaded always receives 0 here, not the loaded scene's index as in Unity.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.onEnabled)
					Send(mb, "OnLevelWasLoaded", 0, true);
			op.isDone = true;
		}

		internal static void Later(Action a) { later.Add(a); }

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void Build(Action build)
		{
			defer++;
			try
			{
				Guard(build);
			}
			finally
			{
				if (--defer == 0)
					Flush();
			}
		}

		static void Flush()
		{
			while (deferred.Count > 0)
			{
				MonoBehaviour[] l = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in l)
					mb.Activate();
			}
		}

		internal static GameObject Prefab(string path)
		{
			Object cached;
			if (assets.TryGetValue(path, out cached))
				return cached as GameObject;
			bool old = buildingAsset;
			buildingAsset = true;
			GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			g.placeholder = true;
			try
			{
				Action<GameObject> setup;
				if (prefabs.TryGetValue(path, out setup))
					Guard(() => setup(g));
			}
			finally
			{
				buildingAsset = old;
			}
			assets[path] = g;
			return g;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			bool wantGo = type == typeof(GameObject);
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				if (wantGo)
					yield return g;
				else
					foreach (Component c in g.comps.ToArray())
						if (type.IsInstanceOfType(c) && !c.destroyed)
							yield return c;
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] segs = name.Trim('/').Split('/');
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || g.name != segs[segs.Length - 1] || !g.activeInHierarchy)
					continue;
				Transform t = g.transform;
				int i = segs.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != segs[i])
						break;
				}
				if (i < 0 && (!rooted || t.parent == null))
					return g;
			}
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a))
					if (t.Name == name || t.FullName == name)
						return t;
			return null;
		}

		static Type[] SafeTypes(Assembly a)
		{
			try
			{
				return a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return Array.FindAll(e.Types, t => t != null);
			}
		}

		internal static void Refresh(GameObject g)
		{
			if (g == null || g.destroyed)
				return;
			bool now = !g.asset && g.activeInHierarchy;
			if (now != g.live)
			{
				g.live = now;
				foreach (Component c in g.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed)
						continue;
					if (now)
						mb.Activate();
					else
						mb.Deactivate(true);
				}
			}
			foreach (Transform t in g.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				Transform p = g.transform.parent;
				Kill(g);
				if (p != null)
					p.children.Remove(g.transform);
			}
			else if (c is Transform)
				Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			else if (c != null)
			{
				KillComponent(c);
				c.go.comps.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				KillComponent(c);
			foreach (Transform t in g.transform.children.ToArray())
				Kill(t.gameObject);
			g.destroyed = true;
			g.live = false;
			objects.Remove(g);
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.Deactivate(true);
				if (mb.awoken)
					Message(mb, "OnDestroy");
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component)
				src = ((Component)original).gameObject;
			if (src == null)
			{
				Object o = original.CloneAsset();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = null;
			defer++;
			try
			{
				root = CopyTree(src, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component)
						CopyFields(kv.Key, kv.Value, map, 0);
				if (parent != null)
					root.transform.SetParent(parent, false);
				if (pos.HasValue)
				{
					root.transform.position = pos.Value;
					root.transform.rotation = rot.Value;
				}
				Refresh(root);
			}
			finally
			{
				if (--defer == 0)
					Flush();
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, buildingAsset);
			g.live = false;
			g.selfActive = src.selfActive;
			g.tag = src.tag;
			g.layer = src.layer;
			g.placeholder = src.placeholder;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
				if (n is MonoBehaviour && !g.asset)
					behaviours.Add((MonoBehaviour)n);
			}
			foreach (Transform t in src.transform.children)
			{
				if (t.destroyed)
					continue;
				GameObject child = CopyTree(t.gameObject, map);
				child.transform.parentT = g.transform;
				g.transform.children.Add(child.transform);
			}
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerialFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == stubs))
				return v;
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
					n.Add(CopyValue(x, map, depth));
				return n;
			}
			if (depth >= 7)
				return null;
			object copy;
			try
			{
				copy = t.IsValueType ? FormatterServices.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			}
			catch (Exception)
			{
				copy = FormatterServices.GetUninitializedObject(t);
			}
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		internal static List<FieldInfo> SerialFields(Type type)
		{
			List<FieldInfo> list;
			if (fields.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						list.Add(f);
			fields[type] = list;
			return list;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static bool CanMakeUp(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && t.Assembly == stubs && !t.IsAbstract
				&& t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		/// <summary>
		/// Unlike Unity, where an unassigned reference field stays null, each empty GameObject,
		/// Transform or stub-component field gets a new placeholder child object named after the
		/// field, parented under the component's object.
		/// </summary>
		internal static void Wire(Component c)
		{
			if (c.GetType().Assembly == stubs)
				return;
			foreach (FieldInfo f in SerialFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.DeclaringType.Assembly == stubs || f.IsDefined(typeof(HideInInspector), false))
					continue;
				if (ft.IsArray && f.GetValue(c) == null)
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				if (ft != typeof(GameObject) && ft != typeof(Transform) && !CanMakeUp(ft))
					continue;
				if (f.GetValue(c) as Object)
					continue;
				GameObject g = new GameObject(f.Name, c.go.asset);
				g.placeholder = true;
				g.transform.SetParent(c.go.transform, false);
				f.SetValue(c, ft == typeof(GameObject) ? g : ft == typeof(Transform) ? g.transform : (object)g.AddComponent(ft));
			}
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
						list.Add(m);
			found = list.ToArray();
			methods[key] = found;
			return found;
		}

		// A method picked by name, with the type of its one parameter (null when it takes none).
		sealed class Target
		{
			public MethodInfo method;
			public Type arg;
		}

		static Target Pick(MonoBehaviour mb, string name, bool withArg)
		{
			(Type, string, bool) key = (mb.GetType(), name, withArg);
			Target found;
			if (picks.TryGetValue(key, out found))
				return found;
			MethodInfo best = null;
			foreach (MethodInfo m in Methods(key.Item1, name))
			{
				if ((m.GetParameters().Length == 1) == withArg)
				{
					best = m;
					break;
				}
				if (best == null)
					best = m;
			}
			if (best != null)
			{
				ParameterInfo[] ps = best.GetParameters();
				found = new Target { method = best, arg = ps.Length == 1 ? ps[0].ParameterType : null };
			}
			picks[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			Send(mb, name, null, false);
		}

		internal static bool Send(MonoBehaviour mb, string name, object value, bool withArg = true)
		{
			Target m = Pick(mb, name, withArg && value != null);
			if (m == null)
				return false;
			Call(mb, m, value);
			return true;
		}

		internal static object CallByName(MonoBehaviour mb, string name, object value, bool coroutine)
		{
			Target m = Pick(mb, name, value != null);
			if (m == null)
			{
				Debug.LogError((coroutine ? "Coroutine '" : "Method '") + name + "' couldn't be started!");
				return null;
			}
			return Invoke(mb, m, value);
		}

		static object Invoke(MonoBehaviour mb, Target m, object value)
		{
			object[] args = null;
			if (m.arg != null)
				args = new[] { value == null && m.arg.IsValueType ? Activator.CreateInstance(m.arg) : value };
			try
			{
				return m.method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		static void Call(MonoBehaviour mb, Target m, object value)
		{
			IEnumerator e = Invoke(mb, m, value) as IEnumerator;
			if (e != null && mb)
				StartCoroutine(mb, e, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string methodName)
		{
			if (e == null)
				return null;
			if (!mb || mb.go == null || !mb.go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb ? mb.name : "") + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, root = e, methodName = methodName };
			c.stack.Push(e);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == mb && which(c))
					c.done = true;
		}

		static void Advance(Coroutine c)
		{
			c.wait = null;
			while (!c.done)
			{
				if (!c.owner || c.stack.Count == 0)
				{
					c.done = true;
					break;
				}
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					c.done = true;
					break;
				}
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator)
				{
					c.stack.Push((IEnumerator)cur);
					continue;
				}
				c.wait = cur;
				c.frame = Time.frameCount;
				if (cur is WaitForSeconds)
					c.until = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.frame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= c.until;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is WWW)
				return ((WWW)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (!c.owner)
					c.done = true;
				else if (Ready(c, endOfFrame))
					Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.at)
					continue;
				invokes.Remove(inv);
				if (inv.owner)
					CallByName(inv.owner, inv.method, null, false);
			}
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.onEnabled)
					Send(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>
		/// Unlike a Unity player, the process keeps running; only QuitRequested is set for the
		/// caller to act on.
		/// </summary>
		internal static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed)
					Message(mb, "OnApplicationQuit");
			QuitRequested = true;
		}
	}
}
