// Stand-in for Unity 4's engine (UnityEngine): Resources.Load and TextAsset. Under Engine.ResourcesRoot: a TextAsset
// from <path>.txt (.bytes, .xml, .json, .csv), a prefab (GameObject, or one of its components) from
// <path>.prefab.json; any other asset type (AudioClip, AnimationClip, Texture, Material, ...) is a blank placeholder
// named after the path's last part (missing art). Missing text or prefab: null. Assets are cached per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv" };

		internal static void ClearCache() { lock (s_cache) s_cache.Clear(); Prefabs.ClearCache(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			lock (s_cache)
			{
				if (s_cache.TryGetValue((path, type), out Object cached) && cached != null) return cached;
			}
			Object asset = LoadUncached(path, type);
			if (asset != null) lock (s_cache) s_cache[(path, type)] = asset;
			return asset;
		}

		static Object LoadUncached(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesRoot, path);
			bool prefabWanted = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (prefabWanted && File.Exists(file + ".prefab.json"))
			{
				GameObject prefab = Prefabs.LoadAsset(path);
				if (prefab == null || type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in s_textExtensions)
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllBytes(file + ext)) { name = LastPart(path) };
				return null;
			}
			// Unlike Unity, which returns null when no asset exists at the path, any other
			// concrete asset type gets a blank placeholder below.
			if (prefabWanted || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			// Placeholder art: a blank asset of the requested type.
			Object placeholder = Blank(type);
			placeholder.name = LastPart(path);
			return placeholder;
		}

		// An asset made by its parameterless constructor, else by its shortest one with default arguments.
		internal static Object Blank(Type type)
		{
			System.Reflection.ConstructorInfo best = null;
			foreach (System.Reflection.ConstructorInfo c in type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
			if (best == null) return (Object)Activator.CreateInstance(type);
			return (Object)best.Invoke(Array.ConvertAll(best.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null));
		}

		internal static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() { m_bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}
}
