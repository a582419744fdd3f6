// The host's part of Unity: starts scene "first", then reads one command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		// Game text is not ASCII (the tests compare Japanese lines), so the console must write
		// UTF-8.
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.start();
		// Printing once before any command shows that scene "first" loaded, and any Text its first
		// frames changed.
		report();
		string line;
		// The loop also ends when the game quits itself, because Engine.has_quit is checked before
		// each read.
		while (!Engine.has_quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// The echo puts each command ahead of the lines its frames print.
			Console.WriteLine("> " + line);
			// A failing command only prints its message. The loop then reports and goes on to the
			// next line.
			try { run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			report();
		}
		// The game closes, at `quit` or the end of input, as a phone's app quits.
		Engine.quit();
		return 0;
	}

	/// <summary>Carries out one command of a person's.</summary>
	public static void run(string line)
	{
		// At most four words: anything past the third space stays in the last one, so "send X m a
		// b" passes "a b" as the argument.
		string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "scene": Engine.load_scene_now(words[1]); Engine.frame(); break;
			// tap_now is what Input.GetMouseButtonDown reads during the frame that follows.
			case "tap": Engine.tap_now = true; Engine.frame(); break;
			case "click":
				{
					GameObject go = need(words[1]);
					Button button = go.transform.walk_buttons();
					// A click counts as a tap too, set before the handler runs so that the next
					// frame sees it.
					Engine.tap_now = true;
					button.onClick.Invoke();
					Engine.frame();
					break;
				}
			case "send":
				{
					GameObject go = need(words[1]);
					go.SendMessage(words[2], words.Length > 3 ? argument(go, words[2], words[3]) : null);
					Engine.frame();
					break;
				}
			case "wait":
				{
					// Frames run until Time.time reaches the target. The 1e-4 margin keeps one
					// extra frame from running when float rounding leaves the sum of steps just
					// short of the target.
					float until = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture);
					while (Time.time < until - 1e-4f) Engine.frame();
					break;
				}
			case "show": show(need(words[1])); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static GameObject need(string name)
	{
		// Throws rather than returning null, so run fails with this message through Main's catch.
		return GameObject.Find(name) ?? throw new Exception("no active object " + name);
	}

	/// <summary>The object's Button, or its first child's.</summary>
	static Button walk_buttons(this Transform t)
	{
		// Only the object and its direct children are searched, in child order, so a grandchild's
		// Button is not found.
		var own = Engine.components_of(t.gameObject).OfType<Button>().FirstOrDefault();
		if (own != null) return own;
		for (int i = 0; i < t.childCount; i++)
		{
			var b = Engine.components_of(t.GetChild(i).gameObject).OfType<Button>().FirstOrDefault();
			if (b != null) return b;
		}
		throw new Exception(t.name + " has no button");
	}

	/// <summary>ARG converted to the parameter type of the method of that name.</summary>
	static object argument(GameObject go, string method, string arg)
	{
		// The first MonoBehaviour with a one-parameter method of that name decides the conversion.
		// For example, an int[] parameter turns "1,2,3" into {1,2,3}. With no such method the
		// string goes through unchanged.
		foreach (var mb in Engine.components_of(go).OfType<MonoBehaviour>())
		{
			var m = Engine.find_method(mb.GetType(), method);
			if (m == null || m.GetParameters().Length != 1) continue;
			Type type = m.GetParameters()[0].ParameterType;
			if (type == typeof(int)) return int.Parse(arg);
			if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
			if (type == typeof(bool)) return bool.Parse(arg);
			if (type == typeof(string[])) return arg.Split(',');
			if (type == typeof(int[])) return arg.Split(',').Select(int.Parse).ToArray();
			return arg;
		}
		return arg;
	}

	static void show(GameObject go)
	{
		Console.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)"));
		// Walks the object and all its descendants, printing only non-empty Texts.
		foreach (var t in Engine.hierarchy(go).SelectMany(Engine.components_of).OfType<Text>())
			if (t.text.Length > 0) Console.WriteLine("  " + t.name + ": " + t.text);
	}

	/// <summary>Prints every Text that changed and each scene that loaded.</summary>
	static void report()
	{
		// Both lists are cleared after printing, so each loaded scene and each changed Text is
		// printed once. The null test skips Texts destroyed since they changed.
		foreach (string scene in Engine.loaded_scenes) Console.WriteLine("[scene " + scene + "]");
		foreach (var t in Engine.changed_texts)
			if (t != null) Console.WriteLine(t.name + ": " + t.text);
		Engine.loaded_scenes.Clear();
		Engine.changed_texts.Clear();
	}
}
