// Stand-in for Unity: Resources, TextAsset, Sprite and AudioClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Art is not shipped: a blank placeholder named by its path.</summary>
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The host registers the prefab for a path, or for a whole folder.</summary>
		public static void register(string path, GameObject prefab) { prefabs[path] = prefab; }
		internal static void clear() { prefabs.Clear(); }

		static string table_file(string path)
		{
			foreach (string ext in new[] { ".csv", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		public static Object Load(string path)
		{
			string file = table_file(path);
			if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
			if (prefabs.TryGetValue(path, out var prefab)) return prefab;
			int slash = path.LastIndexOf('/');
			if (slash > 0 && prefabs.TryGetValue(path.Substring(0, slash), out prefab)) return prefab;
			// A path with no table and no registered prefab gives a new blank prefab in this stub,
			// unlike Unity, which returns null for a missing asset.
			prefab = Engine.prefab(path.Substring(slash + 1));
			prefabs[path] = prefab;
			return prefab;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
			if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = path };
			return Load(path) as T;
		}

		public static void UnloadUnusedAssets() { }
	}
}
