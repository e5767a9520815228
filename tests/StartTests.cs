/*
 * Two tests drive the game through TestHost: one counts what a frame draws at the main menu and in
 * play, the other checks that sound levels follow the options and the music follows the game.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void EveryFrameDrawsTheUIAndInPlayTheWorld()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		// The Graphics counters are static and only grow, so the test reads them before the frame
		// and checks the difference.
		int meshes = Graphics.meshes_drawn;
		int quads = Graphics.quads_drawn;
		host.Frame();
		Assert.Equal(meshes + 6, Graphics.meshes_drawn);
		Assert.True(Graphics.quads_drawn - quads > 100);	// the main menu's text and buttons
		Assert.Equal(0, g.url_add.num_quads);

		Host play = TestHost.StartGame(0);
		Assert.True(play.game.url_add.num_quads >= 2);	// the player
		Assert.Equal(4, play.game.url_base.num_quads);	// the arena's borders
		Assert.True(play.game.url_rr.num_quads == 2);	// the stick
	}

	[Fact]
	public void SoundFollowsTheOptionsAndTheMusicTheGame()
	{
		Host host = TestHost.Start();
		UnityAudioLayer audio = host.game.audio;
		Assert.True(audio.music_source.isPlaying);
		Assert.Equal("MENU", audio.music_source.clip.name);

		AudioSource select = audio.fx_sources[(int)SoundEffect.ui_select];
		host.Tap(910, 660);	// OPTIONS
		host.Wait(30);
		host.Tap(840, 140);	// SOUND EFFECTS 4: its cue at that level
		Assert.Equal("ui_select", select.last_one_shot.name);
		// At level 4 the expected volume is 0.33 × 4 − 0.1 = 1.22, compared to three decimal
		// places.
		Assert.Equal(0.33f * 4 - 0.1f, select.last_one_shot_volume, 3);
		// Cleared so the next assertion shows that level 0 plays no cue at all.
		select.last_one_shot = null;
		host.Tap(840, 140);	// 0: none
		Assert.Null(select.last_one_shot);
		// Like the sound effects, two taps take music to 4 and then 0, and at 0 it stops playing.
		host.Tap(840, 210);	// MUSIC 4, then 0
		host.Tap(840, 210);
		Assert.False(audio.music_source.isPlaying);

		// A new host on a fresh data folder, started in Waves mode.
		Host play = TestHost.StartGame(0);
		audio = play.game.audio;
		Assert.Equal("GAMEPLAY1", audio.music_source.clip.name);
		play.game.player_manager.player[0].ApplyDamage(Vector2.zero, Vector2.zero, false);
		play.Wait(60);
		Assert.True(audio.music_filter.cutoffFrequency < 10000f);	// the death muffles the music
	}
}
