/*
 * Checks quest_manager in the Restaurant scene. A quest is offered, talked through and accepted,
 * which stores its id in game_state[4]. Checking a met quest then pays its reward and advances the
 * stage in game_state[0]. Companion requests use game_state[5] and quest_counter[4] and [5].
 * talk_through clears the story flags that block further input. A skipped video leaves the quest
 * open, and the final quest loads the ending.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>quest_manager: the tutorial's quests, bosses, a companion's request, the video and the ending.</summary>
public class QuestTests
{
	/// <summary>Taps until the talk ends.</summary>
	static void talk_through()
	{
		// Taps every 0.1 seconds while either story flag is set, at most 20 times, so a stuck talk
		// cannot loop forever.
		for (int i = 0; i < 20 && (game_manager.story_now || game_manager.friend_story_now); i++) Game.play("tap", "wait 0.1");
	}

	[Fact]
	public void the_guides_first_tap_offers_quest_0_and_its_accept_button_takes_it()
	{
		Game.scene("Restaurant");
		Assert.NotNull(GameObject.Find("main_quest_alert"));
		Game.play("tap");
		Assert.Equal("ミリン：", Game.text("TalkManager/talk_name1"));
		talk_through();
		Assert.Equal("はじめての採集", Game.text("QuestManager/quest_title"));
		Assert.Equal("進行状況 0/1", Game.text("QuestManager/quest_progress"));
		Game.play("send QuestManager quest_accept");
		// Accepting quest 0 stores 0 as the current quest.
		Assert.Equal(0, game_manager.game_state[4]);
		Assert.Equal("クエスト「はじめての採集」を受注しました。", Screen.message());
		Game.play("tap", "tap");
		Assert.Equal("下のパネルから出発ボタンをタップして下さい。", Screen.message());
	}

	[Fact]
	public void an_unmet_quest_shows_what_is_needed_and_a_met_one_clears_with_its_reward()
	{
		Game.scene("Restaurant");
		game_manager.game_state[0] = 4;
		// Quest 4 needs five of food 24; with three held, progress reads 3/5 and the video button
		// is offered.
		game_manager.game_state[4] = 4;
		game_manager.have_foods[24] = 3;
		Game.play("send QuestManager quest_check");
		Assert.Equal("進行状況 3/5", Game.text("QuestManager/quest_progress"));
		Assert.NotNull(GameObject.Find("QuestManager/movie_button"));
		game_manager.have_foods[24] = 5;
		Game.play("send QuestManager alert_clear_check");
		Assert.NotNull(GameObject.Find("main_quest_alert"));
		Game.play("send QuestManager quest_check");
		talk_through();
		// Clearing moves the stage from 4 to 5 and sets the current quest to 999.
		Assert.Equal(new[] { 5, 999 }, new[] { game_manager.game_state[0], game_manager.game_state[4] });
		Assert.Equal(1, game_manager.member_slect[1]);
		Assert.Equal(2, game_manager.can_stratum[1]);
		Assert.Null(GameObject.Find("quest_panel"));
	}

	[Fact]
	public void maid_quests_hire_into_the_first_free_slot_and_one_of_two_maids_can_be_dismissed()
	{
		Game.scene("Restaurant");
		game_manager.game_state[0] = 2;
		game_manager.game_state[4] = 2;
		Game.play("send QuestManager quest_check");
		talk_through();
		Assert.Equal(1, game_manager.workers_rank[0]);
		Assert.Single(game_manager.workers);
		Assert.NotNull(GameObject.Find("Canvas/MainPanel/FieldPanel/Meido1"));
		Game.play("send OperationManager open_operation_panel");
		Assert.Equal("従業員　1 / 1 人", Game.text("OperationManager/worker_num"));

		// A later maid reward takes the next slot, and one of two maids can be dismissed.
		Game.play("send OperationManager close_opr_panel");
		// The existing maid gets a recipe entry, which must survive the later hire and dismissal.
		game_manager.workers[0].Add(new[] { 0, 4, 1 });
		game_manager.rest_size = 3;
		game_manager.game_state[0] = 10;
		game_manager.game_state[4] = 36;
		game_manager.allcoming = 50;
		Game.play("send QuestManager quest_check");
		talk_through();
		// The new maid takes slot 1 at rank 3; slot 2 stays at 999.
		Assert.Equal(new[] { 1, 3, 999 }, game_manager.workers_rank);
		Assert.Equal(new[] { 0, 4, 1 }, game_manager.workers[0][0]);
		Assert.Empty(game_manager.workers[1]);
		Game.play("send OperationManager open_operation_panel", "click OperationManager/worker2");
		Assert.Equal("従業員　2 / 2 人", Game.text("OperationManager/worker_num"));
		Assert.Equal("セットレシピ　\n0/2", Game.text("worker_panel/NowSet").Replace("\r", ""));
		Game.play("click OperationManager/worker_panel_decision", "click fire_panel/YES");
		// Dismissing the second maid sets slot 1 back to 999 and drops its worker list, leaving
		// the first maid's entry alone.
		Assert.Equal(new[] { 1, 999, 999 }, game_manager.workers_rank);
		Assert.Equal(new[] { 0, 4, 1 }, Assert.Single(game_manager.workers)[0]);
	}

	[Fact]
	public void each_kind_of_reward_lands_where_the_game_reads_it()
	{
		Game.scene("Restaurant");
		// Stages pair with quest ids by index: 0 with 0, 1 with 1, 3 with 3, 7 with 19, 9 with 28.
		// Each pass resets the counters and stock so that the quest's condition holds.
		int[] stages = { 0, 1, 3, 7, 9 };
		foreach (int stage in stages)
		{
			game_manager.game_state[0] = stage;
			game_manager.game_state[4] = new[] { 0, 1, 3, 19, 28 }[System.Array.IndexOf(stages, stage)];
			game_manager.quest_counter[2] = 0;
			PlayerPrefs.SetInt("first_game", 1);
			game_manager.can_recipe[0] = 1;
			game_manager.allcoming = 3;
			game_manager.golds = 1000;
			game_manager.have_foods[10] = 3;
			Game.play("send QuestManager quest_check");
			talk_through();
		}
		// None of these rewards changes golds, which stay at 1000.
		Assert.Equal(1000 + 0, game_manager.golds);
		// The stamina, stamina maximum and game_state[3] rewards leave 35, 35 and 70.
		Assert.Equal(new[] { 35, 35, 70 }, new[] { game_manager.game_state[1], game_manager.game_state[2], game_manager.game_state[3] });
		Assert.Equal(74, game_manager.game_state[5]);
		Assert.Equal(5, game_manager.member_slect[5]);
		Assert.Equal(3, game_manager.rest_size);
		Assert.NotNull(GameObject.Find("friend_quest_alert"));
	}

	[Fact]
	public void a_boss_quest_names_its_floor_and_clears_once_the_boss_is_won()
	{
		Game.scene("Restaurant");
		// At stage 6 the boss quest is offered and accepted: quest 11, floor 22 in
		// quest_counter[1], and no boss win yet.
		game_manager.game_state[0] = 6;
		Game.play("send QuestManager quest_check");
		talk_through();
		Game.play("send QuestManager quest_accept");
		Assert.Equal(new[] { 11, 22, 0 }, new[] { game_manager.game_state[4], game_manager.quest_counter[1], game_manager.quest_counter[2] });
		game_manager.quest_counter[2] = 1;
		Game.play("send QuestManager quest_check");
		talk_through();
		// Winning the boss, quest_counter[2] = 1, opens the next stratum.
		Assert.Equal(3, game_manager.can_stratum[2]);
	}

	[Fact]
	public void a_companions_request_is_talked_over_taken_and_cleared_after_its_boss()
	{
		Game.scene("Restaurant");
		// 74 is the companion request that the reward quests leave in game_state[5].
		game_manager.game_state[5] = 74;
		Game.play("send QuestManager friend_quest_check");
		Assert.Equal("ガルド：", Game.text("TalkManager/talk_name1"));
		talk_through();
		Assert.Equal("ガルドの頼み", Game.text("QuestManager/quest_title"));
		Game.play("send QuestManager quest_accept");
		// Accepting sets quest_counter[4] to 21; the boss win goes in quest_counter[5].
		Assert.Equal(21, game_manager.quest_counter[4]);
		game_manager.quest_counter[5] = 1;
		Game.play("send QuestManager alert_clear_check", "send QuestManager friend_quest_check");
		talk_through();
		Assert.Equal(999, game_manager.game_state[5]);
		// The clear pays out, and both golds and the money label read 800.
		Assert.Equal(800, game_manager.golds);
		Assert.Equal("所持金 : 800R", Game.text("OperationManager/Money_text"));
		Assert.Null(GameObject.Find("friend_quest_alert"));
	}

	[Fact]
	public void a_full_video_clears_the_quest_and_a_skipped_one_does_not()
	{
		Game.scene("Restaurant");
		game_manager.game_state[0] = 7;
		game_manager.game_state[4] = 19;
		Game.play("send QuestManager quest_check");
		Advertisement.next_result = ShowResult.Skipped;
		// A skipped video keeps quest 19 open; the second, full video clears it.
		Game.play("send QuestManager quest_movie_start");
		Assert.Equal(19, game_manager.game_state[4]);
		Game.play("send QuestManager quest_movie_start");
		talk_through();
		Assert.Equal(new[] { 8, 999 }, new[] { game_manager.game_state[0], game_manager.game_state[4] });
		Assert.Equal(70, game_manager.game_state[3]);
	}

	[Fact]
	public void the_last_quest_loads_the_ending()
	{
		Game.scene("Restaurant");
		// Stage 16 with quest 70 is the last quest; clearing it loads "ending" after 2.1 seconds
		// and moves the stage to 17.
		game_manager.game_state[0] = 16;
		game_manager.game_state[4] = 70;
		Game.play("send QuestManager quest_check");
		talk_through();
		Game.play("wait 2.1");
		Assert.Contains("ending", Engine.loaded_scenes);
		Assert.Equal(17, game_manager.game_state[0]);
		Game.no_errors();
	}
}
