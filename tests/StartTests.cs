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
		int meshes = Graphics.meshes_drawn;
		host.Frame();
		Assert.Equal(meshes + 6, Graphics.meshes_drawn);
		Assert.True(g.url_base3.num_quads > 100);	// the main menu's text and buttons
		Assert.Equal(0, g.url_add.num_quads);

		Host play = TestHost.StartGame(0);
		Assert.True(play.game.url_add.num_quads >= 2);	// the player
		Assert.Equal(4, play.game.url_base.num_quads);	// the arena's borders
		Assert.True(play.game.url_rr.num_quads == 2);	// the stick
	}

	[Fact]
	public void TextIsLaidOutFromTheFontAndAligned()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		g.draw_layer = g.url_top;
		g.url_top.Begin();
		g.DrawStringAlignRight("AB C", new Vector2(600, 100), 23f, g.C_white7);
		Assert.Equal(3, g.url_top.num_quads);	// no quad for the space
		float k = 23f * 2f / g.char_height;
		Assert.Equal(600f - 4 * g.text_advance['A'] * k, g.url_top.vertices[0].x, 2);
		Assert.Equal(-100f + 23f, g.url_top.vertices[0].y, 2);
	}

	[Fact]
	public void SoundFollowsTheOptionsAndTheMusicTheGame()
	{
		Host host = TestHost.Start();
		UnityAudioLayer audio = host.game.audio;
		Assert.True(audio.music_source.isPlaying);
		Assert.Equal("MENU", audio.music_source.clip.name);

		host.game.option_volume_sfx = 0;
		host.game.ResetSound();
		audio.PlayCue((int)SoundEffect.ui_select);
		Assert.Null(audio.fx_sources[(int)SoundEffect.ui_select].last_one_shot);
		host.game.option_volume_sfx = 3;
		host.game.ResetSound();
		audio.PlayCuePos((int)SoundEffect.ui_select, audio.listener + Vector2.right * 5000f);
		Assert.Null(audio.fx_sources[(int)SoundEffect.ui_select].last_one_shot);	// too far to hear
		audio.PlayCuePos((int)SoundEffect.ui_select, audio.listener + Vector2.right * 300f);
		Assert.Equal("ui_select", audio.fx_sources[(int)SoundEffect.ui_select].last_one_shot.name);
		Assert.True(audio.fx_sources[(int)SoundEffect.ui_select].panStereo > 0f);

		Host play = TestHost.StartGame(0);
		audio = play.game.audio;
		Assert.Equal("GAMEPLAY1", audio.music_source.clip.name);
		play.game.player_manager.player[0].ApplyDamage(Vector2.zero, Vector2.zero, false);
		play.Wait(60);
		Assert.True(audio.music_filter.cutoffFrequency < 10000f);	// the death muffles the music

		play.game.option_volume_music = 0;
		play.game.ResetSound();
		Assert.False(audio.music_source.isPlaying);
	}
}
