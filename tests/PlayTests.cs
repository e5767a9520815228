/*
 * Gameplay tests that place enemies and items by hand around the player and watch the outcome over
 * frames. ClearArena empties the arena first, so counts, combos and scores come only from what
 * each test creates. Enemies and items are spawned through the managers, then Frame or Wait runs
 * the game so collisions, combos and UI prompts resolve.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void AHeldTouchAwayFromTheStickMovesThePlayerAndOneAtItStops()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		Vector2 start = TestHost.PlayerPosition(host);
		Vector2 stick = host.game.STICK_CENTER;
		// A touch held 100 units right of STICK_CENTER moves the player right by more than that
		// over 30 frames, with y unchanged to one decimal.
		host.Hold(30, stick + Vector2.right * 100f);
		Vector2 moved = TestHost.PlayerPosition(host);
		Assert.True(moved.x > start.x + 100f);
		Assert.Equal(start.y, moved.y, 1);

		// Holding exactly on the stick centre for 60 frames lets the player come to rest, so the
		// next 10 frames must not change x.
		host.Hold(60, stick);
		Vector2 stopped = TestHost.PlayerPosition(host);
		host.Hold(10, stick);
		Assert.Equal(stopped.x, TestHost.PlayerPosition(host).x, 0);
	}

	[Fact]
	public void AnEnemyReachingThePlayerEndsTheGameInGameOverAndRestartPlaysAgain()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		g.enemy_manager.CreateEnemy(TestHost.PlayerPosition(host) + Vector2.right * 500f, 0f, EnemyType.SWARM);
		// Bounded at 600 frames, so a missed collision fails the asserts instead of looping for
		// ever.
		for (int i = 0; i < 600 && g.sub_state == 4; i++)
			host.Frame();
		Assert.False(g.player_manager.player[0].alive);
		Assert.Equal(6, g.sub_state);
		Assert.Equal(1, g.achievements.achieve_value[(int)AchieveType.COUNT_DEATHS]);
		host.Wait(130);
		Assert.Equal(8, g.sub_state);
		Assert.True(TestHost.Shows(g, 2, UIElementType.PAUSE_MENU));
		// Game over reuses the pause menu elements but leaves pause_menu false, which separates it
		// from a player pause.
		Assert.False(g.pause_menu);	// GAME OVER: RESTART, BACK TO MENU, OPTIONS

		host.Wait(5);
		host.Tap(640, 495);	// RESTART
		host.Wait(3);
		// Restart replays the wave 1 tips, which may take more than one DONE, so the loop taps
		// until sub_state leaves 3.
		while (g.sub_state == 3)
			host.Tap(640, 360);	// the tips again, on wave 1
		Assert.Equal(4, g.sub_state);
		Assert.True(g.player_manager.player[0].alive);
	}

	[Fact]
	public void ABombTouchedDestroysTheEnemiesNearItAsAComboAndItsSparksFillTheMeter()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Player p = g.player_manager.player[0];
		// The meter starts at 0.5 so the gain from the sparks can be measured.
		p.boost_meter = 0.5f;
		for (int i = 0; i < 6; i++)
			g.enemy_manager.CreateEnemy(p.position + g.AngleToVector(i) * 150f, 0f, EnemyType.SWARM);
		// One frame places the six swarms in the arena before the bomb is created 20 units from
		// the player and touched.
		host.Frame();
		g.enemy_manager.CreateEnemy(p.position + Vector2.right * 20f, 0f, EnemyType.BOMB);
		host.Wait(3);

		Assert.Equal(6, g.enemies_killed);
		Assert.Equal(6, g.combo_biggest);
		// 2600 is written as 500 + 21 * 100; 21 is 1 + 2 + ... + 6, one term per kill. The Nova
		// test's 36 is likewise the sum 1 through 8.
		Assert.Equal((500 + 21 * 100), g.score_total);
		Assert.True(TestHost.Shows(g, 0, UIElementType.COMBO_METER));
		// One spark per kill.
		Assert.Equal(6, g.item_manager.num_items);

		host.Wait(120);
		Assert.Equal(6, g.sparks);
		Assert.Equal(0, g.item_manager.num_items);
		// The six collected sparks add 0.005 each to the meter.
		Assert.Equal(0.5f + 6 * 0.005f, p.boost_meter, 3);
		Assert.True(p.alive);

		// a full pool: each new spark takes the place of one already there, round the pool
		for (int i = 0; i < 2 * ItemManager.MAX_ITEMS; i++)
			g.item_manager.CreateItem(p.position + Vector2.right * 600f, ItemType.SPARK);
		// Creating twice MAX_ITEMS sparks wraps the pool; the slot at next_item is still alive, so
		// a full pool overwrites in turn instead of refusing.
		Assert.True(g.item_manager.item[g.item_manager.next_item].alive);
	}

	[Fact]
	public void ABombIgnitedByThePlayerNearbyGoesOffByItself()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		g.enemy_manager.CreateEnemy(TestHost.PlayerPosition(host) + Vector2.right * 150f, 0f, EnemyType.BOMB);
		Enemy bomb = g.enemy_manager.enemy[0];
		host.Wait(5);
		// At 150 units the player ignites the bomb within five frames without touching it; it then
		// goes off on its own within 120 frames.
		Assert.Equal(1, bomb.ignite);
		for (int i = 0; i < 120 && bomb.alive; i++)
			host.Frame();
		Assert.False(bomb.alive);
		Assert.True(g.purple_flash < 0.5f);	// its flash is as strong as it is near
		Assert.Equal(500, g.score_total);
	}

	[Fact]
	public void HeldMeltdownSlowsTheGameUntilTheMeterIsEmptyThenTheReminderShowsOnce()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Player p = g.player_manager.player[0];
		host.HoldKey(KeyCode.Mouse1, 30);
		Assert.True(g.slowdown);
		// While slowdown is on, FRAMETIME is halved to 1/120.
		Assert.Equal(1f / 120f, RGame.FRAMETIME, 5);
		Assert.True(p.boost_meter < 1f);
		Assert.True(g.used_meltdown_time > 0f);

		// Another 300 held frames drain the meter to zero; slowdown ends and the game pauses on
		// the reminder, and tutorial_meltdown false keeps it from showing again.
		host.HoldKey(KeyCode.Mouse1, 300);
		Assert.Equal(0f, p.boost_meter);
		Assert.False(g.slowdown);
		Assert.True(g.paused);
		Assert.True(TestHost.Shows(g, 2, UIElementType.HOW_TO_PLAY2));
		Assert.False(g.tutorial_meltdown);

		host.Tap(640, 360);
		Assert.False(g.paused);
		// A two-touch hold with an empty meter must not pause again, since the reminder has
		// already been shown.
		host.Hold(10, new Vector2(500, 400), new Vector2(700, 400));	// two touches, still empty
		Assert.False(g.paused);
	}

	[Fact]
	public void ANovaTouchedDestroysTheEnemiesAroundIt()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Vector2 pos = TestHost.PlayerPosition(host);
		// Eight swarms sit 420 units around the player, and the supersparks is created right on
		// the player so it is touched at once.
		for (int i = 0; i < 8; i++)
			g.enemy_manager.CreateEnemy(pos + g.AngleToVector(i) * 420f, 0f, EnemyType.SWARM);
		g.item_manager.CreateItem(pos, ItemType.SUPERSPARK);
		host.Wait(35);

		Assert.Equal(0, TestHost.AliveEnemies(g));
		Assert.Equal(8, g.enemies_killed);
		Assert.Equal(500 + 36 * 100, g.score_total);
		Assert.True(TestHost.Shows(g, 0, UIElementType.COMBO_METER2));
		Assert.Equal(1, g.achievements.achieve_value[(int)AchieveType.COUNT_NOVAS]);
		Assert.True(g.player_manager.player[0].alive);
	}

	[Fact]
	public void ACombo25InChilledLeavesANovaAndItsTip()
	{
		Host host = TestHost.StartGame(0, true);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Vector2 pos = TestHost.PlayerPosition(host);
		for (int i = 0; i < 25; i++)
			g.enemy_manager.CreateEnemy(pos + g.AngleToVector(i * 0.25f) * (250f + i * 4f), 0f, EnemyType.SWARM);
		host.Frame();
		g.enemy_manager.CreateEnemy(pos + Vector2.right * 20f, 0f, EnemyType.BOMB);
		host.Wait(3);
		Assert.Equal(25, g.combo_biggest);
		Assert.Equal(1, g.item_manager.CurrentPowerups(ItemType.SUPERSPARK));
		Assert.True(g.paused);
		Assert.True(TestHost.Shows(g, 2, UIElementType.HOW_TO_PLAY2));
		// The nova's tip pauses the game as tutorial stage 2.
		Assert.Equal(2, g.how_to_play_stage);
	}

	[Fact]
	public void ABlackholePullsThePlayerAndSwallowsWhatReachesIt()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Vector2 pos = TestHost.PlayerPosition(host);
		g.item_manager.CreateItem(pos + Vector2.right * 300f, ItemType.BLACKHOLE);
		// The shell sits 30 units beyond the blackhole, so it reaches it first and is swallowed
		// within 30 frames while the player is still being drawn right.
		g.enemy_manager.CreateEnemy(pos + Vector2.right * 330f, 0f, EnemyType.SHELL);
		host.Wait(30);
		Assert.Equal(0, TestHost.AliveEnemies(g));
		Assert.True(TestHost.PlayerPosition(host).x > pos.x + 10f);
		host.Wait(300);
		Assert.False(g.player_manager.player[0].alive);
	}

	[Fact]
	public void PauseResumesWithReadyGoOrEndsTheGameOnYes()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		// Holding Mouse1 puts the game in meltdown before the pause, so the test covers pausing
		// out of meltdown; the key is released once paused.
		Input.held.Add(KeyCode.Mouse1);	// paused in meltdown: the pause ends it
		host.Wait(5);
		host.Tap(1095, 10);	// PAUSE
		Input.held.Remove(KeyCode.Mouse1);
		Assert.True(g.paused);
		host.Wait(5);
		host.Tap(640, 495);	// RESUME
		// RESUME does not unpause at once: READY_GO plays, and about 70 frames later paused is
		// false.
		Assert.True(TestHost.Shows(g, 2, UIElementType.READY_GO));
		host.Wait(70);
		Assert.False(g.paused);

		host.Tap(1095, 10);
		host.Wait(5);
		host.Tap(370, 565);	// BACK TO MENU
		// BACK TO MENU asks first (pause_state 3); NO returns to 2 and only YES leaves for wave
		// select.
		Assert.Equal(3, g.pause_state);
		host.Tap(640, 565);	// NO
		Assert.Equal(2, g.pause_state);
		host.Tap(370, 565);
		host.Tap(640, 495);	// YES
		host.Wait(3);
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
	}

	[Fact]
	public void TabCyclesTheGameplayMusic()
	{
		Host host = TestHost.StartGame(0);
		UnityAudioLayer audio = host.game.audio;
		int track = audio.current_music;
		host.PressKey(KeyCode.Tab);
		Assert.True(audio.music_cycle);
		Assert.NotEqual(track, audio.current_music);
	}
}
