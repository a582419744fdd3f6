/*
 * Battle tests drive the game through Game.play, which takes the host's command lines, then check
 * game_manager's static arrays, scene objects and the line on screen. Each test loads its scene
 * with Game.scene and sets the stats it needs before replaying the scene or sending messages to
 * the managers. Battles advance with frames, so the tests wait in one-second steps until the
 * battle is over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>battle_manager: dungeon battles, bosses, eating in battle, the line queue and sealed recipes.</summary>
public class BattleTests
{
	/// <summary>
	/// Up to 300 one-second waits. The loop stops once no battle_panel is found and "Main" has not
	/// loaded twice since loaded_scenes was last cleared.
	/// </summary>
	static void until_over()
	{
		for (int i = 0; i < 300 && (GameObject.Find("battle_panel") != null || Engine.loaded_scenes.Count(s => s == "Main") > 1); i++) Game.play("wait 1");
	}

	[Fact]
	public void a_won_battle_drops_food_and_hands_back_to_the_visit()
	{
		Game.scene("Main");
		Game.play("send DungeonManager tap_alert Monster", "wait 1");
		Assert.NotNull(GameObject.Find("battle_panel"));
		Assert.Equal(3, GameObject.Find("BattleManager/monster_content").transform.childCount);
		until_over();
		Assert.Null(GameObject.Find("battle_panel"));
		Assert.True(game_manager.have_foods.Sum() >= 3);
		Assert.False(game_manager.now_event);
		Assert.True(GameObject.Find("GameManager").GetComponent<game_manager>().adventure_now);
		Game.no_errors();
	}

	[Fact]
	public void a_won_battle_gives_its_experience_to_those_standing_and_level_times_10_raises_the_level()
	{
		Game.scene("Main");
		// members[0] is set before the fresh "scene Main", so the replayed scene starts with it.
		// The later stats are set after the reload.
		game_manager.members[0] = 0;
		Game.play("scene Main");
		game_manager.player[1] = 9;
		game_manager.player[2] = 85;
		game_manager.player[5] = 999;
		game_manager.buddy0[3] = 0;
		// "0,0,0" reaches monster_pop as an int[] or string[], whichever its parameter is, through
		// Program.argument.
		Game.play("send BattleManager monster_pop 0,0,0");
		until_over();
		Assert.Equal(new[] { 10, 13 }, game_manager.player[1..3]);
		Assert.Equal(new[] { 160, 17, 11, 9, 35 }, game_manager.player[9..14]);
		Assert.Equal(new[] { 1, 0 }, game_manager.buddy0[1..3]);
		Assert.Equal("Actors/player/1", GameObject.Find("DungeonManager/player_img").GetComponent<UnityEngine.UI.Image>().sprite.name);
	}

	[Fact]
	public void a_lost_battle_ends_the_visit()
	{
		Game.scene("Main");
		game_manager.player[9] = 1;
		Game.play("scene Main", "send DungeonManager tap_alert Monster");
		for (int i = 0; i < 60 && !Engine.loaded_scenes.Contains("Restaurant"); i++) Game.play("wait 1");
		Assert.Contains("Restaurant", Engine.loaded_scenes);
		Assert.Equal(0, game_manager.player[3]);
	}

	[Fact]
	public void a_won_main_boss_sets_its_counter_and_a_companions_boss_the_other()
	{
		Game.scene("Main");
		game_manager.player[5] = 999;
		GameObject.Find("BattleManager").GetComponent<battle_manager>().boss_monster = 61;
		Game.play("send BattleManager monster_pop 1,1,1");
		// With boss_monster set, monster_content holds four, one more than the three of the tapped
		// battle in the first test.
		Assert.Equal(4, GameObject.Find("BattleManager/monster_content").transform.childCount);
		until_over();
		Assert.Equal(1, game_manager.quest_counter[2]);
		Assert.Equal(0, game_manager.quest_counter[5]);
		// Boss 61 raised quest_counter[2]; boss 21 should raise quest_counter[5].
		GameObject.Find("BattleManager").GetComponent<battle_manager>().boss_monster = 21;
		Game.play("send BattleManager monster_pop 1,1,1");
		until_over();
		Assert.Equal(1, game_manager.quest_counter[5]);
	}

	[Fact]
	public void damage_is_atk_against_half_df_and_at_least_1()
	{
		for (int i = 0; i < 50; i++)
		{
			int d = battle_manager.damage_of(20, 10);
			// With atk 20 and df 10, the damage stays between 20 − 10/2 = 15 and 20. Atk 2 against
			// df 40 gives the floor of 1.
			Assert.InRange(d, 15, 20);
		}
		Assert.Equal(1, battle_manager.damage_of(2, 40));
	}

	[Fact]
	public void the_pace_follows_the_battle_speed_setting()
	{
		Game.scene("Main");
		game_manager.setteing_speed = 2;
		// At speed 2, the first line is still shown at 1.5 + 1.2 = 2.7 s, and the second appears
		// by 3.1 s. At speed 1, the second of a pair follows within 0.52 s.
		Game.play("send BattleManager push_scena 一", "send BattleManager push_scena 二", "wait 1.5");
		Assert.Equal("一", Screen.message());
		Game.play("wait 1.2");
		Assert.Equal("一", Screen.message());
		Game.play("wait 0.4");
		Assert.Equal("二", Screen.message());
		game_manager.setteing_speed = 1;
		Game.play("wait 1.6", "send BattleManager push_scena 三", "send BattleManager push_scena 四", "wait 0.52");
		Assert.Equal("四", Screen.message());
	}

	[Fact]
	public void recovery_lines_restore_hp_sp_or_both_up_to_the_maximum()
	{
		Game.scene("Main");
		game_manager.members[1] = 2;
		game_manager.player[3] = 140;
		game_manager.player[8] = 0;
		game_manager.buddy2[3] = 1;
		game_manager.buddy2[8] = 1;
		// Each comma list goes whole as one argument, since run splits on spaces only.
		Game.play("send BattleManager mass_count a,20,24,0,50", "send BattleManager mass_count b,21,24,0,10", "send BattleManager mass_count c,22,24,2,40", "send BattleManager mass_count d,20,24,99,40", "wait 4");
		Assert.Equal(150, game_manager.player[3]);
		Assert.Equal(10, game_manager.player[8]);
		Assert.Equal(new[] { 41, 30 }, new[] { game_manager.buddy2[3], game_manager.buddy2[8] });
	}

	[Fact]
	public void eating_in_battle_is_the_players_turn()
	{
		Game.scene("Main");
		game_manager.have_foods[1] = 1;
		game_manager.player[3] = 50;
		// After battle_eat_food the shown line stays the same for three more seconds, because the
		// battle waits for a food choice.
		Game.play("send DungeonManager tap_alert Monster", "wait 1", "send BattleManager battle_eat_food", "wait 3");
		string shown = Screen.message();
		Game.play("wait 3");
		Assert.Equal(shown, Screen.message());
		// Each path names a child under its parent; the clicks pick food 1 and then Use.
		Game.play("click battle_food_content/1", "click battle_food_info_panel/Use");
		Assert.Equal("サラダ食べた。", Screen.message());
		Game.play("wait 1");
		Assert.Equal("バーネットのHPが30回復", Screen.message());
		Assert.Equal(0, game_manager.have_foods[1]);
		until_over();
		Assert.True(game_manager.player[3] > 0);
	}

	[Fact]
	public void a_sealed_recipes_battle_unseals_it_in_the_restaurant()
	{
		Game.scene("Restaurant");
		game_manager.player[5] = 999;
		game_manager.player[1] = 10;
		// Game.play returns the printed output, checked here for the looping music line.
		Assert.Contains("sound: BGM/1 (loop)", Game.play("send ItemManager recipe_check 24", "send ItemManager seald_battle_it"));
		Assert.True(game_manager.recipe_battle_now);
		Assert.Equal(15, game_manager.game_state[1]);
		until_over();
		Assert.False(game_manager.recipe_battle_now);
		Assert.Equal(0, game_manager.seald_recipe[24]);
		Assert.Equal("切りりんごの封印を解除しました。", Screen.message());
		Game.no_errors();
	}
}
