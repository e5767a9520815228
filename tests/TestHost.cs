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
