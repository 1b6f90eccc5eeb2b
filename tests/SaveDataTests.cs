/*
 * Checks that progress and settings survive a restart, and how coins earned while away are offered
 * and collected. StartFromSaveWrittenAgo fakes an old save: it saves, restarts with the file kept,
 * back-dates the savedAtUtc stamp and starts again.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class SaveDataTests : GameTest
{
	// the game was last saved this many seconds ago, then started again
	private static void StartFromSaveWrittenAgo(double seconds)
	{
		Start();
		Data.SaveData(false);
		Host.Reset(keepSavedData: true);
		string path = Path.Combine(Application.persistentDataPath, "save.json");
		JsonNode save = JsonNode.Parse(File.ReadAllText(path));
		// A negative argument puts the stamp in the future, as when the device clock has been set
		// back.
		save["savedAtUtc"] = DateTime.UtcNow.AddSeconds(-seconds);
		File.WriteAllText(path, save.ToJsonString());
		Start(true);
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Start();
		OnlyPlainClicks();
		BreakLayers(3);
		Host.RunSeconds(2f);
		double coins = Data.coins;
		Click("settingsButton");
		Click("soundToggleButton");
		Restart();
		Assert.Equal(3, Game.curLayerId);
		Assert.Equal(coins, Data.coins);
		Assert.Equal(3, Data.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED));
		Assert.False(Data.soundEnabled);
		Assert.Equal("", Open());
	}

	[Fact]
	public void AwayCoinsAtTheStartAreCollectedFromTheAwardButtonsDialog()
	{
		StartFromSaveWrittenAgo(600);
		// Ten minutes away yields 139 pending coins, which reach the balance only once the
		// dialog's OK is pressed.
		Assert.Equal(139, Data.pendingAwayCoins);
		Click("awayCoinsAwardButton");
		Assert.Equal("DialogMessageOneButton", Open());
		Assert.Contains("139", Text("textLabel"));
		Assert.True(Game.gameHud.awayCoinsPopupShowing);
		Click("okButton");
		Assert.Equal(139, Data.coins);
		Assert.Equal(0, Data.pendingAwayCoins);
		Assert.False(Game.gameHud.awayCoinsPopupShowing);
		Assert.Null(GameObject.Find("awayCoinsAwardButton"));
	}

	[Fact]
	public void AwayCoinsOnResumeAndTheTimeAwayCountsAsIdle()
	{
		Start();
		Host.Away(600);
		Assert.Equal(139, Data.pendingAwayCoins);
		Assert.NotNull(GameObject.Find("awayCoinsAwardButton"));
		Host.RunFrame();
		// The away time also counts toward idling, so one frame after resuming the hero is asleep.
		Assert.True(Game.heroSleeping);
	}

	[Fact]
	public void ShortAbsencesAndAClockSetBackGiveNothing()
	{
		// The save is dated 600 seconds ahead and the later absence lasts only 100 seconds, and
		// neither may award coins.
		StartFromSaveWrittenAgo(-600);
		Host.Away(100);
		Assert.Equal(0, Data.pendingAwayCoins);
		Assert.Null(GameObject.Find("awayCoinsAwardButton"));
	}
}
