// One test for each job of the game (../shared/PLAN.md), driven through the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void LaunchShowsTheMenuAndReadsSavedDataBackAfterARestart()
	{
		Assert.Equal(GameState.GameReady, Game.mGameState);
		Assert.True(Find("MenuPanel").activeSelf);
		Assert.True(Find("MenuMusic").activeSelf);
		Assert.Equal("Car(Clone)", Game.mPlayer.name);
		Assert.All(new[] { "_Projectiles", "_Effects", "_Civilians", "_Audio" }, n => Assert.NotNull(Find(n)));
		Frames(70);
		Assert.Equal(0f, Get<TweenAlpha>("BlackFade").alpha);
		Game.UpdateCoin(7);

		// Launch resets the statics and the engine but keeps the data folder, so the 7 coins and
		// their label must come back from saved data, with still just one BlackFade.
		Launch();
		Assert.Equal(7, GameManager.Coin);
		Assert.Equal("7@", Label("CoinLabel"));
		Assert.Single(Host.Objects, g => g.name == "BlackFade");
	}
}
