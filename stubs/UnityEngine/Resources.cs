// Stands in for UnityEngine.Resources and TextAsset: text under Engine.ResourcesRoot, otherwise blank placeholders
// (an untyped Load guesses the kind from the folder: shader, sound, a top-level image, else a prefab GameObject).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField] internal byte[] data = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] textExts = { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt" };

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Object o;
			string key = path + "|" + (type == null ? "" : type.FullName);
			if (Engine.assets.TryGetValue(key, out o))
				return o;
			string file = TextFile(path);
			if (type == null && file == null && !Engine.HasPrefab(path))
				type = Guess(path);
			if (file != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
				o = new TextAsset { data = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };
			else if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = Engine.Prefab(path);
				o = type == null || type == typeof(Object) || type == typeof(GameObject) ? (Object)g : g.GetComponent(type);
			}
			else if (type.IsAbstract || type == typeof(TextAsset))
				return null;
			else
			{
				// Unity returns null when no asset exists at the path; this stub instead makes a
				// blank instance of any concrete type asked for, names it after the path's last
				// segment and caches it.
				o = (Object)Activator.CreateInstance(type, true);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			if (o != null)
				Engine.assets[key] = o;
			return o;
		}

		static Type Guess(string path)
		{
			string top = path.Contains("/") ? path.Substring(0, path.IndexOf('/')).ToLowerInvariant() : null;
			if (top == null)
				return typeof(Texture2D);
			if (top == "shader" || top == "shaders")
				return typeof(Shader);
			if (top == "sound" || top == "sounds" || top == "audio")
				return typeof(AudioClip);
			return null;
		}

		static string TextFile(string path)
		{
			string root = Engine.ResourcesRoot;
			foreach (string ext in textExts)
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f))
					return f;
			}
			return null;
		}
	}
}
