/*
 * Checks digging end to end: each test starts the game, feeds touches, clicks and frames through
 * Host, and reads back layer HP, drops, stats and sounds. The figures rest on the starting stats
 * the assertions show, such as click damage 1 and DPS 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DiggingTests : GameTest
{
	/// <summary>
	/// Item drops are found as sprites named after their drop type, such as COIN.
	/// </summary>
	private static int Drops(string itemType) { return Host.FindAll<tk2dSprite>().Count(s => s.name == itemType); }

	[Fact]
	public void ATouchOnTheDirtDealsItsTapsOfClickDamageWithANumberAndOneSound()
	{
		Start();
		OnlyPlainClicks();
		// One extra tap per touch: with click damage 1, a single touch takes 2 HP and shows two
		// damage numbers of 1, yet plays only one sound.
		Game.player.ModifyStat(PlayerStatType.NumTapsPerActualTap, 1);
		double hp = Game.dirtLayerLogic.hp;
		Host.playedSounds.Clear();
		Tap();
		Assert.Equal(hp - 2, Game.dirtLayerLogic.hp);
		Assert.Equal(new[] { "dirt_hit_1" }, Host.playedSounds.Select(s => s.Key));
		Assert.Equal(2, Host.FindAll<DamageNumber>().Count(d => d.gameObject.activeInHierarchy && d.label.text == "1"));
	}

	[Fact]
	public void TouchesOutsideTheDirtOrWhileSomethingIsOpenDoNothing()
	{
		Start();
		OnlyPlainClicks();
		double hp = Game.dirtLayerLogic.hp;
		Host.AddTouch(new Vector2(1f, 1f));
		Host.RunFrame();
		// An open dialog, and then an open popup, must each swallow the tap.
		ModalDialogManager.Instance.ShowDialog<DialogWaitingForSomething>("test", new DialogDataWaitingForSomething("..."));
		Tap();
		ModalDialogManager.Instance.CloseDialog();
		PopupManager.Instance.ShowPopupOnStack<PopupCoreSampleComic>(null, true, 0f, 0f);
		Tap();
		Assert.Equal(hp, Game.dirtLayerLogic.hp);
	}

	[Fact]
	public void AMouseClickOnTheDirtDealsClickDamage()
	{
		Start();
		OnlyPlainClicks();
		double hp = Game.dirtLayerLogic.hp;
		// (100, 300) lies inside the dirt click area; the stub camera makes screen and world units
		// the same.
		Host.SetMousePosition(new Vector3(100f, 300f));
		Click("dirtBlocksClickAreaUiItem");
		Assert.Equal(hp - 1, Game.dirtLayerLogic.hp);
	}

	[Fact]
	public void DamageOverTimeIsDpsTimesFrameTimeAndCriticalHitsDealCriticalDamage()
	{
		Start();
		// Brings critical chance down by 0.05 so that DPS over the next second deals its plain 1
		// damage.
		Game.player.ModifyStat(PlayerStatType.CriticalChance, -0.05);
		double hp = Game.dirtLayerLogic.hp;
		Host.RunSeconds(1f);
		Assert.Equal(hp - 1, Game.dirtLayerLogic.hp, 3);
		OnlyPlainClicks();
		// Raising critical chance by 1 makes the tap critical: 1 click damage becomes 5, shown as
		// "5!".
		Game.player.ModifyStat(PlayerStatType.CriticalChance, 1);
		hp = Game.dirtLayerLogic.hp;
		Tap();
		Assert.Equal(hp - 5, Game.dirtLayerLogic.hp);
		Assert.Contains(Host.FindAll<DamageNumber>(), d => d.gameObject.activeInHierarchy && d.label.text == "5!");
	}

	[Fact]
	public void ABrokenLayerDropsCoinsThatAreCollectedThenTheNextLayerFollows()
	{
		Start();
		OnlyPlainClicks();
		Host.playedSounds.Clear();
		// Ten 1-damage taps break the 10 HP first layer, which drops 2 coins and counts in both
		// layer stats.
		Tap(10);
		Assert.Equal(1, Game.curLayerId);
		Assert.Equal(2, Drops("COIN"));
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, float>("layer_destroyed_dirt", 1f), Host.playedSounds);
		Assert.Equal(1, Data.ReadStat(GameStatType.NORMAL_GROUND_LAYERS_DESTROYED));
		Assert.Equal(1, Data.ReadStat(GameStatType.CUR_GAME_TOTAL_GROUND_LAYERS_DESTROYED));
		Tap();
		// Right after the break, max HP still reads 10; 0.3 seconds later the next layer's max HP
		// is 11.5.
		Assert.Equal(10, Game.dirtLayerLogic.maxHp);
		Host.RunSeconds(0.3f);
		Assert.Equal(11.5, Game.dirtLayerLogic.maxHp, 6);
		Game.InstantKillLayer();
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, float>("layer_destroyed_dirt", 0.4f), Host.playedSounds);
		Host.RunSeconds(2f);
		Assert.Equal(0, Drops("COIN"));
		// The total is 10 / 4 = 2.5 for the first layer plus 11.5 / 4 for the second, a quarter of
		// each layer's max HP.
		Assert.Equal(2.5 + 11.5 / 4, Data.coins, 6);
	}

	[Fact]
	public void CoinDropsGrowWithTheTimeALayerTookUpToEight()
	{
		Start();
		OnlyPlainClicks();
		// A layer taking 2.5 seconds drops 5 coins; one taking 6 more seconds is capped at 8.
		Host.RunSeconds(2.5f);
		Game.InstantKillLayer();
		Assert.Equal(5, Drops("COIN"));
		Host.RunSeconds(6f);
		Game.InstantKillLayer();
		Assert.Equal(8, Drops("COIN"));
	}

	[Fact]
	public void FinalLayersOfAnAreaDropFossilsAndRubiesComeFromLayerTen()
	{
		Start();
		OnlyPlainClicks();
		Random.InitState(3);
		BreakLayers(10);
		Host.RunSeconds(2f);
		Assert.Equal(10, Data.pendingFossils);
		Assert.Equal(0, Data.diamonds);
		Assert.Equal(1, Data.ReadStat(GameStatType.OBSIDIAN_LAYERS_DESTROYED));
		// Rubies only come from layer ten on, so diamonds show up only after the later 39 layers.
		BreakLayers(39);
		Host.RunSeconds(2f);
		Assert.Equal(40, Data.pendingFossils);
		Assert.True(Data.diamonds > 0);
	}

	[Fact]
	public void TheCoreSampleCompletesThePlanetAndStopsTheDigging()
	{
		Start();
		OnlyPlainClicks();
		DefPlanet completed = null;
		// The event is static, so the handler is removed again to keep it out of later tests.
		ClickGame.PlanetCompleted handler = p => completed = p;
		ClickGame.OnPlanetCompleted += handler;
		BreakLayers(49);
		Host.RunSeconds(2f);
		double coins = Data.coins;
		Assert.True(Game.dirtLayerLogic.isCoreSample);
		Game.InstantKillLayer();
		ClickGame.OnPlanetCompleted -= handler;
		Assert.Equal(0, Drops("COIN"));
		Assert.Equal(1, Drops("CORE_SAMPLE"));
		Assert.Same(Data.activePlanetDef, completed);
		Assert.True(Data.activePlanetData.currentlyComplete);
		Assert.Equal(1, Data.activePlanetData.numTimesCompleted);
		Assert.Equal(1, Data.ReadStat(GameStatType.NUM_TIMES_PLANET_0_COMPLETED));
		Assert.Contains("planet_complete_first_time(0)", AnalyticsService.sentEvents);
		Assert.False(Game.dirtLayerLogic.hpBar.gameObject.activeSelf);
		Host.RunSeconds(2f);
		Assert.Equal("PopupCoreSampleComic", Open());
		Assert.Equal(1, Data.coreSamples);
		// The core sample pays no coins, and after the comic closes, neither taps, DPS nor auto
		// clicks do damage.
		Assert.Equal(coins, Data.coins);
		Click("closeButton");
		double hp = Game.dirtLayerLogic.hp;
		Game.player.ModifyStat(PlayerStatType.Dps, 1);
		Game.EnableAutoClick(true);
		Tap();
		Host.RunSeconds(1f);
		Assert.Equal(hp, Game.dirtLayerLogic.hp);
	}

	[Fact]
	public void TheProspectorSleepsAfterThirtyIdleSecondsAndWakesAfterTheSleepClicks()
	{
		Start();
		// The prospector falls asleep between 29.5 and 30.5 idle seconds, which halves DPS from 1
		// to 0.5.
		Host.RunSeconds(29.5f);
		Assert.False(Game.heroSleeping);
		Host.RunSeconds(1f);
		Assert.True(Game.heroSleeping);
		Assert.Equal(0.5, Game.player.dps);
		Assert.Equal("prospector_sleep", Host.FindAll<Prospector>().Last().sprite.spriteName);
		Assert.Equal(1, Data.ReadStat(GameStatType.NUM_TIMES_PROSPECTOR_FELL_ASLEEP));
		// One tap is not enough to wake it; the second one does, and DPS returns to 1.
		Tap();
		Assert.True(Game.heroSleeping);
		Tap();
		Assert.False(Game.heroSleeping);
		Assert.Equal(1, Game.player.dps);
	}

	[Fact]
	public void EarthwormsComeAtLayerTenWithoutAPrestige()
	{
		Start();
		OnlyPlainClicks();
		GameObject earthworms = Host.FindAll<DirtTopArea>().Last().earthworms;
		BreakLayers(9);
		Assert.False(earthworms.activeSelf);
		BreakLayers(1);
		Assert.True(earthworms.activeSelf);
	}

	[Fact]
	public void EachSecondTheTapsDamageAndPlayTimeGoIntoTheStats()
	{
		Start();
		OnlyPlainClicks();
		Host.RunSeconds(1f);
		// Three taps in one second and two in the next give a total of 5 and a best second of 3,
		// for both taps and damage at 1 per tap.
		Tap(3);
		Host.RunSeconds(1f);
		Tap(2);
		Host.RunSeconds(1f);
		Assert.Equal(5, Data.ReadStat(GameStatType.TAPS));
		Assert.Equal(5, Data.ReadStat(GameStatType.CUR_GAME_TAPS));
		Assert.Equal(3, Data.ReadStat(GameStatType.MAX_TAPS_IN_ONE_SECOND));
		Assert.Equal(5, Data.ReadStat(GameStatType.DAMAGE_DEALT), 1);
		Assert.Equal(3, Data.ReadStat(GameStatType.MAX_DAMAGE_IN_ONE_SECOND));
		Assert.True(Data.playTimeSeconds >= 3);
	}

	[Fact]
	public void AutoClicksFireAtTheirRateAndInstantKillsQueueWhileALayerBreaks()
	{
		Start();
		OnlyPlainClicks();
		// Five auto clicks a second for 3 seconds make about 15; the range allows for frame
		// timing.
		Game.EnableAutoClick(true, 5);
		Host.RunSeconds(3f);
		Assert.InRange(Data.ReadStat(GameStatType.TAPS), 12, 16);
		Game.EnableAutoClick(false);
		Host.RunSeconds(0.5f);
		int layer = Game.curLayerId;
		// Kills issued while a layer is breaking queue up, so all three land within 2 seconds.
		Game.InstantKillLayer();
		Game.InstantKillLayer();
		Game.InstantKillLayer();
		Host.RunSeconds(2f);
		Assert.Equal(layer + 3, Game.curLayerId);
	}

	[Fact]
	public void TheBuyQuantityCyclesAndIsAnnounced()
	{
		Start();
		var announced = new System.Collections.Generic.List<int>();
		ClickGame.BuyQuantityModified handler = q => announced.Add(q);
		ClickGame.OnBuyQuantityModified += handler;
		for (int i = 0; i < 5; i++) { Game.IncrementBuyQuantityType(); }
		ClickGame.OnBuyQuantityModified -= handler;
		// Starting from 1, five increments visit 10, 25, 100 and -1, then wrap back to 1.
		Assert.Equal(new[] { 10, 25, 100, -1, 1 }, announced);
	}

	[Fact]
	public void CoinsForATimePeriodCountEachLayerAsItsKillTimePlusALittle()
	{
		Start();
		// 280 seconds is worth 65 coins at the starting stats and 250 with the minimum DPS for
		// boss rewards; three rubies then give 3 diamonds.
		Assert.Equal(65, Game.CalculateCoinsEarnedFromTimePeriod(280));
		OnlyPlainClicks();
		Assert.Equal(250, Game.CalculateCoinsEarnedFromTimePeriodWithMinDpsForBossRewards(280));
		Game.CreateItemDrops(ItemDropType.RUBY, 3, Vector3.zero, false);
		Host.RunSeconds(2f);
		Assert.Equal(3, Data.diamonds);
	}

	private class Thrower : MonoBehaviour
	{
		void Update() { throw new System.InvalidOperationException("broken"); }
	}

	[Fact]
	public void AfterAnExceptionTapsDealNoDamage()
	{
		Start();
		OnlyPlainClicks();
		double hp = Game.dirtLayerLogic.hp;
		new GameObject("thrower").AddComponent<Thrower>();
		Host.RunFrame();
		Tap();
		Assert.Equal(hp, Game.dirtLayerLogic.hp);
		// Distinct folds the copies logged on each frame into one.
		Assert.Equal(new[] { "InvalidOperationException: broken" }, loggedExceptions.Distinct());
		loggedExceptions.Clear();
	}

	[Fact]
	public void DamageNumbersGoBackToThePoolAndAreShownAgain()
	{
		Start();
		OnlyPlainClicks();
		Tap();
		// Damage numbers are pooled: after 1 second the shown one is hidden, and the next tap
		// reuses it without making more.
		DamageNumber first = Host.FindAll<DamageNumber>().Last();
		int made = Host.FindAll<DamageNumber>().Count;
		Host.RunSeconds(1f);
		Assert.False(first.gameObject.activeSelf);
		Tap();
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(made, Host.FindAll<DamageNumber>().Count);
	}

	[Fact]
	public void EscapeQuitsOnlyWhenNothingIsOpen()
	{
		Start();
		// Escape with a popup open does not quit; with nothing open, it sets Host.quitRequested
		// through Application.Quit.
		PopupManager.Instance.ShowPopupOnStack<PopupCoreSampleComic>(null, true, 0f, 0f);
		PressEscape();
		Assert.False(Host.quitRequested);
		Click("closeButton");
		Game.PlayBigBangAnimationsDebug();
		PressEscape();
		Assert.True(Host.quitRequested);
	}
}
