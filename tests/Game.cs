// Test helper: starts a new game in a fresh save folder and plays commands through the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static readonly FieldInfo[] statics = typeof(game_manager).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral).ToArray();
	/// <summary>A new game's statics, as game_manager starts them.</summary>
	static readonly Dictionary<string, object> new_game = statics.ToDictionary(f => f.Name, f => copy(f.GetValue(null)));

	static object copy(object value)
	{
		if (value is Array a)
		{
			var c = (Array)a.Clone();
			for (int i = 0; i < c.Length; i++) c.SetValue(copy(c.GetValue(i)), i);
			return c;
		}
		if (value is IList list && value.GetType().IsGenericType)
		{
			var c = (IList)Activator.CreateInstance(value.GetType());
			foreach (var item in list) c.Add(copy(item));
			return c;
		}
		return value;
	}

	static readonly string table_dir = Path.Combine(AppContext.BaseDirectory, "Resources");
	/// <summary>The tables of src/Resources, by name, from the copy that tests.csproj keeps apart.</summary>
	static readonly Dictionary<string, string> given_tables = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "given_tables"), "*.csv").ToDictionary(Path.GetFileNameWithoutExtension, File.ReadAllText);
	/// <summary>True at first too, as an earlier run may have left them changed.</summary>
	static bool tables_changed = true;

	/// <summary>Until the next fresh(), Resources.Load reads each table as change makes it from its name and text.</summary>
	public static void change_tables(Func<string, string, string> change)
	{
		foreach (var t in given_tables) File.WriteAllText(Path.Combine(table_dir, t.Key + ".csv"), change(t.Key, t.Value));
		tables_changed = true;
	}

	/// <summary>A table's text with its lines ended as Windows ends them.</summary>
	public static string windows_lines(string name, string text) { return text.Replace("\r\n", "\n").Replace("\n", "\r\n"); }

	/// <summary>A new game: no objects, a new game's statics, an empty save folder, the tables as given.</summary>
	public static void fresh()
	{
		Engine.reset();
		if (tables_changed) change_tables((name, text) => text);
		tables_changed = false;
		foreach (var f in statics) f.SetValue(null, copy(new_game[f.Name]));
		game_manager.buddys = new[] { game_manager.buddy0, game_manager.buddy1, game_manager.buddy2, game_manager.buddy3,
			game_manager.buddy4, game_manager.buddy5, game_manager.buddy6, game_manager.buddy7, game_manager.player };
		typeof(data_manager).GetField("loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Directory.CreateTempSubdirectory("game_test").FullName);
		Engine.scene_builder = Scenes.build;
		UnityEngine.Advertisements.Advertisement.next_result = UnityEngine.Advertisements.ShowResult.Finished;
	}

	/// <summary>The game started again on the same save folder, with the named scene loaded.</summary>
	public static void restart(string scene)
	{
		string save_dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		fresh();
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save_dir);
		Engine.load_scene_now(scene);
	}

	/// <summary>A new game with the named scene loaded as the player builds it, and one frame run; tables, if given, changes the tables first.</summary>
	public static void scene(string name, Func<string, string, string> tables = null)
	{
		fresh();
		if (tables != null) change_tables(tables);
		Engine.load_scene_now(name);
		Engine.frame();
	}

	/// <summary>Runs the player's commands; returns what they printed to stdout.</summary>
	public static string play(params string[] commands)
	{
		var out_text = new StringWriter();
		var old = Console.Out;
		Console.SetOut(out_text);
		try { foreach (var c in commands) Program.run(c); }
		finally { Console.SetOut(old); }
		return out_text.ToString();
	}

	public static string text(string path) { return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

	public static void no_errors() { Assert.Empty(Engine.errors); }
}

public static class Screen
{
	public static string message() { return Game.text("TextManager/message_text"); }
}
