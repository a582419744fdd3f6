// Stand-in for Unity: Time, Input, Random, Debug, Application, PlayerPrefs, SystemInfo, Profiler,
// WWW, Vector3, WaitForSeconds and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.frame_step; } }
	}

	public static class Input
	{
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.tap_now; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>The folder named by GAME_SAVE_DIR, else one under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon_cook");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>There is no browser: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
		/// <summary>Ends the game: OnApplicationQuit, then the host stops.</summary>
		public static void Quit() { Engine.quit(); }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static string loaded_from;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static Dictionary<string, string> prefs()
		{
			string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
			if (loaded_from != file)
			{
				loaded_from = file;
				values = File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]))
					: new Dictionary<string, string>();
			}
			return values;
		}
		public static void Save()
		{
			prefs();
			File.WriteAllLines(loaded_from, values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static void SetInt(string key, int value) { prefs()[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { prefs()[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return prefs().TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs().TryGetValue(key, out var v) ? v : defaultValue; }
		public static bool HasKey(string key) { return prefs().ContainsKey(key); }
		public static void DeleteAll() { prefs().Clear(); Save(); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576); } }
	}

	public static class Profiler
	{
		public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both bounds are discarded, whereas Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}
}
