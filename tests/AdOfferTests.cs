/*
 * Drives the special ad offer popup through the Host frame loop. It opens on its own between 59
 * and 60.1 seconds of play; offer 0 shows 25 diamonds and offer 1 adds 5 DPS. Yes gives the reward
 * about a second later, No or Escape gives none, and the no-ads pack pays out at once. Analytics
 * are read back from AnalyticsService.sentEvents.
 */
using UnityEngine;
using Xunit;

public class AdOfferTests : GameTest
{
	// the offer as AdOfferManager shows it
	private static PopupSpecialAdOffer ShowOffer(int defAdOfferId)
	{
		// Shows the offer straight away with a chosen id instead of waiting for the timer.
		PopupManager.Instance.ShowPopupOnStack<PopupSpecialAdOffer>(new PopupDataSpecialAdOffer(defAdOfferId), true, 0f, 0f);
		return Host.FindAll<PopupSpecialAdOffer>()[0];
	}

	[Fact]
	public void TheOfferAppearsByItselfAfterAWhileOfPlayAndShowsItsReward()
	{
		Start();
		Host.RunSeconds(59f);
		Assert.Equal("", Open());
		Host.RunSeconds(1.1f);
		Assert.Equal("PopupSpecialAdOffer", Open());
		Click("noButton");
		PopupSpecialAdOffer diamonds = ShowOffer(0);
		Assert.True(diamonds.diamondsGameObject.activeSelf);
		Assert.Equal("25", diamonds.numDiamondsLabel.text);
		Click("noButton");
		PopupSpecialAdOffer dps = ShowOffer(1);
		Assert.False(dps.diamondsGameObject.activeSelf);
		Assert.Equal("+5 damage per second", dps.specialOfferDescLabel.text);
	}

	[Fact]
	public void YesPlaysTheVideoThenGivesTheRewardOnce()
	{
		Start();
		AnalyticsService.sentEvents.Clear();
		ShowOffer(1);
		Click("yesButton");
		// The second Yes and the Escape must neither add a second reward nor cancel the first: DPS
		// goes from 1 to 6 only once.
		Click("yesButton");
		PressEscape();
		Assert.Equal(1, Game.player.dps);
		Host.RunSeconds(1.1f);
		Assert.Equal(6, Game.player.dps);
		Assert.Equal("", Open());
		Assert.Equal(new[] { "special_ad_offer(1, True)", "rewarded_ad_reason(SpecialAdOffer)" }, AnalyticsService.sentEvents);
		ShowOffer(0);
		Click("yesButton");
		Host.RunSeconds(1.1f);
		Assert.Equal(25, Data.diamonds);
	}

	[Fact]
	public void NoOrEscapeClosesTheOfferWithoutAReward()
	{
		Start();
		AnalyticsService.sentEvents.Clear();
		ShowOffer(0);
		Click("noButton");
		ShowOffer(0);
		PressEscape();
		Assert.Equal("", Open());
		Assert.Equal(0, Data.diamonds);
		Assert.Equal(new[] { "special_ad_offer(0, False)", "special_ad_offer(0, False)" }, AnalyticsService.sentEvents);
		Host.RunSeconds(59f);
		Assert.Equal("", Open());
	}

	[Fact]
	public void WithTheNoAdsPackYesRewardsWithoutAVideo()
	{
		Start();
		AppStoreBilling.ownedProductIdsForTest.Add(IapManager.NO_ADS_PACK_PRODUCT_ID);
		IapManager.Instance.RestorePurchases(success => { });
		ShowOffer(0);
		Click("yesButton");
		Assert.Equal(25, Data.diamonds);
		Assert.Equal("", Open());
	}
}
