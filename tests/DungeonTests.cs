/*
 * Drives the dungeon scene "Main" with Game.play scripts of waits, sent messages and clicks, then
 * checks game_manager's arrays, UI texts and the on-screen message. Most tests load the scene and
 * wait 2.6 seconds for the first room's move to settle. They then show and rename the room's spots
 * so that a tap reaches a spot of a known kind. game_manager is static and shared, so each test
 * sets its values first, then plays, then asserts, and that order matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>A dungeon visit: rooms, spots, rest, food, the stamina video and the way back.</summary>
public class DungeonTests
{
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so a spot hidden with SetActive(false)
	/// drops out of this list and out of the counts built from it.
	/// </summary>
	static GameObject[] spots() { return GameObject.FindGameObjectsWithTag("dungeon_alert"); }

	/// <summary>After the first room's move, its first spots named as given (a room of those spots).</summary>
	static void spot_named(params string[] names)
	{
		// The room's entry move must finish first; the same 2.6-second wait comes before each
		// move_next below.
		Game.play("wait 2.6");
		for (int i = 0; i < names.Length; i++)
		{
			// Children of Dungeon_G are taken in order, so names[i] goes to child i, and the room
			// must have at least names.Length children.
			var spot = GameObject.Find("Dungeon_G").transform.GetChild(i).gameObject;
			// The spot is activated in case the room hid it. The new name lets "send
			// Dungeon_G/<name>" reach it, and these tests rely on the name to decide what a tap
			// yields.
			spot.SetActive(true);
			spot.name = names[i];
		}
	}

	[Fact]
	public void the_visit_starts_with_the_party_and_a_first_room()
	{
		Game.fresh();
		// A game_state[4] of 0 is the value quest_accept leaves after taking quest 0 (see
		// QuestTests). members[0] = 0 puts one companion in the first slot, and player[3] = 1
		// gives the scene start something to restore.
		game_manager.game_state[4] = 0;
		game_manager.members[0] = 0;
		game_manager.player[3] = 1;
		Engine.load_scene_now("Main");
		Engine.frame();
		// Loading the scene raises player[3] from 1 to 150.
		Assert.Equal(150, game_manager.player[3]);
		Assert.Equal("ガルド", Game.text("DungeonManager/member_text1"));
		// Only the first member slot is filled, so the second companion's panel is absent.
		Assert.Null(GameObject.Find("DungeonManager/buddy2_panel"));
		Assert.StartsWith("黄色い四角の箇所をタップすると", Screen.message());
		Assert.NotNull(GameObject.Find("field_panel/Dungeon_G"));
		// The dungeon shows the "banner" placement; the return panel switches it to "banner2" in a
		// later test.
		Assert.Equal("banner", Advertisement.Banner.shown_placement);
		Game.no_errors();
	}

	[Fact]
	public void a_depth_of_single_ids_in_a_table_with_windows_lines_gives_its_item_equipment_and_monster()
	{
		// Rewrites the depth's table row to single ids and Windows line endings. For example, the
		// equipment list 1.6.12 becomes 1 and the food list becomes 68 alone, so one tap each
		// gives have_foods[68] = 1 and have_equip_box[0][0] = 1. The monster list 0.1.2 becomes 0,
		// so all three monsters share one name.
		Game.scene("Main", (name, text) => Game.windows_lines(name, text.Replace("0.1.2,,21,,1.6.12,,68.69.87.88.97.70,field1.field2.field3", "0,,21,,1,,68,field1")));
		spot_named("Item", "Equip", "Monster");
		// There is one second between taps because a second tap within a second is refused.
		Game.play("send Dungeon_G/Item get_tap", "wait 1", "send Dungeon_G/Equip get_tap", "wait 1");
		Assert.Equal(1, game_manager.have_foods[68]);
		Assert.Equal(1, game_manager.have_equip_box[0][0]);
		Game.play("send Dungeon_G/Monster get_tap", "wait 1");
		Assert.Equal(new[] { "スライム", "スライム", "スライム" }, Enumerable.Range(0, 3).Select(i => GameObject.Find("BattleManager/monster_content").transform.GetChild(i).name));
		Game.no_errors();
	}

	[Fact]
	public void a_room_whose_spots_are_all_hidden_has_no_equipment()
	{
		Game.scene("Main");
		game_manager.game_state[0] = 4;
		for (int n = 1; n <= 3; n++) Resources.register("dungeon/field" + n, Engine.prefab("field" + n));
		// One hundred moves, each after the 2.6-second settle, pass through many rooms; only the
		// last room's equipment label is checked.
		for (int move = 0; move < 100; move++) Game.play("wait 2.6", "send DungeonManager move_next");
		Assert.Equal(": 0", Game.text("DungeonManager/adate_equip"));
		Game.no_errors();
	}

	[Fact]
	public void each_room_counts_its_spots_and_costs_3_stamina_from_level_10()
	{
		Game.scene("Main");
		for (int move = 0; move < 10; move++)
		{
			var names = spots().Select(s => s.name).ToList();
			// Builds the expected text from three ": n" parts in the order monsters, items,
			// equipment. Boss spots count as monsters. For example, spots Monster, Boss and Item
			// give ": 2: 1: 0".
			string counts = ": " + names.Count(n => n == "Monster" || n == "Boss") + ": " + names.Count(n => n == "Item") + ": " + names.Count(n => n == "Equip");
			Assert.Equal(counts, Game.text("DungeonManager/adate_monster") + Game.text("DungeonManager/adate_item") + Game.text("DungeonManager/adate_equip"));
			// Hiding the monster spots before each move also removes them from spots() for the
			// next room's count.
			foreach (var s in spots().Where(s => s.name == "Monster")) s.SetActive(false);
			Game.play("wait 2.6", "send DungeonManager move_next");
		}
		// Ten moves at the starting level leave stamina at 30, so no stamina is spent below level
		// 10.
		Assert.Equal(30, game_manager.game_state[1]);
		game_manager.player[1] = 10;
		foreach (var s in spots().Where(s => s.name == "Monster")) s.SetActive(false);
		Game.play("wait 2.6", "send DungeonManager move_next");
		// At player[1] = 10 one move costs 3: 30 becomes 27.
		Assert.Equal(27, game_manager.game_state[1]);
		// With 2 stamina left, fewer than the 3 a move costs, the move is refused with the stamina
		// message.
		game_manager.game_state[1] = 2;
		foreach (var s in spots().Where(s => s.name == "Monster")) s.SetActive(false);
		Game.play("wait 2.6", "send DungeonManager move_next");
		Assert.Equal("スタミナが足りません。", Screen.message());
	}

	[Fact]
	public void an_item_spot_gives_food_and_a_second_tap_within_a_second_is_refused()
	{
		Game.scene("Main");
		spot_named("Item", "None");
		// The food kind is random, so the check sums every kind: the total rises by exactly one.
		int held = game_manager.have_foods.Sum();
		Game.play("send Dungeon_G/Item get_tap");
		Assert.EndsWith("を手に入れた。", Screen.message());
		Assert.Equal(held + 1, game_manager.have_foods.Sum());
		Game.play("send Dungeon_G/None get_tap");
		Assert.Equal("連打して調査はできません。", Screen.message());
		// After one second the empty spot answers normally with its nothing-here message.
		Game.play("wait 1", "send Dungeon_G/None get_tap");
		Assert.Equal("ここには何もなさそうだ。", Screen.message());
	}

	[Fact]
	public void an_empty_spot_can_show_the_tent_from_stage_12()
	{
		Game.scene("Main");
		// From stage 12 an empty spot may reveal the tent. The loop taps up to 60 times, one
		// second apart so that no tap is refused, and stops as soon as a tent exists.
		game_manager.game_state[0] = 12;
		for (int i = 0; i < 60 && GameObject.Find("tent") == null; i++) Game.play("send DungeonManager tap_alert None", "wait 1");
		Assert.NotNull(GameObject.Find("tent"));
		Assert.StartsWith("休憩できそうな場所を見つけた！", Screen.message());
	}

	[Fact]
	public void spots_are_refused_without_stamina_and_equipment_with_a_full_box()
	{
		Game.scene("Main");
		spot_named("Equip");
		// Six entries fill the box; the refused tap leaves the count at 6.
		for (int i = 0; i < 6; i++) game_manager.have_equip_box.Add(new[] { 1, 0 });
		Game.play("send Dungeon_G/Equip get_tap");
		Assert.StartsWith("装備ボックスが一杯です。", Screen.message());
		Assert.Equal(6, game_manager.have_equip_box.Count);
		// With no stamina the tap is refused with the stamina message before anything else is
		// checked.
		game_manager.game_state[1] = 0;
		Game.play("send Dungeon_G/Equip get_tap");
		Assert.Equal("スタミナが足りません。", Screen.message());
	}

	/// <summary>The room's world sprite spot, named as given.</summary>
	static string world_sprite(string name)
	{
		// Renames the world sprite's first child and returns the path that a send needs to reach
		// it.
		GameObject.Find("Dungeon_G/world").transform.GetChild(0).name = name;
		return "Dungeon_G/world/" + name;
	}

	[Fact]
	public void a_world_sprite_spot_is_tapped_with_the_mouse()
	{
		Game.scene("Main");
		// The spawned world sprite starts as one of the three tappable kinds.
		Assert.Contains(GameObject.Find("Dungeon_G/world").transform.GetChild(0).name, new[] { "Item", "Monster", "Equip" });
		Game.play("wait 1.1");
		int held = game_manager.have_foods.Sum();
		Game.play("send " + world_sprite("Item") + " OnMouseDown");
		Assert.Equal(held + 1, game_manager.have_foods.Sum());
		// A tap hides the sprite at once; 1.8 seconds later the object is gone.
		Assert.False(GameObject.Find("Dungeon_G/world/Item").GetComponent<SpriteRenderer>().enabled);
		Game.play("wait 1.8");
		Assert.Null(GameObject.Find("Dungeon_G/world/Item"));
		Game.play("send DungeonManager move_next", "wait 1.1");
		Game.play("send " + world_sprite("Equip") + " OnMouseDown");
		// Exactly one piece lands in the empty box.
		Assert.Single(game_manager.have_equip_box);
		Game.play("wait 2", "send DungeonManager move_next", "wait 1.1");
		Game.play("send " + world_sprite("Monster") + " OnMouseDown", "wait 0.8");
		Assert.NotNull(GameObject.Find("battle_panel"));
	}

	[Fact]
	public void bats_come_out_over_time_and_stop()
	{
		Game.scene("Main");
		GameObject bat = null;
		// Waits up to 600 seconds in 10-second steps, probing bat_point1 to 7 and bat_point_r1 to
		// 7, and keeps the first bat found.
		for (int i = 0; i < 60 && bat == null; i++)
		{
			Game.play("wait 10");
			bat = Enumerable.Range(1, 7).SelectMany(n => new[] { "bat_point" + n, "bat_point_r" + n }).Select(GameObject.Find).FirstOrDefault(g => g != null);
		}
		Assert.NotNull(bat);
		Game.play("send " + bat.name + " stop_this");
		Assert.Null(GameObject.Find(bat.name));
	}

	[Fact]
	public void a_rest_at_the_tent_restores_100_hp_up_to_the_maximum()
	{
		Game.scene("Main");
		game_manager.members[0] = 0;
		// The scene is reloaded after members[0] is set, so the companion's data starts with the
		// scene.
		Game.play("scene Main");
		game_manager.player[3] = 10;
		game_manager.buddy0[3] = 100;
		game_manager.game_state[1] = 20;
		// Thirty seconds into the rest, stamina has gone from 20 to 21 and the rest still counts
		// as an event.
		Game.play("send DungeonManager pop_break_agree", "send DungeonManager break_agree_agree", "wait 30");
		Assert.True(game_manager.now_event);
		Assert.Equal("21 / 30", Game.text("DungeonManager/adate_stamina"));
		Game.play("send DungeonManager close_break_panel", "wait 3");
		// HP 10 + 100 = 110 for the player. The companion's 100 + 100 stops at 120, its maximum.
		Assert.Equal(110, game_manager.player[3]);
		Assert.Equal(120, game_manager.buddy0[3]);
		Assert.False(game_manager.now_event);
		// Declining the rest offer starts no event.
		Game.play("send DungeonManager pop_break_agree", "send DungeonManager close_break_agree");
		Assert.False(game_manager.now_event);
	}

	[Fact]
	public void a_meal_in_the_dungeon_uses_the_food_and_restores_its_kind()
	{
		Game.scene("Main");
		game_manager.have_foods[1] = 2;
		game_manager.player[3] = 50;
		// Food 1 is used from the in-dungeon food panel: the count goes from 2 to 1 and HP from 50
		// to 80.
		Game.play("send DungeonManager adventure_eat_foods", "click battle_food_content/1", "click battle_food_info_panel/Use", "wait 2");
		Assert.Equal(1, game_manager.have_foods[1]);
		Assert.Equal(80, game_manager.player[3]);
		Assert.False(game_manager.now_event);
		Game.play("send DungeonManager adventure_eat_foods", "send DungeonManager close_food_panel");
		Assert.False(game_manager.now_event);
	}

	[Fact]
	public void the_stamina_video_gives_10_up_to_the_maximum_and_a_skipped_one_nothing()
	{
		Game.scene("Main");
		// 25 + 10 = 35 is capped at the maximum of 30.
		game_manager.game_state[1] = 25;
		Game.play("send DungeonManager see_movie");
		Assert.Equal(30, game_manager.game_state[1]);
		game_manager.game_state[1] = 5;
		// A skipped video gives nothing and shows the please-watch-to-the-end message.
		Advertisement.next_result = ShowResult.Skipped;
		Game.play("send DungeonManager see_movie");
		Assert.Equal(5, game_manager.game_state[1]);
		Assert.Equal("最後まで閲覧をお願いします。", Screen.message());
	}

	[Fact]
	public void the_way_back_saves_and_loads_the_restaurant()
	{
		Game.scene("Main");
		// Stage 17 is the stage QuestTests reaches after the ending.
		game_manager.game_state[0] = 17;
		Game.play("send DungeonManager return_panel_open");
		Assert.Equal("banner2", Advertisement.Banner.shown_placement);
		Game.play("send DungeonManager close_return_panel");
		Assert.Equal("banner", Advertisement.Banner.shown_placement);
		game_manager.golds = 777;
		// return_rest is sent twice, but after the first entry of loaded_scenes only one
		// Restaurant load follows. The save is written with the golds set just before.
		Game.play("send DungeonManager return_rest", "send DungeonManager return_rest", "wait 2.1");
		Assert.Equal(new[] { "Restaurant" }, Engine.loaded_scenes.Skip(1));
		Assert.Contains("<golds>777</golds>", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "save_date.xml")));
	}

	[Fact]
	public void the_equipment_button_opens_and_closes_the_equipment_panel()
	{
		Game.scene("Main");
		// The entry {8, 1} is piece 8; its second field makes the detail show the blessing tag.
		game_manager.have_equip_box.Add(new[] { 8, 1 });
		Game.play("send DungeonManager open_equip_panel");
		Assert.Equal("鋼の剣", Game.text("equip_content/0"));
		Game.play("click equip_content/0");
		Assert.Equal("ATK12", Game.text("EquipManager/equip_detail_status"));
		Assert.Equal("[祝福]", Game.text("EquipManager/equip_detail_bls"));
		// Sending open_equip_panel a second time closes the panel.
		Game.play("send DungeonManager open_equip_panel");
		Assert.Null(GameObject.Find("equip_panel"));
	}
}
