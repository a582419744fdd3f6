// The host's part of Unity: builds each scene's objects, as Unity scenes and prefabs would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code. build empties the per-scene tables, then a scene method creates
/// objects and prefabs, and wire fills in component fields whose names lead to objects the scene
/// recorded.
/// </summary>
public static class Scenes
{
	/// <summary>Objects of the scene being built, by name, that fields of that name point at.</summary>
	static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	public static void start()
	{
		// The builder is set before the first load, so load_scene_now can call build for "first".
		Engine.scene_builder = build;
		Engine.load_scene_now("first");
	}

	public static void build(string scene)
	{
		// Both tables are emptied first, so wire never reaches the previous scene's objects or
		// prefabs.
		named.Clear();
		prefabs.Clear();
		switch (scene)
		{
			case "first": first(); break;
			// "opening" and "ending" share one layout and differ only in the select_story handed
			// to opening_manager.
			case "opening": opening("0"); break;
			case "ending": opening("1"); break;
			case "opening_movie": opening_movie(); break;
			case "Restaurant": restaurant(); break;
			case "Main": main(); break;
			default: throw new Exception("no scene " + scene);
		}
		// Only root objects and kept prefabs are passed in, because Engine.hierarchy reaches their
		// children; each object is therefore visited once.
		wire(named.Values.Where(g => g.transform.parent == null).Concat(prefabs));
	}

	static GameObject obj(string name, params Type[] types)
	{
		var go = new GameObject(name);
		foreach (var t in types) go.AddComponent(t);
		// A later object of the same name replaces the earlier one here. In opening, "explorer"
		// ends up as the King walker's child.
		named[name] = go;
		return go;
	}

