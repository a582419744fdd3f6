/*
 * Tests of the restaurant in play: hiring state, maids holding and giving back dish sets,
 * customers paid per served dish, dismissals, food panels, tapped slimes, the daily and tweet
 * bonuses and guide hints. Each test rebuilds the scene, writes game_manager fields straight in,
 * drives it with Game.play commands, and then reads back game_manager, on-screen text and scene
 * objects. Most tests start from the shop helper, and gold checks assume 300 at the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The shop: maids, dish sets, customers, slimes, bonuses and the guide.</summary>
public class ShopTests
{
	/// <summary>The restaurant at stage 3 with one maid of the given rank (no sets) and tea developed, its tables changed as given.</summary>
	static void shop(int rank = 1, Func<string, string, string> tables = null)
	{
		// The game_manager writes below come after the scene load, and the optional tables
		// function changes the scene's data tables before anything reads them.
		Game.scene("Restaurant", tables);
		// game_state indexes 0 and 4 are both set to the stage; the guide test sets them in pairs
		// as well.
		game_manager.game_state[0] = 3;
		game_manager.game_state[4] = 3;
		game_manager.workers_rank[0] = rank;
		game_manager.workers_personality[0] = 0;
		// Maid 0 starts with no sets; every set is an int[3] whose middle entry is the count she
		// holds.
		game_manager.workers.Add(new List<int[]>());
		game_manager.can_recipe[0] = 1;
		game_manager.have_foods[69] = 30;
		game_manager.have_foods[87] = 30;
		// This is sent last so the worker display is rebuilt from the rank, personality and set
		// list written above.
		Game.play("send OperationManager reset_worker_pop");
	}

	[Fact]
	public void the_operation_panel_opens_from_stage_3()
	{
		Game.scene("Restaurant");
		Game.play("send OperationManager open_operation_panel");
		// Before shop() there is no hired maid, so the panel refuses to open and shows this
		// message.
		Assert.Equal("従業員を雇用するまでお店パネルは開けません。", Screen.message());
		shop();
		Game.play("send OperationManager open_operation_panel");
		Assert.Equal("従業員　1 / 1 人", Game.text("OperationManager/worker_num"));
		Assert.Equal("見習いメイド", Game.text("operation_panel/Worker1/name"));
	}

	[Fact]
	public void a_maid_takes_a_dish_set_is_supplied_to_her_rank_limit_and_gives_it_back()
	{
		shop();
		Game.play("click Meido1/meido", "click worker_recipe_content/1", "click worker_recipe_content/1.0");
		// Taking a set adds {0, 1, 1} for maid 0 and uses one unit of food 69, which drops from 30
		// to 29.
		Assert.Equal(new[] { 0, 1, 1 }, game_manager.workers[0][0]);
		Assert.Equal(29, game_manager.have_foods[69]);
		// Ten supplies from a count of 1 meet the rank-1 limit of 10, so at least one of them is
		// refused.
		for (int i = 0; i < 10; i++) Game.play("click worker_recipe_content/1.0.1.0/Supp");
		Assert.Equal(10, game_manager.workers[0][0][1]);
		Assert.Equal("これ以上持てません！", Screen.message());
		Game.play("click worker_recipe_content/1.0.1.0/Del");
		// Del removes the set and gives its food back, so stock returns to 30.
		Assert.Empty(game_manager.workers[0]);
		Assert.Equal(30, game_manager.have_foods[69]);
	}

	[Fact]
	public void supply_needs_materials_and_a_higher_rank_holds_more()
	{
		shop(2);
		// The set starts at 10, the rank-1 cap, so reaching 11 shows that rank 2 holds more.
		game_manager.workers[0].Add(new[] { 0, 10, 1 });
		Game.play("send OperationManager sup_workers_recipe 1.0.1.0");
		Assert.Equal(11, game_manager.workers[0][0][1]);
		// With food 87 at zero the supply is refused and the count stays at 11.
		game_manager.have_foods[87] = 0;
		Game.play("send OperationManager sup_workers_recipe 1.0.1.0");
		Assert.Equal("素材が足りません。", Screen.message());
		Assert.Equal(11, game_manager.workers[0][0][1]);
	}

	[Fact]
	public void customers_counted_over_time_are_served_one_per_25_seconds()
	{
		shop();
		game_manager.workers[0].Add(new[] { 0, 5, 1 });
		Game.play("send OperationManager count_recipe_and_bgm");
		// Moving the last customer time back 60 s gives 2 customers at one per 25 s (60 / 25
		// rounded down). Each takes one dish, so the count goes 5 → 3, and gold goes 300 → 360, 30
		// per dish.
		game_manager.custmer_datetime = DateTime.Now.AddSeconds(-60);
		Game.play("wait 0.1");
		Assert.Equal("2人のお客さんがやってきました。", Screen.message());
		Assert.Equal(2, game_manager.allcoming);
		Assert.Equal(3, game_manager.workers[0][0][1]);
		Assert.Equal(360, game_manager.golds);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void serving_takes_the_exact_rank_then_a_higher_one_and_removes_an_emptied_set(bool windows_lines)
	{
		// This runs twice, once with the scene tables passed through Game.windows_lines, to show
		// that serving works the same either way.
		shop(3, windows_lines ? Game.windows_lines : null);
		game_manager.workers[0].Add(new[] { 10, 5, 4 });
		game_manager.workers[0].Add(new[] { 0, 1, 1 });
		Game.play("send OperationManager count_recipe_and_bgm");
		// 26 s covers exactly one 25 s customer. The first one empties the {0, 1, 1} set, and that
		// set is then removed from the list.
		game_manager.custmer_datetime = DateTime.Now.AddSeconds(-26);
		Game.play("wait 0.02");
		Assert.Single(game_manager.workers[0]);
		Assert.Equal(new[] { 10, 5, 4 }, game_manager.workers[0][0]);
		game_manager.custmer_datetime = DateTime.Now.AddSeconds(-26);
		Game.play("wait 0.02");
		// The second customer takes one from the other set (5 → 4). Gold is 300 + 30 for the first
		// dish + 90 for this one, and satisfaction counts 1.
		Assert.Equal(new[] { 10, 4, 4 }, game_manager.workers[0][0]);
		Assert.Equal(1, game_manager.custmer_satisfaction);
		Assert.Equal(300 + 30 + 90, game_manager.golds);
	}

	[Fact]
	public void a_walking_customer_greets_orders_and_leaves_and_the_next_one_comes()
	{
		shop();
		game_manager.workers[0].Add(new[] { 0, 3, 1 });
		// After the panel closes, a walking customer appears within 1.6 s.
		Game.play("send OperationManager close_worker_panel", "wait 1.6");
		Assert.NotNull(GameObject.Find("CustmerWalk"));
		Game.play("wait 3.6");
		// The greeting is picked from a fixed set of lines, so the test accepts any of them.
		Assert.Contains(Game.text("greeting"), new[] { "おかえりなさいませご主人様。", "ご主人様、本日は何になさいますか？", "ご主人様、お砂糖は何杯入れますか？", "美味しくなぁーれ。", "ご主人様、お飲み物はいかがいたしますか？", "おかえりなさいませー", "おかえりなさいませ！", "ご一緒にオムライスはいかがですか？", "元気になるおまじなぁーい。", "ご主人様、ダンジョンはいかがでしたか？" });
		// The emote steps are sent by hand in order. The customer is counted and one dish is taken
		// (3 → 2) by the time buck_home runs.
		Game.play("send CustmerWalk popup_emo", "send CustmerWalk next_emo", "send CustmerWalk third_emo", "send CustmerWalk fourth_emo", "send CustmerWalk buck_home");
		Assert.Equal(1, game_manager.allcoming);
		Assert.Equal(2, game_manager.workers[0][0][1]);
		Game.play("send CustmerWalk del_this", "wait 0.1");
		Assert.Null(GameObject.Find("CustmerWalk"));
		// Once the walker is deleted, the next one comes within another 1.6 s.
		Game.play("wait 1.6");
		Assert.NotNull(GameObject.Find("CustmerWalk"));
		// A set cannot be given back while its maid is serving.
		Game.play("send OperationManager del_workers_recipe 1.0.1.0");
		Assert.Equal("接客中です！", Screen.message());
		Game.no_errors();
	}

	[Fact]
	public void dismissal_needs_two_maids_and_compacts_the_rest_forward()
	{
		shop();
		// With one maid, firing is refused.
		Game.play("send OperationManager fire_worker 1");
		Assert.Equal("1人はメイドが必要です！", Screen.message());
		game_manager.workers_rank[1] = 2;
		game_manager.workers_personality[1] = 3;
		game_manager.workers.Add(new List<int[]> { new[] { 0, 4, 1 } });
		game_manager.workers_rank[2] = 5;
		game_manager.workers_personality[2] = 6;
		game_manager.workers.Add(new List<int[]>());
		// Firing maid 2 (index 1) moves maid 3's rank 5 and personality 6 forward into slot 1 and
		// fills the freed last slot with 999. Her set {0, 4, 1} goes back to stock, 30 + 4 = 34.
		Game.play("send OperationManager reset_worker_pop", "send OperationManager fire_worker 2", "click fire_panel/YES");
		Assert.Equal(new[] { 1, 5, 999 }, game_manager.workers_rank);
		Assert.Equal(new[] { 0, 6, 999 }, game_manager.workers_personality);
		Assert.Equal(2, game_manager.workers.Count);
		Assert.Equal(34, game_manager.have_foods[69]);
		Assert.NotNull(GameObject.Find("Meido2"));
		Assert.Null(GameObject.Find("Meido3"));
	}

	[Fact]
	public void the_food_panel_lists_what_is_held_and_a_dish_shows_its_detail()
	{
		shop();
		game_manager.have_foods[0] = 2;
		Game.play("send RestManager have_food_panel_open", "click battle_food_content/0");
		// Holding 2 of food 0 lists it, and tapping it shows its technique and its price of 30.
		Assert.Equal("[煮る] 販売価格30R", Game.text("OperationManager/have_food_detail_panel_technique"));
		Game.play("send OperationManager collect_recipe_panel_open");
		// Only one food is held, so the completion count is 1 of 68.
		Assert.Equal("コンプリート率 : 1/68", Game.text("OperationManager/have_food_panel_limit"));
		game_manager.collect_mat[1] = 1;
		Game.play("send OperationManager collect_mate_panel_open");
		// With collect_mat[1] set, the material panel lists entry 69 under this name.
		Assert.Equal("茶葉", Game.text("battle_food_content/69"));
	}

	[Fact]
	public void a_tapped_slime_pays_gold_when_its_death_ends()
	{
		// Slime points are placed at random, so the scene is reloaded up to 30 times until one
		// exists.
		for (int tries = 0; tries < 30; tries++)
		{
			Game.scene("Restaurant");
			var points = GameObject.FindGameObjectsWithTag("slime_point");
			if (points.Length == 0) continue;
			string slime = points[0].name + "/" + points[0].GetComponent<slime_point_script>().slime.name;
			// The slime's name is its type number, which indexes the reward table used below.
			int cc = int.Parse(points[0].GetComponent<slime_point_script>().slime.name);
			Game.play("click " + slime);
			// A tap only starts the death animation; the gold is paid when death_this_slime runs,
			// and then the point is removed.
			Assert.Contains("death", GameObject.Find(slime).GetComponent<Animator>().triggers);
			Game.play("send " + slime + " death_this_slime");
			Assert.Equal(300 + new[] { 5, 10, 15, 30, 50, 100, 0 }[cc], game_manager.golds);
			Assert.Null(GameObject.Find(points[0].name));
			return;
		}
		Assert.Fail("no slime came in 30 tries");
	}

	[Fact]
	public void the_daily_bonus_gives_its_food_once_a_day_and_the_tweet_bonus_100_gold()
	{
		// This starts from fresh save data so the bonus panel shows when the scene loads at stage
		// 5.
		Game.fresh();
		game_manager.game_state[0] = 5;
		Engine.load_scene_now("Restaurant");
		Engine.frame();
		Assert.NotNull(GameObject.Find("bonus_panel"));
		Game.play("send LbonusManager get_bonus");
		Assert.Null(GameObject.Find("bonus_panel"));
		// Claiming stores today's day of month, so reloading the scene the same day does not show
		// the panel again.
		Assert.Equal(DateTime.Now.Day, game_manager.bonus_day);
		Assert.EndsWith("を10個手に入れた。", Screen.message());
		Game.play("scene Restaurant");
		Assert.Null(GameObject.Find("bonus_panel"));
		Game.play("send TweetManager twe_open", "send TweetManager try_tweet", "send TweetManager twe_close");
		// The tweet bonus adds 100 to the 300 at the start.
		Assert.Equal(400, game_manager.golds);
	}

	[Fact]
	public void the_guide_hints_each_tutorial_stage_on_taps()
	{
		Game.scene("Restaurant");
		game_manager.game_state[0] = 1;
		game_manager.game_state[4] = 1;
		// At stage 1 the first tap shows the first hint, and two more taps move on to the next
		// one.
		Game.play("tap");
		Assert.Equal("下のパネルから料理ボタンをタップして下さい。", Screen.message());
		Game.play("tap", "tap");
		Assert.StartsWith("[料理パネル]>[煮るパネル]", Screen.message());
		game_manager.game_state[0] = 4;
		game_manager.game_state[4] = 4;
		// first_guide_get moves the guide to its stage 4 hint.
		Game.play("send GuideManager first_guide_get", "tap");
		Assert.StartsWith("切りりんごを5個以上製作して", Screen.message());
	}
}
