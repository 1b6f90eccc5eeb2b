/*
 * Checks that prestige replaces the running game with a fresh one at layer zero and banks the
 * pending fossils. It also checks that coins and per-game stats are cleared, lifetime stats are
 * kept, and banked fossils survive a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PrestigeTests : GameTest
{
	[Fact]
	public void PrestigeBanksTheFossilsAndStartsThePlanetAgain()
	{
		ClickGame first = Start();
		OnlyPlainClicks();
		BreakLayers(4);
		Data.pendingFossils = 10;
		Game.CreateItemDrops(ItemDropType.PENDING_FOSSIL, 5);
		Game.Prestige(true);
		Host.RunSeconds(4.5f);
		Assert.NotSame(first, Game);
		Assert.Equal(0, Game.curLayerId);
		// The 30 comes from the ten pending fossils, the five dropped ones and the true argument;
		// the later plain prestige adds only its ten, giving 40.
		Assert.Equal(30, Data.fossils);
		Assert.Equal(0, Data.pendingFossils);
		Assert.Equal(0, Data.coins);
		Assert.Equal(0, Data.ReadStat(GameStatType.CUR_GAME_TOTAL_GROUND_LAYERS_DESTROYED));
		Assert.Equal(4, Data.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED));
		Assert.Equal(1, Data.ReadStat(GameStatType.NUM_TIMES_PRESTIGED));
		Assert.True(Host.FindAll<DirtTopArea>().Last().earthworms.activeSelf);

		Data.pendingFossils = 10;
		Game.Prestige();
		Host.RunSeconds(4.5f);
		Assert.Equal(40, Data.fossils);
		Assert.Equal(2, Data.ReadStat(GameStatType.NUM_TIMES_PRESTIGED));
		Restart();
		Assert.Equal(40, Data.fossils);
	}
}