	static GameObject child(GameObject parent, string name, params Type[] types)
	{
		var go = obj(name, types);
		// The child goes through obj first, so it is recorded in named as well as placed under its
		// parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject inactive(GameObject go) { go.SetActive(false); return go; }

	/// <summary>
	/// Unlike obj, a prefab is not put in named, so wire reaches it only if keep adds it to
	/// prefabs.
	/// </summary>
	static GameObject prefab(string name, string tag, params Type[] types)
	{
		var go = Engine.prefab(name);
		go.tag = tag;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static void set(object target, string field, object value)
	{
		// Private fields are found too. A name the type lacks leaves f null, and the next line
		// throws.
		var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		// A GameObject given for a field of a component type is replaced by its component of that
		// type.
		if (value is GameObject go && f.FieldType != typeof(GameObject)) value = go.GetComponent(f.FieldType);
		f.SetValue(target, value);
	}

	/// <summary>The scene object a field's name names: a manager, or a panel the scene made.</summary>
	static GameObject named_object(string field)
	{
		string name;
		switch (field)
		{
			// Several field names lead to one manager: both game_manager_object and gmane_object
			// give "GameManager".
			case "game_manager_object": case "gmane_object": name = "GameManager"; break;
			case "adventure_manager": case "dungeon_manager": name = "DungeonManager"; break;
			case "ad_mgr": name = "AdManager"; break;
			case "unity_ad_manager": name = "UnityAdsManager"; break;
			default:
				// Other names ending in _manager are capitalised word by word, so "slime_manager"
				// becomes "SlimeManager". Any other name is looked up as it stands, for example
				// "story_panel".
				name = field.EndsWith("_manager")
					? string.Concat(field.Split('_').Select(w => char.ToUpper(w[0]) + w.Substring(1)))
					: field;
				break;
		}
		// Null when the scene made nothing of that name; wire then leaves the field alone.
		return named.TryGetValue(name, out var go) ? go : null;
	}

	/// <summary>Assigns each component's fields to the scene's objects of that name.</summary>
	static void wire(IEnumerable<GameObject> roots)
	{
		// The ToList calls take a snapshot first, because GetComponent can add engine components
		// to objects while fields are being set.
		foreach (var mb in roots.SelectMany(Engine.hierarchy).SelectMany(Engine.components_of).OfType<MonoBehaviour>().ToList())
			foreach (var f in Engine.unassigned_fields(mb).ToList())
			{
				GameObject go = named_object(f.Name);
				if (go is null) continue;
				// A GameObject field takes the object itself. A component field takes the object's
				// component of that type, which may be null. Fields of any other type are left as
				// they are.
				if (f.FieldType == typeof(GameObject)) f.SetValue(mb, go);
				else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(mb, go.GetComponent(f.FieldType));
			}
	}

	/// <summary>
	/// Prefabs that wire must also visit; cleared along with named on each build.
	/// </summary>
	static readonly List<GameObject> prefabs = new List<GameObject>();

	static GameObject keep(GameObject prefab_object) { prefabs.Add(prefab_object); return prefab_object; }

	/// <summary>Managers every scene carries.</summary>
	static void common()
	{
		obj("GameManager", typeof(game_manager));
		obj("TextManager", typeof(text_manager));
		obj("DataManager", typeof(data_manager));
	}

	static void first()
	{
		common();
		obj("FirstSceneManager", typeof(first_scene_manager));
	}

	/// <summary>A walking character of the story scenes: event_chara_script and an "explorer" child.</summary>
	static GameObject walker(string name, bool active)
	{
		// Active is set after the explorer child is made, so a hidden walker's explorer is also
		// inactive in the hierarchy.
		var go = obj(name, typeof(event_chara_script));
		child(go, "explorer");
		go.SetActive(active);
		return go;
	}

	static void opening(string story)
	{
		common();
		obj("SingleWordManager", typeof(single_word_manager));
		obj("TalkManager", typeof(talk_manager));
		var story_panel = obj("story_panel");
		child(story_panel, "story_text", typeof(Text));
		var single_word_panel = obj("single_word_panel");
		child(single_word_panel, "word_text", typeof(Text));
		// Each talk panel is recorded under two names, for example "talk_panel1" and
		// "talk1_panel", and starts hidden.
		var talk1 = inactive(shared("talk_panel1", "talk1_panel"));
		var talk2 = inactive(shared("talk_panel2", "talk2_panel"));
		child(talk1, "talk_text1", typeof(Text));
		child(talk1, "talk_name1", typeof(Text));
		child(talk2, "talk_text2", typeof(Text));
		child(talk2, "talk_name2", typeof(Text));
		// Mirin and King start shown; Bernett and Nigella start hidden.
		foreach (var (name, active) in new[] { ("Mirin", true), ("Bernett", false), ("Nigella", false), ("King", true) })
		{
			var w = walker(name, active);
			// These extra names match fields directly: "Mirin" is also recorded as "mirin_object",
			// and its explorer as "mirin_object_explorer".
			named[name.ToLower() + "_object"] = w;
			named[name.ToLower() + "_object_explorer"] = w.transform.Find("explorer").gameObject;
		}
		// Find returns the walker's existing explorer child, so nigella_atk joins the object
		// already recorded as nigella_object_explorer.
		named["Nigella"].transform.Find("explorer").gameObject.AddComponent<nigella_atk>();
		// The opening manager's object is the scene's last, so its Start runs after the others'.
		obj("OpeningManager", typeof(opening_manager)).GetComponent<opening_manager>().select_story = story;
	}

	static void opening_movie()
	{
		common();
		var nigella = walker("Nigella", true);
		named["nigella_object"] = nigella;
		named["nigella_object_explorer"] = nigella.transform.Find("explorer").gameObject;
		// Four map images get mapnum 1 to 4; only mapimage1 starts active.
		for (int i = 1; i <= 4; i++)
		{
			var map = obj("mapimage" + i, typeof(Image), typeof(map_moving));
			map.GetComponent<map_moving>().mapnum = i;
			if (i > 1) map.SetActive(false);
		}
		inactive(obj("back_panel"));
		obj("MovieManager", typeof(movie_manager));
	}

	/// <summary>A prefab carrying game scripts, its instances found by tag.</summary>
	static GameObject part(string name, string tag, params Type[] types) { return keep(prefab(name, tag, types)); }

	/// <summary>Panels that several managers show under their own field names.</summary>
	static GameObject shared(string name, params string[] aliases)
	{
		var go = obj(name);
		foreach (var a in aliases) named[a] = go;
		return go;
	}

	static void restaurant()
	{
		common();
		// The managers are made before the panels. Their names follow the _manager rule, so a
		// field named slime_manager finds "SlimeManager".
		foreach (var m in new[] { ("ItemManager", typeof(item_manager)), ("GuideManager", typeof(guide_manager)), ("TalkManager", typeof(talk_manager)),
			("SlimeManager", typeof(slime_manager)), ("SingleWordManager", typeof(single_word_manager)), ("LbonusManager", typeof(lbonus_manager)),
			("TweetManager", typeof(tweet_manager)), ("UnityAdsManager", typeof(unity_ads_manager)) })
			obj(m.Item1, m.Item2);
		// The field panels and slime points sit under Canvas/MainPanel and are also recorded under
		// their own names.
		var main_panel = child(obj("Canvas"), "MainPanel");
		for (int i = 1; i <= 5; i++) inactive(child(main_panel, "field_panel" + i));
		for (int i = 1; i <= 7; i++)
		{
			// Seven points are tagged "slime_point" with slime_location 1 to 7. They stay active,
			// so FindGameObjectsWithTag returns them.
			var point = child(main_panel, "slime_point" + i, typeof(slime_point_script));
			point.tag = "slime_point";
			point.GetComponent<slime_point_script>().slime_location = i;
		}
		// In this scene single_word_panel carries rest_s_script, unlike the bare panels of the
		// other scenes.
		child(obj("single_word_panel", typeof(rest_s_script)), "word_text", typeof(Text));
		inactive(obj("talk_panel1"));
		inactive(obj("talk_panel2"));
		inactive(shared("enf_panel", "cook_enf_panel"));
		inactive(shared("operation_panel", "opration_panel"));
		inactive(shared("worker_recipe_panel", "worker_enf_panel"));
		inactive(obj("worker_panel"));
		inactive(obj("have_food_panel"));
		inactive(obj("have_food_detail_panel"));
		inactive(obj("fire_panel"));
		inactive(obj("bonus_panel"));
		inactive(obj("tweet_panel"));
		inactive(obj("tweet_bot"));
		// Four hidden objects, each with a Text and close_script.
		foreach (var name in new[] { "greeting", "greeting2", "greeting3", "rest_info_get_effect" })
			inactive(obj(name, typeof(Text), typeof(close_script)));
		obj("rest_info_panel", typeof(rest_info_script));
		var collection = obj("equip_collection");
		// Twenty children named "0" to "19", each with collect_equips.
		for (int i = 0; i < 20; i++) child(collection, i.ToString(), typeof(collect_equips));
		// battle_scene_parts finds the ItemManager made above and reuses it instead of making
		// another.
		battle_scene_parts();
		// OperationManager's prefab fields are filled here by set, before wire runs.
		var operation = obj("OperationManager", typeof(operation_manager)).GetComponent<operation_manager>();
		set(operation, "battle_food", part("have_food", "battlefoods", typeof(rest_food)).transform);
		set(operation, "walking_custmer", part("custmer_walk", "Untagged", typeof(custmer_script)));
		// Each pass calls part again, so meido1, meido2 and meido3 each get a prefab of their own.
		for (int i = 1; i <= 3; i++) set(operation, "meido" + i, part("meido", "meido", typeof(meido_script)));
		set(operation, "workers_recipe", part("workers_recipe", "worker_recipe", typeof(worker_recipe_script)).transform);
		set(operation, "recipe_set_button", part("recipe_set_button", "worker_recipe", typeof(worker_recipe_set_script)).transform);
		// The same holds for SlimeManager's seven slime prefabs.
		for (int i = 1; i <= 7; i++) set(named["SlimeManager"].GetComponent<slime_manager>(), "slime_pref" + i, part("slime", "Untagged", typeof(slime_script)));
		// enf_panel has no SuccessRate child, so the stub Transform.Find creates an empty one
		// under it.
		var item = named["ItemManager"].GetComponent<item_manager>();
		set(item, "enf_panel_successrate", named["enf_panel"].transform.Find("SuccessRate").GetComponent<Text>());
		set(item, "recipe_pref", part("recipe", "recipe", typeof(resipe_script)).transform);
		set(item, "worker_recipe_agree", part("recipe_choice", "recipe", typeof(worker_recipe_agree_script)).transform);
		set(item, "material_pref", part("material", "material").transform);
		// RestManager is made last, with its stratum prefab set directly.
		var rest = obj("RestManager", typeof(rest_manager)).GetComponent<rest_manager>();
		set(rest, "stratum_pre", part("stratum", "stratums", typeof(stratum_script)).transform);
	}

	/// <summary>What battles and the food panel need, in the restaurant (sealed recipes) and the dungeon.</summary>
	static void battle_scene_parts()
	{
		// The food panel is recorded under both names, since the restaurant and the dungeon
		// scripts refer to it differently.
		inactive(shared("battle_food_panel", "adventure_food_panel"));
		inactive(obj("battle_food_info_panel"));
		// Restaurant and Main both make ItemManager first, so it is reused; otherwise one is made
		// here.
		var item = named.TryGetValue("ItemManager", out var go) ? go : obj("ItemManager", typeof(item_manager));
		set(item.GetComponent<item_manager>(), "battle_food", part("battle_food", "battlefoods", typeof(battle_food)).transform);
		inactive(obj("battle_panel", typeof(battle_panel_script)));
		set(obj("BattleManager", typeof(battle_manager)).GetComponent<battle_manager>(), "monster_pref", part("monster", "Untagged", typeof(Image), typeof(monster)));
		set(obj("EquipManager", typeof(equip_manager)).GetComponent<equip_manager>(), "equip_pref", part("equip", "equip", typeof(equip_script)).transform);
		inactive(obj("equip_panel"));
		inactive(obj("quest_panel"));
		inactive(obj("main_quest_alert"));
		inactive(obj("friend_quest_alert"));
		obj("QuestManager", typeof(quest_manager));
		obj("AdManager", typeof(ad_manager));
	}

	/// <summary>
	/// A dungeon room: spots tagged "dungeon_alert", each with an Image, an Animator and tap_alert,
	/// and one world sprite spot with touch_monster named for what it holds (world); a boss room
	/// holds one spot named "Boss".
	/// </summary>
	static GameObject room(string name, string world_sprite)
	{
		// A null world_sprite marks a boss room. Other rooms get six spots, spot0 to spot5.
		bool boss = world_sprite == null;
		var field = Engine.prefab(name);
		for (int i = 0; i < (boss ? 1 : 6); i++)
		{
			// Spots are made with new GameObject rather than obj, so they stay out of named; the
			// room is reached only through prefabs.
			var spot = new GameObject(boss ? "Boss" : "spot" + i) { tag = "dungeon_alert" };
			spot.AddComponent<Image>();
			spot.AddComponent<Animator>();
			spot.AddComponent<tap_alert>();
			spot.transform.SetParent(field.transform, false);
		}
		if (!boss)
		{
			var world = new GameObject("world");
			world.transform.SetParent(field.transform, false);
			var sprite = new GameObject(world_sprite);
			sprite.AddComponent<SpriteRenderer>();
			sprite.AddComponent<touch_monster>();
			sprite.transform.SetParent(world.transform, false);
		}
		// Kept so that wire also fills the fields of tap_alert and touch_monster in the room.
		return keep(field);
	}

	static void main()
	{
		common();
		foreach (var m in new[] { ("ItemManager", typeof(item_manager)), ("SingleWordManager", typeof(single_word_manager)), ("UnityAdsManager", typeof(unity_ads_manager)) })
			obj(m.Item1, m.Item2);
		// The rooms of rest_dungeon's column 12 hold a world sprite of each kind in turn.
		for (int n = 1; n <= 15; n++) Resources.register("dungeon/field" + n, room("field" + n, new[] { "Item", "Monster", "Equip" }[(n - 1) % 3]));
		// The rooms above run field1 Item, field2 Monster, field3 Equip, field4 Item again,
		// through field15 Equip. These ten numbers give boss rooms.
		foreach (int n in new[] { 78, 86, 87, 88, 89, 90, 91, 92, 93, 94 }) Resources.register("dungeon/field" + n, room("field" + n, null));
		// Fourteen battle points, bat_point1 to 7 and bat_point_r1 to 7, all start hidden.
		for (int i = 1; i <= 7; i++)
		{
			inactive(obj("bat_point" + i, typeof(batpoint_script)));
			inactive(obj("bat_point_r" + i, typeof(batpoint_script)));
		}
		child(obj("single_word_panel"), "word_text", typeof(Text));
		obj("field_panel");
		foreach (var name in new[] { "tent", "break_panel", "break_agree", "break_particle", "return_panel", "dungeon_movie_panel" }) inactive(obj(name));
		battle_scene_parts();
		// adventure is reached by fields named adventure_manager or dungeon_manager, both of which
		// map to "DungeonManager".
		obj("DungeonManager", typeof(adventure));
	}
}
