/*
 * Takes a player flagged as a beta player through startup popups across two restarts, and checks
 * that yes/no dialogs stack over other dialogs and close after either answer.
 */
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
	[Fact]
	public void ABetaPlayerGetsDiamondsThenTheReviewPromptOnce()
	{
		Data.SetFlag(FlagType.WAS_BETA_PLAYER);
		Start();
		Host.RunSeconds(0.7f);
		Assert.Equal("", Open());
		// The reward popup must not be open at 0.7 seconds but must be at 0.9, so its delay falls
		// between the two.
		Host.RunSeconds(0.2f);
		Assert.Equal("PopupBetaPlayerReward", Open());
		Assert.Equal("100", Text("numDiamondsLabel"));
		Click("closeButton");
		Assert.Equal(100, Data.diamonds);
		Assert.True(Data.FlagIsSet(FlagType.BETA_DIAMONDS_GIVEN));

		Restart();
		Assert.Equal("DialogYesNo", Open());
		Assert.True(Data.FlagIsSet(FlagType.ASK_FOR_REVIEW_SHOWN_BETA_PLAYER));
		Click("yesButton");
		Assert.Equal("", Open());
		Assert.Equal(new[] { "https://example.com/rate-game" }, Host.openedUrls);
		// A third start shows nothing and the balance stays 100, so both the reward and the review
		// prompt happen only once.
		Restart();
		Host.RunSeconds(1f);
		Assert.Equal("", Open());
		Assert.Equal(100, Data.diamonds);
	}

	[Fact]
	public void AYesNoDialogClosesAfterEitherAnswerAndClosingNothingDoesNothing()
	{
		Start();
		int answers = 0;
		ModalDialogManager dialogs = ModalDialogManager.Instance;
		dialogs.ShowDialog<DialogMessageOneButton>("under", new DialogDataMessageOneButton("under", UiTransitionType.None, null));
		dialogs.ShowDialog<DialogYesNo>("no", new DialogDataYesNo("t", "x", () => answers++, null, "No", "Yes", UiTransitionType.None));
		Click("noButton");
		dialogs.ShowDialog<DialogYesNo>("yes", new DialogDataYesNo("t", "x", null, null, "No", "Yes", UiTransitionType.None));
		Assert.Equal("Yes", Text("yesButtonLabel"));
		Click("yesButton");
		// Only the first dialog had a callback, and it was answered with No, so a count of one
		// shows the third constructor argument runs on No.
		Assert.Equal(1, answers);
		Assert.Equal("DialogMessageOneButton", Open());
		dialogs.CloseDialog();
		// The first close removes the one-button dialog left underneath; the second finds nothing
		// open and must leave no dialog showing.
		dialogs.CloseDialog();
		Assert.False(dialogs.dialogIsShowing);
	}
}
