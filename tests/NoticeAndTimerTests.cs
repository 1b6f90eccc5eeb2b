/*
 * Checks that the first-start transfer notice survives opening its link but not its close button
 * or a restart, and how the building timer label prints the time left.
 */
using UnityEngine;
using Xunit;

public class NoticeAndTimerTests : GameTest
{
	[Fact]
	public void TheTransferNoticeShowsAtTheFirstStartOnly()
	{
		Start(showFirstStartNotice: true);
		Assert.Equal("PopupTransferToBriteLixGames", Open());
		Click("openInstructionsWebSiteButton");
		Assert.Equal(new[] { "https://example.com/transfer-instructions" }, Host.openedUrls);
		Assert.Equal("PopupTransferToBriteLixGames", Open());
		Click("closeButton");
		Assert.Equal("", Open());
		Restart();
		Assert.Equal("", Open());
	}

	[Fact]
	public void TheBuildingTimerShowsTheTimeLeftInWholeSeconds()
	{
		ProgressBarBuildingTimer timer = new GameObject("timer").AddComponent<ProgressBarBuildingTimer>();
		timer.SetAmounts(100f, 9.6f);
		// 100 total minus 9.6 done leaves 90.4, shown as 90 whole seconds; the 93784 below is one
		// day, two hours, three minutes and four seconds.
		Assert.Equal("1m 30s", timer.label.text);
		timer.SetAmounts(93784f, 0f);
		Assert.Equal("1d 2h 3m 4s", timer.label.text);
		timer.SetAmounts(3604f, 0f);
		Assert.Equal("1h 0m 4s", timer.label.text);
		timer.SetAmounts(5f, 5f);
		Assert.Equal("0s", timer.label.text);
	}
}
