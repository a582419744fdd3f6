// Test helper: starts a new game in a fresh save folder and plays commands through the player.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>A new game: no objects, a new game's statics, an empty save folder.</summary>
	public static void fresh()
	{
		Engine.reset();
		typeof(game_manager).TypeInitializer.Invoke(null, null);
		typeof(data_manager).GetField("loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Directory.CreateTempSubdirectory("game_test").FullName);
		Engine.scene_builder = Scenes.build;
	}

	/// <summary>A new game with the named scene loaded as the player builds it, and one frame run.</summary>
	public static void scene(string name)
	{
		fresh();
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
