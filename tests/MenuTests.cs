/*
 * UI tests that drive the game by simulated key presses, taps and held touches through a Host,
 * then read the RGame state and its UI managers. Each test starts its own host, so no game state
 * carries between tests except the save data folder passed to a second host. Taps are screen
 * coordinates, and host.Wait(n) advances n frames, so that menu transitions finish before the next
 * tap lands.
 */
using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartsAtTheMainMenuAndEscapeAsksToExit()
	{
		Host host = TestHost.Start();
		Assert.Equal(GameState.GS_MAIN_MENU, host.game.game_state);
		Assert.True(TestHost.Shows(host.game, 1, UIElementType.MAIN_MENU));

		// At the main menu, Escape opens the exit prompt (sub_state 4) instead of quitting at
		// once; CANCEL drops back to sub_state 1, and only EXIT sets quit_requested.
		host.PressKey(KeyCode.Escape);
		Assert.Equal(4, host.game.sub_state);
		host.Tap(640, 480);	// CANCEL
		Assert.Equal(1, host.game.sub_state);
		host.PressKey(KeyCode.Escape);
		host.Tap(640, 390);	// EXIT
		Assert.True(Application.quit_requested);
	}

	[Fact]
	public void EveryMainMenuEntryOpensItsScreenAndBackReturns()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		// The four arrays run in parallel by index. The last two entries share y 660 and sit at
		// the right and left of the screen, and each screen has its own BACK position.
		float[] entry_y = { 305, 395, 485, 575, 660, 660 };
		float[] entry_x = { 640, 640, 640, 640, 910, 370 };
		GameState[] screen = { GameState.GS_WAVES_SELECT, GameState.GS_CHALLENGE_SELECT, GameState.GS_SURVIVAL_SELECT,
			GameState.GS_ACHIEVEMENTS, GameState.GS_OPTIONS, GameState.GS_MORE_GAMES };
		Vector2[] back = { new Vector2(370, 660), new Vector2(370, 660), new Vector2(370, 660), new Vector2(640, 682), new Vector2(370, 660), new Vector2(640, 660) };
		for (int i = 0; i < screen.Length; i++)
		{
			host.Tap(entry_x[i], entry_y[i]);
			host.Wait(30);
			Assert.Equal(screen[i], g.game_state);
			// sub_state 3 appears only on the first visit to a select screen, so DONE is tapped
			// only when the rules are actually up.
			if (g.sub_state == 3)
				host.Tap(640, 660);	// the rules, the first time: DONE
			host.Tap(back[i].x, back[i].y);
			host.Wait(30);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);
			Assert.True(TestHost.Shows(g, 1, UIElementType.FIREBALL));
		}
	}

	[Fact]
	public void WaveSelectLocksTheWavesAboveTheHighestUnlocked()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		// With high_wave_unlocked at 1, wave 2 can still be picked but wave 3 cannot, so the tap
		// on wave 3 leaves wave_num at 2.
		g.stats.high_wave_unlocked = 1;
		host.Tap(640, 305);
		host.Wait(30);
		// Same spot as the rules' DONE in the loop test above; it dismisses the first-visit rules
		// before the wave list is tapped.
		host.Tap(640, 660);
		host.Tap(270, 270);	// wave 2
		Assert.Equal(2, g.wave_num);
		host.Tap(270, 360);	// wave 3: locked
		Assert.Equal(2, g.wave_num);
	}

	[Fact]
	public void EachOptionChangesItsValue()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		host.Tap(910, 660);
		host.Wait(30);
		// Each option row sits at x 840 and its y picks the row; one tap moves the value one step,
		// to the expected values asserted below.
		host.Tap(840, 140);
		Assert.Equal(4, g.option_volume_sfx);
		host.Tap(840, 210);
		Assert.Equal(4, g.option_volume_music);
		host.Tap(840, 280);
		Assert.False(g.option_xcam);
		host.Tap(840, 350);
		Assert.Equal("RED", g.GetColorSchemeName());
		host.Tap(840, 510);
		Assert.Equal(3, g.aim_sensitivity);

		host.Tap(840, 580);	// STICK POSITION
		Assert.Equal(2, g.sub_state);
		// In stick-position mode a 20-frame hold at (400, 300) becomes the new STICK_CENTER.
		host.Hold(20, new Vector2(400, 300));
		host.Wait(3);
		Assert.Equal(new Vector2(400, 300), g.STICK_CENTER);
		host.Tap(640, 360);	// DONE
		Assert.Equal(1, g.sub_state);

		// The rows at y 510 and 580 change meaning with the control type: the first tap on 440
		// gives floating, where 580 is the aim buffer. The second gives tilt, where 510 is tilt
		// sensitivity and 580 the tilt angle.
		host.Tap(840, 440);	// CONTROL TYPE: FLOATING
		host.Tap(840, 580);
		Assert.Equal("WIDE", g.GetAimBufferName());
		host.Tap(840, 440);	// TILT
		host.Tap(840, 510);
		Assert.Equal(3, g.tilt_sensitivity);
		host.Tap(840, 580);
		Assert.Equal("MEDIUM", g.GetTiltAngleName());
	}

	[Fact]
	public void GraphicsCyclesBothQualitiesWithinTheDevicePower()
	{
		// Built directly, rather than through TestHost.Start, to pass 1 as the second argument;
		// with it the graphics screen opens at MED game textures and HI UI textures.
		Host host = new Host(TestHost.NewDataFolder(), 1);
		host.Wait(30);
		host.Tap(910, 660);
		host.Wait(30);
		host.Tap(910, 660);	// GRAPHICS
		host.Wait(30);
		Assert.Equal(GameState.GS_GRAPHICS, host.game.game_state);
		Assert.Equal("MED", host.game.GetGameTextures());
		host.Tap(840, 440);
		Assert.Equal("LOW", host.game.GetGameTextures());
		// Dropping a quality to LOW reloads the material with a 512-wide texture; the same holds
		// for the UI material below.
		Assert.Equal(512, host.game.base_material.mainTexture.width);
		host.Tap(840, 440);
		Assert.Equal("MED", host.game.GetGameTextures());
		Assert.Equal("HI", host.game.GetUITextures());
		host.Tap(840, 280);
		Assert.Equal("LOW", host.game.GetUITextures());
		Assert.Equal(512, host.manager.ui_material.mainTexture.width);
	}

	[Fact]
	public void MoreGamesOpensTheStorePages()
	{
		Host host = TestHost.Start();
		StringWriter output = new StringWriter();
		// The OpenURL calls are observed through console output, so Console.Out is swapped for a
		// StringWriter; the finally block restores it even if a tap throws.
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			host.Tap(370, 660);
			host.Wait(30);
			host.Tap(640, 150);
			host.Tap(640, 275);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL market://details?id=com.ralvelia.slydris", output.ToString());
		Assert.Contains("OpenURL market://details?id=com.ralvelia.crush", output.ToString());
	}

	[Fact]
	public void TheRatePromptComesAfterAnHourOfPlayAndNotNowPostponesIt()
	{
		string data = TestHost.NewDataFolder();
		Host host = TestHost.Start(data);
		RGame g = host.game;
		// The playtime counter is set directly, so that returning from the options screen raises
		// the rate prompt (sub_state 3) without playing.
		g.achievements.achieve_value[(int)AchieveType.COUNT_PLAYTIME] = 1000;
		host.Tap(910, 660);
		host.Wait(30);
		host.Tap(370, 660);
		host.Wait(30);
		Assert.Equal(3, g.sub_state);
		host.Tap(640, 480);	// NOT NOW
		// NOT NOW moves the next prompt time to 3600 and leaves rate_the_game_done false, so the
		// prompt can come back later.
		Assert.Equal(3600, g.rate_the_game_time);
		Assert.False(g.rate_the_game_done);
		Assert.Equal(1, g.sub_state);
	}

	[Fact]
	public void OptionsAndProgressSavedComeBackOnTheNextStart()
	{
		string data = TestHost.NewDataFolder();
		Host host = TestHost.StartGame(0, false, data);
		RGame g = host.game;
		// Values are set directly on the running game, then saved by leaving through the pause
		// menu's BACK TO MENU and YES; a second host on the same data folder must read them back.
		g.option_volume_music = 1;
		g.color_scheme = 4;
		g.stats.high_wave_unlocked = 3;
		g.score_total = 12345;
		host.Tap(1095, 10);	// PAUSE
		host.Wait(5);
		host.Tap(370, 565);	// BACK TO MENU
		host.Tap(640, 495);	// YES
		host.Wait(3);

		Host again = TestHost.Start(data);
		RGame g2 = again.game;
		Assert.Equal(1, g2.option_volume_music);
		Assert.Equal("GREEN", g2.GetColorSchemeName());
		// color_scheme 4 both names itself GREEN and recolours C_blue1, so the scheme is applied
		// on load and not only stored.
		Assert.Equal(HSBColor.ConvertToColor(0.33f, 1f, 0.08f), g2.C_blue1);	// the saved colour scheme applied
		Assert.Equal(3, g2.stats.high_wave_unlocked);
		Assert.False(g2.first_waves);
		// A waves game's score lands in local_scores slot 0.
		Assert.Equal(12345, g2.stats.local_scores[0]);
	}

	[Fact]
	public void AnAchievementCompletedShowsItsPopupAndTheListCountsIt()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		// The counter sits one short of 25, so the single death below completes DIE 25 TIMES, and
		// its popup is element 0 of UI manager 2.
		g.achievements.achieve_value[(int)AchieveType.COUNT_DEATHS] = 24;
		g.player_manager.player[0].ApplyDamage(Vector2.zero, Vector2.zero, false);
		host.Frame();
		Assert.True(g.achievements.achieve_complete[(int)AchieveType.COUNT_DEATHS]);
		Assert.Equal(1, g.achievements.GetAchievementCount());
		Assert.True(TestHost.Shows(g, 2, UIElementType.ACHIEVEMENT_ADD));
		Assert.Equal("DIE 25 TIMES", g.ui_manager[2].ui_element[0].display_string);
	}
}
