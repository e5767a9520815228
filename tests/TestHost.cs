using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

// the engine stand-in's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	// a started game on a new data folder, at the main menu
	public static Host Start(string data = null)
	{
		Host host = new Host(data ?? NewDataFolder(), 2);
		UnityEngine.Random.InitState(7);
		host.Wait(30);
		return host;
	}

	// main menu entry (0 Waves, 1 Countdown, 2 Survival), first stage, Normal or Chilled, through the tips to play
	public static Host StartGame(int mode, bool chilled = false, string data = null)
	{
		Host host = Start(data);
		host.Tap(640, mode == 0 ? 305 : (mode == 1 ? 395 : 485));
		host.Wait(30);
		if (host.game.sub_state == 3)
			host.Tap(640, 660);	// the rules: DONE
		host.Tap(640, 585);		// START
		host.Wait(30);
		host.Tap(640, chilled ? 450 : 220);
		host.Wait(3);
		while (host.game.sub_state == 3)
			host.Tap(640, 360);	// the tips
		host.Wait(1);
		Assert.Equal(GameState.GS_GAMEPLAY, host.game.game_state);
		Assert.Equal(4, host.game.sub_state);
		return host;
	}

	// no more spawning, and what was spawned gone: the test places what it needs
	public static void ClearArena(Host host)
	{
		RGame g = host.game;
		g.d_spawn_swarm_min = g.d_spawn_swarm_max = g.d_spawn_swarm = 0f;
		g.d_spawn_bomb_min = g.d_spawn_bomb_max = g.d_spawn_bomb = 0f;
		g.d_spawn_hunter_min = g.d_spawn_hunter_max = g.d_spawn_hunter = 0f;
		g.d_spawn_shell_min = g.d_spawn_shell_max = g.d_spawn_shell = 0f;
		g.d_spawn_blackhole_min = g.d_spawn_blackhole_max = g.d_spawn_blackhole = 0f;
		g.enemy_manager.DestroyAll();
		g.item_manager.DestroyAllClear();
	}

	public static Vector2 PlayerPosition(Host host)
	{
		return host.game.player_manager.player[0].position;
	}

	public static string NewDataFolder()
	{
		return Path.Combine(Path.GetTempPath(), "fireball-test-" + Guid.NewGuid().ToString("N"));
	}

	public static int AliveEnemies(RGame g)
	{
		int n = 0;
		foreach (Enemy e in g.enemy_manager.enemy)
			if (e.alive) n++;
		return n;
	}

	public static bool Shows(RGame g, int layer, UIElementType type)
	{
		return g.ui_manager[layer].TypeExists(type);
	}
}
