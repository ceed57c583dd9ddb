// Stand-in for UnityEngine (Unity 4 engine): Resources. Text assets are read from StandIn.ResourcesPath; other assets are blank
// placeholders; prefabs are blank GameObjects carrying the requested (or same-named) component, wired like an authored prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static void Clear()
		{
			foreach (Object o in assets.Values) if (o is GameObject go) go.destroyed = true;
			assets.Clear();
		}

		static string LastSegment(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

		static TextAsset ReadText(string file)
		{
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), data = File.ReadAllBytes(file) };
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string file = Path.Combine(StandIn.ResourcesPath, path + ".txt");
			if (type == typeof(TextAsset) || (type == typeof(Object) && File.Exists(file))) return path.Contains("//") ? null : ReadText(file);	// a path names an asset exactly: an empty segment names none
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)) return Prefab(path, type);
			string key = type.Name + ":" + path;
			if (!assets.TryGetValue(key, out Object asset))
			{
				if (type == typeof(Texture)) type = typeof(Texture2D);
				// Unity's Load gives null when no asset exists at the path; this stub makes,
				// caches and returns a blank asset of the requested type for any path, with a
				// Texture request giving a Texture2D.
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = LastSegment(path);
				assets[key] = asset;
			}
			return asset;
		}

		static Object Prefab(string path, Type type)
		{
			string key = "prefab:" + path;
			GameObject go;
			if (assets.TryGetValue(key, out Object cached) && cached != null) go = (GameObject)cached;
			else
			{
				go = new GameObject(LastSegment(path));
				go.isPrefab = true;
				assets[key] = go;
				Type named = Wiring.FindComponentType(go.name);
				if (named != null && !named.IsAbstract && (!typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(named)))
					Engine.AddComponent(go, named, true);
			}
			if (!typeof(Component).IsAssignableFrom(type)) return go;
			Component c = go.GetComponent(type);
			if (c == null && !type.IsAbstract) c = Engine.AddComponent(go, type, true);
			return c;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(StandIn.ResourcesPath, path);
			if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(folder)) return new Object[0];
			return Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)ReadText(f)).ToArray();
		}

		/// <summary>
		/// Empty body: unlike Unity, which unloads assets that nothing references any more, this
		/// stub frees nothing.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
