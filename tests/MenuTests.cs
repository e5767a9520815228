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

		host.PressKey(KeyCode.Escape);
		Assert.Equal(4, host.game.sub_state);
		host.Tap(640, 390);	// EXIT
		Assert.True(Application.quit_requested);
	}
}
