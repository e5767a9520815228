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
		g.enemies_killed = g.d_kill_goal;
		host.Frame();
		Assert.Equal(5, g.sub_state);
		Assert.Equal(2, g.wave_num);
		Assert.Equal(100000, g.score_total);
		host.Wait(125);
		Assert.Equal(4, g.sub_state);
		Assert.Equal(250, g.d_kill_goal);
		Assert.True(g.arena_width > width);
	}
}
