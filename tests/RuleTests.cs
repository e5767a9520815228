using Ralvelia;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void EachWaveHasItsKillGoalAndAnArenaGrowingToTheBiggest()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		int[] goals = { 150, 250, 300, 400, 600, 750, 1000, 2000 };
		float last = 0f;
		g.challenge = -1;
		for (int w = 1; w <= 8; w++)
		{
			g.wave_num = w;
			g.spawn_manager.SpawnLevel();
			Assert.Equal(goals[w - 1], g.d_kill_goal);
			Assert.True(g.arena_width * g.arena_height > last);
			last = g.arena_width * g.arena_height;
			Assert.Equal(RGame.ARENA_CENTER.x, (g.arena_left + g.arena_right) * 0.5f, 2);
			Assert.Equal(RGame.ARENA_CENTER.y, (g.arena_top + g.arena_bottom) * 0.5f, 2);
		}
		Assert.Equal(RGame.ARENA_MAX_WIDTH, g.arena_width);
		Assert.Equal(RGame.ARENA_MAX_HEIGHT, g.arena_height);
	}

	[Fact]
	public void EveryStageStaysInsideTheLimitsAndStartsItsTimer()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		for (int c = 0; c < RGame.CHALLENGES + RGame.SURVIVALS; c++)
		{
			g.challenge = c;
			g.survival = c >= RGame.CHALLENGES;
			g.c_timer = 50f;
			g.spawn_manager.SpawnLevel();
			Assert.Equal(g.survival ? 0f : RGame.CHALLENGE_TIME, g.c_timer);
			Assert.True(g.d_max_non_bombs < EnemyManager.MAX_ENEMIES);
			Assert.True(g.arena_width <= RGame.ARENA_MAX_WIDTH && g.arena_height <= RGame.ARENA_MAX_HEIGHT);
			Assert.True(g.d_swarm_max_spawn >= g.d_swarm_min_spawn);
		}
	}

	[Fact]
	public void ScaleChallengeMovesEachSettingFromItsMinimumToItsMaximumAndOnPast()
	{
		Host host = TestHost.Start();
		RGame g = host.game;
		g.challenge = 3;	// Escalation
		g.survival = false;
		g.spawn_manager.SpawnLevel();
		Assert.Equal(g.d_shell_move_min, g.d_shell_move);
		g.spawn_manager.ScaleChallenge(1f);
		Assert.Equal(g.d_shell_move_max, g.d_shell_move);
		Assert.Equal(g.d_spawn_shell_max, g.d_spawn_shell);
		Assert.True(g.d_shell_move_max > g.d_shell_move_min * 2f);
		g.spawn_manager.ScaleChallenge(1.5f);
		Assert.True(g.d_shell_move > g.d_shell_move_max);
		g.spawn_manager.ScaleChallenge(-5f);
		Assert.Equal(0f, g.d_spawn_shell);
	}

	[Fact]
	public void EnemiesSpawnOnlyWhileTheGameIsPlayedAndAwayFromThePlayer()
	{
		Host host = TestHost.StartGame(1);	// Blizzard: snowballs and bombs
		RGame g = host.game;
		g.enemy_manager.DestroyAll();
		g.sub_state = 5;
		for (int i = 0; i < 120; i++)
			g.spawn_manager.Update();
		Assert.Equal(0, TestHost.AliveEnemies(g));

		g.sub_state = 4;
		g.spawn_manager.IncreaseSpawnAccelerator(1f);
		for (int i = 0; i < 120; i++)
			g.spawn_manager.Update();
		Assert.True(TestHost.AliveEnemies(g) > 4);
		foreach (Enemy e in g.enemy_manager.enemy)
		{
			if (e.alive)
			{
				Assert.True(g.ClosestPlayerDistance(e.position) > 150f);
				Assert.InRange(e.position.x, g.arena_left, g.arena_right);
				Assert.InRange(e.position.y, g.arena_top, g.arena_bottom);
			}
		}
	}

	[Fact]
	public void TheWaveTransitionBlendsTheArenaFromOneSizeToTheNext()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		float from = g.arena_width;
		g.enemies_killed = g.d_kill_goal;
		host.Frame();
		Assert.Equal(from, g.prev_arena_width);
		Assert.True(g.next_arena_width > from);
		host.Wait(60);
		Assert.InRange(g.arena_width, from + 1f, g.next_arena_width - 1f);
	}

	[Fact]
	public void EntitiesStayInsideTheArenaAndTurnBackAtItsBorders()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		g.enemy_manager.CreateEnemy(new Vector2(g.arena_left - 50f, RGame.ARENA_CENTER.y), 0f, EnemyType.BOMB);
		Enemy e = g.enemy_manager.enemy[0];
		e.movement = Vector2.right * -5f;
		Assert.True(e.CollideWithBorders());
		Assert.Equal(g.arena_left + e.size, e.position.x);
		Assert.True(e.movement.x > 0f);
		Assert.False(e.CollideWithBorders());
	}

	[Fact]
	public void DeadEnemiesLeaveNoPileOfEntriesInTheirCell()
	{
		Host host = TestHost.StartGame(2);
		TestHost.ClearArena(host);
		RGame g = host.game;
		Vector2 spot = TestHost.PlayerPosition(host) + Vector2.right * 600f;
		int cell = g.cell_manager.GetCellFromPosition(spot);
		for (int i = 0; i < 70; i++)
			g.enemy_manager.CreateEnemy(spot + new Vector2(-300f + i * 10f, 300f), 0f, EnemyType.SWARM);
		for (int i = 30; i < 70; i++)
		{
			g.enemy_manager.enemy[i].position = spot;
			g.enemy_manager.enemy[i].AddToCell();
			g.enemy_manager.enemy[i].Destroy(false, false);
		}
		for (int i = 0; i < 30; i++)
		{
			g.enemy_manager.enemy[i].position = spot;
			g.enemy_manager.enemy[i].AddToCell();
		}
		Assert.Equal(30, g.cell_manager.cells[cell].num_objs);
	}

	[Fact]
	public void ABombsExplosionMakesParticlesThatAreGoneOnceTheyFade()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		g.enemy_manager.CreateEnemy(TestHost.PlayerPosition(host) + Vector2.right * 600f, 0f, EnemyType.BOMB);
		host.Wait(61);
		for (int i = 0; i < g.particle_manager.Length; i++)
			g.particle_manager[i].DestroyAll();
		g.enemy_manager.enemy[0].Destroy(true, true);
		Assert.Equal(1, g.particle_manager[(int)ParticleType.SLASH].num_particles);
		Assert.True(g.particle_manager[(int)ParticleType.ICE_SPARK].num_particles >= 22);
		host.Frame();
		Assert.True(g.particle_manager[(int)ParticleType.ICE_SPARK].num_particles >= 22);
		host.Wait(400);
		for (int i = 0; i < g.particle_manager.Length; i++)
			Assert.Equal(0, g.particle_manager[i].num_particles);
	}

	[Fact]
	public void AFullParticleManagerReplacesItsOldestParticles()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		ParticleManager pm = g.particle_manager[(int)ParticleType.SLASH];
		pm.DestroyAll();
		for (int i = 0; i < pm.max_particles + 5; i++)
			pm.CreateBGExplosionRot(Vector2.right * i, g.C_red4, g.C_red5, 0f, 0f, 1f, 1f, 1f, 1f, 1f);
		Assert.Equal(pm.max_particles, pm.num_particles);
		Assert.Equal(pm.max_particles, pm.particle[0].position.x);
	}

	[Fact]
	public void AStreakWellsParticlesFallTowardItsCentre()
	{
		Host host = TestHost.StartGame(0);
		RGame g = host.game;
		ParticleManager pm = g.particle_manager[(int)ParticleType.HOT_STREAK];
		pm.DestroyAll();
		Vector2 well = RGame.ARENA_CENTER;
		pm.CreateStreakWell(well, 1, 550f, 4f, 4f, g.C_pink3, g.C_red3, -0.005f, -0.004f, new Vector2(0.018f, 0.2f), -0.9f, 0f);
		int p = pm.next_particle - 1;
		float before = (pm.particle[p].position - well).magnitude;
		pm.Update();
		Assert.Equal(550f, before, 1);
		Assert.Equal(546f, (pm.particle[p].position - well).magnitude, 1);
		Assert.True(pm.particle[p].alpha > 0f);
	}
}
