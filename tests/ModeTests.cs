/*
 * Tests for the game modes: wave progression and its ending, the Countdown challenge timer and
 * bonus, the Survival timer and records, and the slower Chilled setting. Each test forces a
 * counter (enemies_killed, c_timer, wave_num) to its threshold, then advances frames and checks
 * sub_state and scores.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class ModeTests
{
	[Fact]
	public void WavesReachTheKillGoalThenTheNextWaveInAnotherArena()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		Assert.Equal(150, g.d_kill_goal);
		float width = g.arena_width;
		// Reaching d_kill_goal completes the wave in one frame: sub_state 5, wave_num 2, score
		// 100000 from zero, and the old width kept in prev_arena_width.
		g.enemies_killed = g.d_kill_goal;
		host.Frame();
		Assert.Equal(5, g.sub_state);
		Assert.Equal(2, g.wave_num);
		Assert.Equal(100000, g.score_total);
		Assert.Equal(width, g.prev_arena_width);
		host.Wait(60);
		// Sixty frames into the 125-frame transition the width lies strictly between the old and
		// the next size, so the arena blends rather than jumps.
		Assert.InRange(g.arena_width, width + 1f, g.next_arena_width - 1f);	// blending to the next size
		host.Wait(65);
		Assert.Equal(4, g.sub_state);
		Assert.Equal(250, g.d_kill_goal);
		Assert.True(g.arena_width > width);
	}

	[Fact]
	public void Wave8CompleteEndsInTheCreditsThenWaveSelect()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		g.wave_num = 8;
		// Completing wave 8 sets finished and sub_state 7 instead of starting a wave 9.
		g.enemies_killed = g.d_kill_goal;
		host.Frame();
		Assert.Equal(7, g.sub_state);
		Assert.True(g.finished);
		host.Wait(130);
		Assert.Equal(8, g.sub_state);	// CREDITS in the menu
		Assert.Equal(1, g.stats.GetWorstScoreRank(0));
		host.Wait(5);
		host.Tap(640, 495);
		host.Wait(3);
		Assert.Equal(GameState.GS_ENDING, g.game_state);
		host.Wait(10);
		Assert.True(TestHost.Shows(g, 1, UIElementType.CREDIT_TITLE));
		host.Wait(2800);
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
	}

	[Fact]
	public void CountdownRunsDownFromThreeMinutesToCompleteWithABonus()
	{
		Host host = TestHost.StartGame(1);
		RGame g = host.game;
		Assert.Equal("Blizzard", g.GetChallengeName(g.challenge));
		float start = g.c_timer;
		Assert.InRange(start, RGame.CHALLENGE_TIME - 0.1f, RGame.CHALLENGE_TIME);
		host.Wait(60);
		// Wait(60) lowers the countdown by one second, to two decimals, so 60 frames are one
		// second of game time.
		Assert.Equal(start - 1f, g.c_timer, 2);

		g.score_total = 100000;
		// Forcing the timer just above zero ends the countdown on the next frame; the score goes
		// from 100000 to 120000.
		g.c_timer = 0.01f;
		host.Frame();
		Assert.Equal(7, g.sub_state);
		Assert.Equal(120000, g.score_total);
		Assert.Equal(1, g.achievements.achieve_value[(int)AchieveType.COUNTDOWN_FINISH]);
	}

	[Fact]
	public void SurvivalCountsUpScoresEverySecondAndKeepsTheTimeOnDeath()
	{
		Host host = TestHost.StartGame(2);
		RGame g = host.game;
		TestHost.ClearArena(host);
		Assert.Equal("Hordes", g.GetChallengeName(g.challenge));
		host.Wait(150);
		Assert.True(g.c_timer > 2.4f);
		// After 150 frames the timer is past 2.4 seconds and the score is expected at 20000.
		Assert.Equal(20000, g.score_total);

		g.enemy_manager.CreateEnemy(TestHost.PlayerPosition(host) + Vector2.right * 900f, 0f, EnemyType.HUNTER);
		Enemy hunter = g.enemy_manager.enemy[0];
		host.Wait(60 * 31);
		Assert.False(hunter.alive);	// self-destructed after 30 seconds

		int seconds = (int)g.c_timer;
		g.player_manager.player[0].ApplyDamage(Vector2.zero, Vector2.zero, false);
		host.Frame();
		// The Survival record is the first entry of block CHALLENGES + 1 in rows of MAX_LOCALS; it
		// keeps the whole seconds alive as the extra and the final score.
		Assert.Equal(seconds, g.stats.local_extras[(RGame.CHALLENGES + 1) * Stats.MAX_LOCALS]);
		Assert.Equal(g.score_total, g.stats.local_scores[(RGame.CHALLENGES + 1) * Stats.MAX_LOCALS]);
	}

	[Fact]
	public void ChilledPlaysSlowerThanNormal()
	{
		Host normal = TestHost.StartGame(0);
		float swarm = normal.game.d_swarm_move;
		float player = normal.game.d_player_move;
		Host chilled = TestHost.StartGame(0, true);
		Assert.True(chilled.game.d_swarm_move < swarm);
		Assert.True(chilled.game.d_player_move < player);
		// Chilled lowers both movement speeds and sets the super combo size to 25, which PlayTests
		// relies on.
		Assert.Equal(25, chilled.game.SuperComboSize());
	}
}
