// Stands in for UnityEngine.GameObject: components, activity, tags, lookup by name and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, live, keep, placeholder, asset;
		string tagName = "Untagged";
		Transform trans;

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.buildingAsset) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			trans = new Transform();
			trans.go = this;
			comps.Add(trans);
			if (!asset)
				Engine.objects.Add(this);
			live = !asset;
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag is
		/// set that is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get { return selfActive && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string t) { return tagName == t; }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			selfActive = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Wire(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !asset)
			{
				Engine.behaviours.Add(mb);
				if (live)
					mb.Activate();
			}
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			// Unlike Unity, where GetComponent only looks up and never adds, a placeholder object
			// here creates the missing component when Engine.CanMakeUp allows that type, so the
			// lookup can return a brand-new component.
			if (c == null && placeholder && Engine.CanMakeUp(type))
				c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }
		public Component GetComponentInChildren(Type type) { List<Component> l = Collect(type, true, false); return l.Count > 0 ? l[0] : null; }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, true, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }

		static T[] Cast<T>(List<Component> list)
		{
			T[] a = new T[list.Count];
			for (int i = 0; i < a.Length; i++)
				a[i] = (T)(object)list[i];
			return a;
		}

		List<Component> Collect(Type type, bool children, bool includeInactive, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if (children && !includeInactive && !activeInHierarchy)
				return into;
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					into.Add(c);
			if (children)
				foreach (Transform t in trans)
					t.gameObject.Collect(type, true, includeInactive, into);
			return into;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (Component c in Collect(typeof(MonoBehaviour), true, false))
				any |= Engine.Send((MonoBehaviour)c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Deliver(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					any |= Engine.Send((MonoBehaviour)c, methodName, value);
			return any;
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws for an undefined tag.
			return Engine.objects.FindAll(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();
		}
	}
}
