/*
 * Checks text_manager's message window and data_manager's save, load, quit and clear. Game.restart
 * starts a new run that reads the saved file. This shows which values survive a save, a quit or a
 * clear, and which ones a new run resets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>text_manager's window and data_manager's saves.</summary>
public class SaveAndMessageTests
{
	[Fact]
	public void message_pop_shows_the_text_and_an_empty_one_clears_it()
	{
		Game.scene("Main");
		Game.play("send TextManager message_pop こんにちは");
		Assert.Equal("こんにちは", Game.text("TextManager/message_text"));
		Game.play("send TextManager item_pop お茶");
		Assert.Equal("お茶を手に入れた。", Game.text("TextManager/message_text"));
		// SendMessage passes the empty string straight to message_pop, and the empty argument
		// clears the text.
		GameObject.Find("TextManager").SendMessage("message_pop", "");
		Assert.Equal("", Game.text("TextManager/message_text"));
	}

	[Fact]
	public void a_save_is_read_back_whole_by_a_later_run()
	{
		Game.scene("opening_movie");
		var when = new DateTime(2026, 1, 2, 3, 4, 5);
		game_manager.golds = 1234;
		game_manager.have_foods[87] = 9;
		game_manager.player[10] = 77;
		game_manager.have_equip_box.Add(new[] { 3, 1 });
		game_manager.workers.Add(new List<int[]> { new[] { 0, 4, 1 } });
		game_manager.custmer_datetime = when;
		game_manager.sound_mute = true;
		game_manager.now_event = true;
		Game.play("send DataManager data_save");

		// A fresh run must call save_data_set before the saved values come back.
		Game.restart("opening_movie");
		Game.play("send DataManager save_data_set");

		Assert.Equal(1234, game_manager.golds);
		Assert.Equal(9, game_manager.have_foods[87]);
		Assert.Equal(77, game_manager.player[10]);
		// After loading, buddys[8] is the same array as player, not a copy.
		Assert.Same(game_manager.player, game_manager.buddys[8]);
		Assert.Equal(new[] { 3, 1 }, game_manager.have_equip_box[0]);
		Assert.Equal(new[] { 0, 4, 1 }, game_manager.workers[0][0]);
		Assert.Equal(when, game_manager.custmer_datetime);
		Assert.True(game_manager.sound_mute);
		// now_event is saved as true but comes back false.
		Assert.False(game_manager.now_event);
	}

	[Fact]
	public void a_change_with_no_save_of_its_own_is_kept_when_the_game_quits_but_an_unread_save_is_not_overwritten()
	{
		Game.scene("Restaurant");
		// The mute has no save of its own; the quit must keep it.
		Game.play("send RestManager sound_change");
		Engine.quit();
		Game.restart("opening_movie");
		game_manager.golds = 5;
		// This run never read the save, so its golds of 5 are not written at quit, and the next
		// run loads 300.
		Engine.quit();
		Game.restart("first");
		Game.play("wait 1.1");
		Assert.True(game_manager.sound_mute);
		Assert.Equal(300, game_manager.golds);
	}

	[Fact]
	public void the_data_clear_deletes_the_save_and_ends_the_game_and_the_next_start_is_a_new_one()
	{
		Game.scene("Restaurant");
		game_manager.golds = 5000;
		PlayerPrefs.SetInt("first_game", 1);
		// The clear deletes the save and quits, so the next start is a new game despite first_game
		// having been 1.
		Game.play("send DataManager data_save", "send RestManager data_clear_agree_check", "send DataManager data_clear");
		Assert.True(Engine.has_quit);
		Game.restart("first");
		Game.play("wait 1.1");
		Assert.Equal(new[] { "first", "opening" }, Engine.loaded_scenes);
		Assert.Equal(300, game_manager.golds);
	}

	[Fact]
	public void first_data_load_goes_to_the_opening_then_once_a_trip_is_made_to_the_restaurant()
	{
		Game.scene("first");
		Game.play("wait 1.1");
		Assert.Equal(new[] { "first", "opening" }, Engine.loaded_scenes);

		// With first_game at 1 the first scene goes to the Restaurant instead of the opening.
		PlayerPrefs.SetInt("first_game", 1);
		Engine.loaded_scenes.Clear();
		Game.play("scene first", "wait 1.1");
		Assert.Equal(new[] { "first", "Restaurant" }, Engine.loaded_scenes);
	}
}
