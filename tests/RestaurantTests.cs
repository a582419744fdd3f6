/*
 * Checks the Restaurant's panels through RestManager and ItemManager sends. Recipe development
 * consumes materials and rolls for success, and the cooking technique's exp levels it up.
 * Departure needs 6 stamina. Hiring fills member slots. The status and settings panels show and
 * change game_manager's values.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The restaurant's cooking, departure, companion and settings panels.</summary>
public class RestaurantTests
{
	[Fact]
	public void developing_tea_takes_its_materials_and_then_it_can_be_cooked()
	{
		Game.scene("Restaurant");
		game_manager.have_foods[69] = 2;
		game_manager.have_foods[87] = 2;
		// Recipe 0, tea, uses one each of foods 69 and 87; the result shows after 2.6 seconds.
		Game.play("send RestManager cook_panel_open", "send RestManager simmer_teck_choice", "click recipe_content/0", "send ItemManager enforcement_it", "wait 2.6");
		Assert.Equal(1, game_manager.can_recipe[0]);
		Assert.Equal("開発に成功しました。", Screen.message());
		Assert.Equal(new[] { 1, 1 }, new[] { game_manager.have_foods[69], game_manager.have_foods[87] });
		Assert.Equal("所持数:1個", Game.text("enf_panel/SuccessRate"));
		// Cooking uses the last 69, and have_foods[0] reaches 2.
		Game.play("send ItemManager cooking_it", "wait 1.6");
		Assert.Equal("お茶を作りました。", Screen.message());
		Assert.Equal(2, game_manager.have_foods[0]);
		Assert.Equal(0, game_manager.have_foods[69]);
		Game.no_errors();
	}

	[Fact]
	public void development_needs_every_material_and_two_of_the_first_for_recipes_2_and_3()
	{
		Game.scene("Restaurant");
		game_manager.have_foods[68] = 1;
		game_manager.have_foods[86] = 1;
		// Recipe 2 needs two of food 68, so with one held it is refused and nothing is taken.
		Game.play("send ItemManager recipe_check 2", "send ItemManager enforcement_it");
		Assert.Equal("素材が足りません。", Screen.message());
		Assert.Equal(1, game_manager.have_foods[68]);
		// With the second 68 held, development starts.
		game_manager.have_foods[68] = 2;
		Game.play("send ItemManager enforcement_it");
		Assert.Equal("焼きりんごのレシピを開発します。", Screen.message());
	}

	[Fact]
	public void a_failed_roll_still_takes_the_materials_and_leaves_the_recipe_undeveloped()
	{
		Game.scene("Restaurant");
		bool failed = false;
		// Success is random, so recipe 43 is retried up to 40 times until one roll fails. Every
		// try uses up food 99, whether it succeeds or fails.
		for (int i = 0; i < 40 && !failed; i++)
		{
			game_manager.have_foods[99] = 1;
			game_manager.have_foods[86] = 1;
			game_manager.can_recipe[43] = 0;
			Game.play("send ItemManager recipe_check 43", "send ItemManager enforcement_it", "wait 2.6", "wait 1");
			failed = Screen.message() == "開発に失敗しました。";
			Assert.Equal(0, game_manager.have_foods[99]);
		}
		Assert.True(failed);
		Assert.Equal(0, game_manager.can_recipe[43]);
	}

	[Fact]
	public void exp_levels_a_technique_up_and_stops_at_level_10()
	{
		Game.scene("Restaurant");
		game_manager.cook_exp[3] = 4;
		game_manager.have_foods[69] = 1;
		game_manager.have_foods[87] = 1;
		// Exp 4 plus one development reaches level 2 and resets exp to 0; the label then shows 0
		// of 20.
		Game.play("send ItemManager recipe_check 0", "send ItemManager enforcement_it");
		Assert.Equal(2, game_manager.cook_lv[3]);
		Assert.Equal(0, game_manager.cook_exp[3]);
		Assert.Equal("レシピ 0/14 煮るLV2 EXP0/20", Game.text("RestManager/cook_panel_exp"));
		game_manager.cook_lv[3] = 10;
		game_manager.have_foods[69] = 1;
		game_manager.have_foods[87] = 1;
		// The wait lets the earlier development finish. At level 10 a development adds no exp.
		Game.play("wait 3.6", "send ItemManager enforcement_it");
		Assert.Equal(0, game_manager.cook_exp[3]);
	}

	[Fact]
	public void departure_loads_the_dungeon_and_refuses_under_6_stamina()
	{
		Game.scene("Restaurant");
		// Five stamina is refused, since departure needs 6; with 6 the Main scene loads and
		// first_game becomes 1.
		game_manager.game_state[1] = 5;
		Game.play("send RestManager open_dep_panel", "send RestManager go_to_dungeon", "wait 3.1");
		Assert.Equal("スタミナが足りません。ダンジョンへ行くには6以上のスタミナが必要です。", Screen.message());
		Assert.DoesNotContain("Main", Engine.loaded_scenes);
		game_manager.game_state[1] = 6;
		Game.play("send RestManager go_to_dungeon", "wait 3.1");
		Assert.Contains("Main", Engine.loaded_scenes);
		Assert.Equal(1, PlayerPrefs.GetInt("first_game"));
	}

	[Fact]
	public void hiring_fills_the_first_slot_then_the_second_and_takes_the_price_and_a_third_is_refused()
	{
		Game.scene("Restaurant");
		game_manager.game_state[0] = 2;
		game_manager.member_slect[1] = 1;
		// 99 golds are too few to hire, and slot 0 stays at 999.
		game_manager.golds = 99;
		Game.play("send RestManager open_employ_panel", "send RestManager next_now_chara_choice", "send RestManager employ_him");
		Assert.Equal("お金が足りません。", Screen.message());
		Assert.Equal(999, game_manager.members[0]);
		game_manager.golds = 150;
		Game.play("send RestManager employ_him", "wait 1", "send RestManager next_now_chara_choice", "send RestManager employ_him");
		Assert.Equal(new[] { 1, 0 }, game_manager.members);
		// After both hires only 50 of the 150 remain.
		Assert.Equal(50, game_manager.golds);
		Assert.Equal("ガルド", Game.text("RestManager/buddy2_panel_name"));
		game_manager.member_slect[2] = 2;
		game_manager.golds = 1000;
		Game.play("wait 1", "send RestManager next_now_chara_choice", "send RestManager next_now_chara_choice", "send RestManager employ_him");
		// With both slots full the third hire is refused and no gold is taken.
		Assert.Equal(new[] { 1, 0 }, game_manager.members);
		Assert.Equal(1000, game_manager.golds);
	}

	[Fact]
	public void the_restaurants_tables_with_windows_lines_read_as_the_same_rows()
	{
		// Game.windows_lines rewrites every table the scene reads; the asserts check values from
		// three different tables.
		Game.scene("Restaurant", Game.windows_lines);
		game_manager.game_state[0] = 2;
		Game.play("send RestManager open_dep_panel");
		Assert.Equal("monsters/1", GameObject.Find("depature_panel/Monsters/Image2").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Game.play("send RestManager open_employ_panel", "send ItemManager recipe_check 2");
		Assert.Equal("剛腕", Game.text("RestManager/employ_panel_skill1"));
		Assert.Equal("焼きりんご", Game.text("enf_panel/Title"));
		Game.no_errors();
	}

	[Fact]
	public void the_status_panel_shows_each_member_and_dismissal_moves_the_second_up()
	{
		Game.scene("Restaurant");
		game_manager.members[0] = 0;
		game_manager.members[1] = 7;
		Game.play("send RestManager open_status_panel");
		Assert.Equal("バーネット", Game.text("RestManager/status_panel_name"));
		Game.play("send RestManager next_now_status_choice");
		Assert.Equal("親密度: 0", Game.text("RestManager/status_panel_friendship"));
		// Dismissing the player-slot companion moves 7 from the second slot into the first.
		Game.play("send RestManager dismissal_buddy");
		Assert.Equal(new[] { 7, 999 }, game_manager.members);
		Assert.Equal("ミリン", Game.text("RestManager/status_panel_name"));
	}

	[Fact]
	public void the_restaurant_keeps_its_banner_after_its_start()
	{
		Game.fresh();
		// The banner log line comes while the scene starts, and the banner is still shown
		// afterward.
		Assert.Contains("ad: banner banner shown", Game.play("scene Restaurant"));
		Assert.Equal("banner", Advertisement.Banner.shown_placement);
	}

	[Fact]
	public void settings_toggle_sound_and_cycle_battle_speed()
	{
		Game.scene("Restaurant");
		// Two battle_speed_change sends land on SLOW. sound_change mutes, and the next call
		// unmutes and resumes BGM 5.
		Game.play("send RestManager open_setting_panel", "send RestManager sound_change", "send RestManager battle_speed_change", "send RestManager battle_speed_change");
		Assert.True(game_manager.sound_mute);
		Assert.Equal("SOUND : OFF", Game.text("RestManager/setting_sound"));
		Assert.Equal("BATTLE SPEED : SLOW", Game.text("RestManager/setting_speed"));
		Assert.Equal("仲間の数 : 1/9", Game.text("RestManager/setting_friends"));
		Assert.Contains("sound: BGM/5 (loop)", Game.play("send RestManager sound_change"));
	}
}
