/*
 * Checks that an EventManager runs its disabled events one at a time, each after its own delay,
 * and deactivates its object after the last.
 */
using UnityEngine;
using Xunit;

public class EventManagerTests : Game
{
	[Fact]
	public void EventsRunInTurnEachAfterItsDelayAndTheManagerEndsByDeactivating()
	{
		GameObject go = null;
		Host.Build(() =>
		{
			go = Make.Object("Chain");
			Make.Add<EventManager>(go);
			Make.AddDisabled<EventGiveCoin>(go, "_coin", 5, "delay", 1.0f);
			Make.AddDisabled<EventGiveCoin>(go, "_coin", 7, "delay", 1.0f);
		});
		PlatformManager.SaveGame(Scenes.Level);
		int coin = PlayerManager.Player.Coin;

		// Each delay counts from the end of the previous event: 5 coin at 1.0 s and 7 more at 2.0
		// s, so the checks at 0.8, 1.2 and 2.3 s see 0, 5 and 12.
		Run(0.8f);
		Assert.Equal(coin, PlayerManager.Player.Coin);
		Run(0.4f);
		Assert.Equal(coin + 5, PlayerManager.Player.Coin);
		Assert.True(go.activeSelf);
		Run(1.1f);
		Assert.Equal(coin + 12, PlayerManager.Player.Coin);
		Assert.False(go.activeSelf);
	}
}
