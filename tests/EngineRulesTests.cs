/*
 * Checks timed engine rules through game_manager, GameManager, SoundManager and FadeManager, using
 * opening_movie as a plain host scene. Stamina in game_state[1] recovers one a minute up to
 * game_state[2], and change_str_time toggles a doubled rate. first_date_get adds the stamina
 * earned while away. Muting drops sounds, and unmuting resumes the last requested music. LoadLevel
 * waits its interval before loading.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The build issue's rules: stamina, sound and scene loading.</summary>
public class EngineRulesTests
{
	[Fact]
	public void stamina_recovers_one_a_minute_up_to_its_maximum()
	{
		Game.scene("opening_movie");
		game_manager.game_state[1] = 28;
		game_manager.game_state[2] = 30;
		Game.play("wait 61");
		// 61 seconds give one point, 28 to 29; 120 more seconds stop at 30, not 32.
		Assert.Equal(29, game_manager.game_state[1]);
		Game.play("wait 120");
		Assert.Equal(30, game_manager.game_state[1]);
	}

	[Fact]
	public void resting_doubles_stamina_speed_until_sent_again()
	{
		Game.scene("opening_movie");
		game_manager.game_state[1] = 0;
		// The first send doubles the rate: 0 becomes 2 in 61 seconds. The second send restores one
		// a minute, so 2 becomes 3.
		Game.play("send GameManager change_str_time", "wait 61");
		Assert.Equal(2, game_manager.game_state[1]);
		Game.play("send GameManager change_str_time", "wait 61");
		Assert.Equal(3, game_manager.game_state[1]);
	}

	[Fact]
	public void first_date_get_adds_the_stamina_recovered_while_away()
	{
		Game.scene("opening_movie");
		game_manager.game_state[1] = 5;
		game_manager.stamina_datetime = DateTime.Now.AddMinutes(-10.5);
		Game.play("send GameManager first_date_get");
		// 10.5 minutes away adds 10 whole points, 5 to 15. The second call adds nothing, so the
		// first call used up the time away.
		Assert.Equal(15, game_manager.game_state[1]);
		Game.play("send GameManager first_date_get");
		Assert.Equal(15, game_manager.game_state[1]);
	}

	[Fact]
	public void nothing_plays_while_muted_and_the_last_music_comes_back_with_the_sound()
	{
		Game.fresh();
		string heard = Game.play("wait 0.02");
		var out_text = new System.IO.StringWriter();
		var old = Console.Out;
		// Console output is captured because the played sounds are written there as "sound:"
		// lines.
		Console.SetOut(out_text);
		SoundManager.Instance.PlaySE(3);
		SoundManager.Instance.PlayBGM(4);
		game_manager.sound_mute = true;
		SoundManager.Instance.PlaySE(5);
		SoundManager.Instance.PlayBGM(6);
		Engine.frame();
		game_manager.sound_mute = false;
		Engine.frame();
		Console.SetOut(old);
		// SE 5 requested while muted is never played. BGM 6, the last music requested while muted,
		// starts on unmute; BGM 4 does not come back.
		Assert.Equal("sound: SE/3\nsound: BGM/4 (loop)\nsound: BGM/6 (loop)\n", out_text.ToString().Replace("\r", ""));
	}

	[Fact]
	public void load_level_loads_the_scene_after_its_interval()
	{
		Game.scene("opening_movie");
		Engine.loaded_scenes.Clear();
		FadeManager.Instance.LoadLevel("opening_movie", 2f);
		Game.play("wait 1.9");
		// At 1.9 of the 2-second interval nothing is loaded yet; by 2.1 the scene is loaded once.
		Assert.Empty(Engine.loaded_scenes);
		Game.play("wait 0.2");
		Assert.Equal(new[] { "opening_movie" }, Engine.loaded_scenes);
	}
}
