// Drives the game as the example does: the scene from the example's builder, frames, clicks and touches.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> loggedExceptions = new List<string>();

	protected GameTest()
	{
		Host.Reset();
		AppStoreBilling.ownedProductIdsForTest.Clear();
		Application.logMessageReceived += RecordException;
	}

	// no test may leave an exception behind in the frames it ran
	public void Dispose()
	{
		Application.logMessageReceived -= RecordException;
		System.IO.Directory.Delete(Application.persistentDataPath, true);
		Assert.Empty(loggedExceptions);
	}

	private void RecordException(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) { loggedExceptions.Add(condition); }
	}

	protected static PlayerDataManager Data { get { return PlayerDataManager.Instance; } }
	protected static ClickGame Game { get { return ClickGame.Instance; } }

	// the game's start, past its first-start notice unless a test wants it
	protected static ClickGame Start(bool showFirstStartNotice = false)
	{
		if (!showFirstStartNotice) { Data.SetFlag(FlagType.TRANSFER_TO_BRITELIX_GAMES_SHOWN); }
		ClickGameScene.Register();
		ClickGameScene.Build();
		Host.RunFrame();
		return Game;
	}

	// the game is left (which pauses and saves it) and started again from its save
	protected static ClickGame Restart()
	{
		Host.Pause(true);
		Host.Reset(keepSavedData: true);
		return Start(true);
	}

	// no critical hits and no damage over time, so each tap deals exactly the click damage
	protected static void OnlyPlainClicks()
	{
		Game.player.ModifyStat(PlayerStatType.CriticalChance, -Game.player.ReadStat(PlayerStatType.CriticalChance));
		Game.player.ModifyStat(PlayerStatType.Dps, -Game.player.ReadStat(PlayerStatType.Dps));
	}

	protected static void Tap(int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			ClickGameScene.TouchDirt();
			Host.RunFrame();
		}
	}

	protected static void Click(string buttonName)
	{
		GameObject.Find(buttonName).GetComponent<tk2dUIItem>().SimulateClick();
	}

	protected static string Text(string labelName)
	{
		return Host.FindAll<TextMeshPro>().Last(t => t.name == labelName).text;
	}

	protected static string Open()
	{
		return string.Join(", ", Host.FindAll<PopupBase>().Select(p => p.GetType().Name));
	}

	protected static void PressEscape()
	{
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame();
	}

	protected static void BreakLayers(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Game.InstantKillLayer();
			Host.RunSeconds(0.5f);
		}
	}
}
