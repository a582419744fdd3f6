/*
 * Tests that drive the opening story through its text, arrival line and talk scenes until the
 * movie scene loads, and the ending maps through to FIN and back to the restaurant. The opening
 * test runs with both plain and windows_lines tables.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The opening and ending stories and the credits.</summary>
public class StoryTests
{
	/// <summary>
	/// True only when the walker exists and its Animator has received the "atk" trigger.
	/// </summary>
	static bool attacked(string walker) { var go = GameObject.Find(walker); return go != null && go.GetComponent<Animator>().triggers.Contains("atk"); }

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void the_opening_runs_from_its_first_tap_to_the_credits(bool windows_lines)
	{
		Game.scene("opening", windows_lines ? Game.windows_lines : null);
		// A tap starts the story, and the 15 s wait lets its text finish showing.
		Game.play("tap", "wait 15");
		Assert.EndsWith("一つの奇策を採用する事にした。", Game.text("story_panel/story_text"));
		Game.play("tap", "tap");
		Assert.False(GameObject.Find("story_panel") != null);
		Assert.Equal("バーネット様がご到着なさいました！", Game.text("single_word_panel/word_text"));
		Game.play("wait 3.7");
		Assert.Null(GameObject.Find("single_word_panel"));
		bool sent = false;
		// The talk scenes are tapped through once per second, up to 60 times, until opening_movie
		// loads. Nigella's message is sent once, the first time she attacks.
		for (int i = 0; i < 60 && !Engine.loaded_scenes.Contains("opening_movie"); i++)
		{
			Game.play("tap", "wait 1");
			if (!sent && attacked("Nigella"))
			{
				Game.play("send Nigella/explorer opening_send_m");
				Assert.Equal("ニゲラ：", Game.text("talk_panel1/talk_name1"));
				sent = true;
			}
			// For the first four taps a talk panel must be on screen.
			if (i < 4) Assert.True(GameObject.Find("talk_panel1") != null || GameObject.Find("talk_panel2") != null);
		}
		Assert.True(sent);
		Assert.Contains("opening_movie", Engine.loaded_scenes);
		Game.no_errors();
	}

	[Fact]
	public void the_ending_credits_end_on_fin_and_go_back_to_the_restaurant()
	{
		Game.scene("opening_movie");
		// Stage 16 is written and the scene is then reloaded, so it starts at the ending.
		game_manager.game_state[0] = 16;
		Game.play("scene opening_movie");
		for (int map = 1; map <= 4; map++)
		{
			Game.play("send mapimage" + map + " push_event1");
			if (map == 1) Assert.Equal("ALMEVIK", Game.text("MovieManager/body_text"));
			Game.play("send mapimage" + map + " push_event2");
			// Maps 1 to 3 move on to the next map; map 4 ends on FIN.
			if (map < 4) Game.play("send mapimage" + map + " change_map");
		}
		Assert.Equal("FIN", Game.text("MovieManager/body_text"));
		Game.play("send mapimage4 move_character", "tap");
		Assert.NotNull(GameObject.Find("back_panel"));
		// The list is cleared so that only the scene loaded by return_rest is left.
		Engine.loaded_scenes.Clear();
		Game.play("send MovieManager return_rest", "wait 2.1");
		Assert.Equal(new[] { "Restaurant" }, Engine.loaded_scenes);
		Game.no_errors();
	}
}
