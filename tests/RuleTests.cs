/*
 * Tests of the rules that frame play: per-wave kill goals and arena sizes, timer-driven challenge
 * settings, where enemies may spawn, arena borders, cell bookkeeping and the particle pools. Most
 * call SpawnLevel, spawn_manager.Update or manager methods directly rather than running whole
 * frames, so each rule is checked in isolation.
 */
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
		// challenge -1 selects the waves settings, so SpawnLevel reads the kill goal and arena
		// size from wave_num.
		g.challenge = -1;
		for (int w = 1; w <= 8; w++)
		{
			g.wave_num = w;
			g.spawn_manager.SpawnLevel();
			Assert.Equal(goals[w - 1], g.d_kill_goal);
			// Area is compared, not width, and must grow strictly each wave, ending at the maximum
			// arena on wave 8.
			Assert.True(g.arena_width * g.arena_height > last);
			last = g.arena_width * g.arena_height;
			// Each size stays centred on ARENA_CENTER, to two decimals.
			Assert.Equal(RGame.ARENA_CENTER.x, (g.arena_left + g.arena_right) * 0.5f, 2);
			Assert.Equal(RGame.ARENA_CENTER.y, (g.arena_top + g.arena_bottom) * 0.5f, 2);
		}
		Assert.Equal(RGame.ARENA_MAX_WIDTH, g.arena_width);
		Assert.Equal(RGame.ARENA_MAX_HEIGHT, g.arena_height);
	}

	[Fact]
	public void ACountdownsSettingsRiseAsItsTimerRunsAndEachStageStartsItsTimer()
	{
		Host host = TestHost.StartGame(1);	// Blizzard: the snowballs speed up
		RGame g = host.game;
		float start = g.d_swarm_move;
		Assert.Equal(g.d_swarm_move_min, start, 3);
		// c_timer counts down, so half of CHALLENGE_TIME remaining should put the swarm speed
		// about halfway from min to max. The 0.49 to 0.52 range allows for the four frames run
		// after it.
		g.c_timer = RGame.CHALLENGE_TIME * 0.5f;
		host.Wait(4);
		Assert.InRange(g.d_swarm_move, g.WeightedAverage(g.d_swarm_move_min, g.d_swarm_move_max, 0.49f), g.WeightedAverage(g.d_swarm_move_min, g.d_swarm_move_max, 0.52f));
		Assert.True(g.d_swarm_move > start);

		g.challenge = RGame.CHALLENGES;	// Survival: Hordes
		g.survival = true;
		// SpawnLevel starts the timer at 0 for survival, which counts up, and at CHALLENGE_TIME
		// for a countdown stage.
		g.spawn_manager.SpawnLevel();
		Assert.Equal(0f, g.c_timer);
		g.challenge = 1;	// Countdown's next stage
		g.survival = false;
		g.spawn_manager.SpawnLevel();
		Assert.Equal(RGame.CHALLENGE_TIME, g.c_timer);
	}

	[Fact]
	public void EnemiesSpawnOnlyWhileTheGameIsPlayedAndAwayFromThePlayer()
	{
		Host host = TestHost.StartGame(1);	// Blizzard: snowballs and bombs
		RGame g = host.game;
		g.enemy_manager.DestroyAll();
		// In sub_state 5 the spawner makes nothing over 120 updates; in 4 with the accelerator
		// raised it must make more than four enemies.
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
				// Each spawn is more than 150 units from the nearest player and within the arena
				// bounds.
				Assert.True(g.ClosestPlayerDistance(e.position) > 150f);
				Assert.InRange(e.position.x, g.arena_left, g.arena_right);
				Assert.InRange(e.position.y, g.arena_top, g.arena_bottom);
			}
		}
	}

	[Fact]
	public void EntitiesStayInsideTheArenaAndTurnBackAtItsBorders()
	{
		Host host = TestHost.StartGame(0);
		TestHost.ClearArena(host);
		RGame g = host.game;
		// The bomb starts 50 units outside the left border, moving left.
		g.enemy_manager.CreateEnemy(new Vector2(g.arena_left - 50f, RGame.ARENA_CENTER.y), 0f, EnemyType.BOMB);
		Enemy e = g.enemy_manager.enemy[0];
		e.movement = Vector2.right * -5f;
		Assert.True(e.CollideWithBorders());
		// The collision clamps the centre to arena_left plus its size and reverses movement.x; a
		// second call finds nothing to fix and returns false.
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
		// Forty enemies are added to the target cell and then destroyed, and thirty live ones are
		// added after; the cell must count only the 30, so destroying an enemy takes its entry out
		// of its cell.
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
		// Every particle pool is emptied first, so the counts below come from this explosion
		// alone.
		for (int i = 0; i < g.particle_manager.Length; i++)
			g.particle_manager[i].DestroyAll();
		g.enemy_manager.enemy[0].Destroy(true, true);
		Assert.Equal(1, g.particle_manager[(int)ParticleType.SLASH].num_particles);
		Assert.True(g.particle_manager[(int)ParticleType.ICE_SPARK].num_particles >= 22);
		// The sparks last past one frame, and after 400 more frames every pool is empty again.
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
		// Particles are made at x = i for i up to max_particles + 4; slot 0 holds x =
		// max_particles, the first one made beyond capacity.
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
		pm.CreateStreakWell(well, 3, 550f, 4f, 4f, g.C_pink3, g.C_red3, -0.005f, -0.004f, new Vector2(0.018f, 0.2f), -0.9f, 0f);
		pm.Update();
		Assert.Equal(3, pm.num_particles);
		foreach (Particle p in pm.particle)
		{
			if (p.alive)
				Assert.Equal(546f, (p.position - well).magnitude, 1);
		}
	}
}
