// The host's part of Unity: builds each scene's objects, as Unity scenes and prefabs would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Objects of the scene being built, by name, that fields of that name point at.</summary>
	static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	public static void start()
	{
		Engine.scene_builder = build;
		Engine.load_scene_now("first");
	}

	public static void build(string scene)
	{
		named.Clear();
		switch (scene)
		{
			case "first": first(); break;
			case "opening": opening("0"); break;
			case "ending": opening("1"); break;
			case "opening_movie": opening_movie(); break;
			case "Restaurant": restaurant(); break;
			case "Main": main(); break;
			default: throw new Exception("no scene " + scene);
		}
	}

	static GameObject obj(string name, params Type[] types)
	{
		var go = new GameObject(name);
		foreach (var t in types) go.AddComponent(t);
		named[name] = go;
		return go;
	}

	static GameObject child(GameObject parent, string name, params Type[] types)
	{
		var go = obj(name, types);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject inactive(GameObject go) { go.SetActive(false); return go; }

	static GameObject prefab(string name, string tag, params Type[] types)
	{
		var go = Engine.prefab(name);
		go.tag = tag;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static void set(object target, string field, object value)
	{
		var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (value is GameObject go && f.FieldType != typeof(GameObject)) value = go.GetComponent(f.FieldType);
		f.SetValue(target, value);
	}

	/// <summary>The scene object a field's name names: a manager, or a panel the scene made.</summary>
	static GameObject named_object(string field)
	{
		string name;
		switch (field)
		{
			case "game_manager_object": case "gmane_object": name = "GameManager"; break;
			case "adventure_manager": case "dungeon_manager": name = "DungeonManager"; break;
			case "ad_mgr": name = "AdManager"; break;
			case "unity_ad_manager": name = "UnityAdsManager"; break;
			default:
				name = field.EndsWith("_manager")
					? string.Concat(field.Split('_').Select(w => char.ToUpper(w[0]) + w.Substring(1)))
					: field;
				break;
		}
		return named.TryGetValue(name, out var go) ? go : null;
	}

	/// <summary>Assigns each component's fields to the scene's objects of that name.</summary>
	static void wire(IEnumerable<GameObject> roots)
	{
		foreach (var mb in roots.SelectMany(Engine.hierarchy).SelectMany(Engine.components_of).OfType<MonoBehaviour>().ToList())
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!(f.GetValue(mb) is null)) continue;
					GameObject go = named_object(f.Name);
					if (go is null) continue;
					if (f.FieldType == typeof(GameObject)) f.SetValue(mb, go);
					else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(mb, go.GetComponent(f.FieldType));
				}
	}

	static IEnumerable<GameObject> all_roots()
	{
		return named.Values.Where(g => g.transform.parent == null).Concat(prefabs);
	}
	static readonly List<GameObject> prefabs = new List<GameObject>();

	static GameObject keep(GameObject prefab_object) { prefabs.Add(prefab_object); return prefab_object; }

	/// <summary>Managers every scene carries.</summary>
	static void common()
	{
		prefabs.Clear();
		obj("GameManager", typeof(game_manager));
		obj("TextManager", typeof(text_manager));
		obj("DataManager", typeof(data_manager));
	}

	static void first()
	{
		common();
		obj("FirstSceneManager", typeof(first_scene_manager));
		wire(all_roots());
	}

	/// <summary>A walking character of the story scenes: event_chara_script and an "explorer" child.</summary>
	static GameObject walker(string name, bool active)
	{
		var go = obj(name, typeof(event_chara_script));
		child(go, "explorer");
		go.SetActive(active);
		return go;
	}

	static void opening(string story)
	{
		common();
		obj("SingleWordManager", typeof(single_word_manager));
		var talk = obj("TalkManager", typeof(talk_manager));
		var story_panel = obj("story_panel");
		child(story_panel, "story_text", typeof(Text));
		var single_word_panel = obj("single_word_panel");
		child(single_word_panel, "word_text", typeof(Text));
		var talk1 = inactive(obj("talk_panel1"));
		var talk2 = inactive(obj("talk_panel2"));
		named["talk1_panel"] = talk1;
		named["talk2_panel"] = talk2;
		child(talk1, "talk_text1", typeof(Text));
		child(talk1, "talk_name1", typeof(Text));
		child(talk2, "talk_text2", typeof(Text));
		child(talk2, "talk_name2", typeof(Text));
		foreach (var (name, active) in new[] { ("Mirin", true), ("Bernett", false), ("Nigella", false), ("King", true) })
		{
			var w = walker(name, active);
			named[name.ToLower() + "_object"] = w;
			named[name.ToLower() + "_object_explorer"] = w.transform.Find("explorer").gameObject;
		}
		named["Nigella"].transform.Find("explorer").gameObject.AddComponent<nigella_atk>();
		// The opening manager's object is the scene's last, so its Start runs after the others'.
		obj("OpeningManager", typeof(opening_manager)).GetComponent<opening_manager>().select_story = story;
		wire(all_roots());
	}

	static void opening_movie()
	{
		common();
		var nigella = walker("Nigella", true);
		named["nigella_object"] = nigella;
		named["nigella_object_explorer"] = nigella.transform.Find("explorer").gameObject;
		for (int i = 1; i <= 4; i++)
		{
			var map = obj("mapimage" + i, typeof(Image), typeof(map_moving));
			map.GetComponent<map_moving>().mapnum = i;
			if (i > 1) map.SetActive(false);
		}
		inactive(obj("back_panel"));
		obj("MovieManager", typeof(movie_manager));
		wire(all_roots());
	}

	static void restaurant()
	{
		common();
		obj("Restaurant");
		wire(all_roots());
	}

	static void main()
	{
		common();
		wire(all_roots());
	}
}
