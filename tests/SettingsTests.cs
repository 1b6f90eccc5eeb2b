/*
 * Exercises the settings popup: the values it shows, its toggles, number format, frame rate and
 * language, moving between sub-pages, link buttons and purchase restore. OpenSettings clicks the
 * settings button and returns the single popup, failing if none or several are open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	private static PopupSettings OpenSettings()
	{
		Click("settingsButton");
		return Host.FindAll<PopupSettings>().Single();
	}

	[Fact]
	public void OpeningShowsTheSavedSettings()
	{
		Start();
		// Sound is turned off before opening, so the sound toggle must reflect the stored value.
		Data.soundEnabled = false;
		PopupSettings settings = OpenSettings();
		Assert.Equal("Settings", settings.headingsLabel.text);
		Assert.Equal("30 FPS\nSaves battery", settings.fpsLabel.text);
		Assert.Equal("Version 1.0.0", settings.gameVersionLabel.text);
		Assert.Equal("Number format: 123,456", settings.numberFormatExampleLabel.text);
		Assert.Equal("settings_flag_england", settings.curLanguageFlagSprite.spriteName);
		Assert.True(settings.musicToggleButton.IsOn);
		Assert.False(settings.soundToggleButton.IsOn);
	}

	[Fact]
	public void TheTogglesStoreTheirSettingAndSoundOffPlaysNothing()
	{
		Start();
		OpenSettings();
		Click("musicToggleButton");
		Click("soundToggleButton");
		Assert.False(Data.musicEnabled);
		Assert.False(Data.soundEnabled);
		SoundEffect.Play("dirt_hit_1");
		// With sound off, playing an effect records nothing; once sound is back on, the same call
		// records one sound.
		Assert.Empty(Host.playedSounds);
		Click("soundToggleButton");
		SoundEffect.Play("dirt_hit_1");
		Assert.Single(Host.playedSounds);
	}

	[Fact]
	public void TheNumberFormatFlipsBetweenGroupedAndScientific()
	{
		Start();
		PopupSettings settings = OpenSettings();
		Click("numberFormatButtonUiItem");
		Assert.Equal("Number format: 1.23e5", settings.numberFormatExampleLabel.text);
		// Scientific mode keeps three significant digits, so 123456 becomes 1.23e5 and 2500000
		// becomes 2.50e6.
		Assert.Equal("2.50e6", 2500000d.SpecialFormat());
		Click("numberFormatButtonUiItem");
		Assert.Equal("Number format: 123,456", settings.numberFormatExampleLabel.text);
		Assert.Equal("2.50M", 2500000d.SpecialFormat());
		// Grouped mode shortens 2500000 to 2.50M, yet 1e15 still comes out in scientific form.
		Assert.Equal("1.00e15", 1e15.SpecialFormat());
	}

	[Fact]
	public void PagesOpenAndCloseOrEscapeGoesBackThenCloses()
	{
		Start();
		Tap(2);
		// Two taps and a second of running give the stats page a TAPS value of 2 to show.
		Host.RunSeconds(1f);
		PopupSettings settings = OpenSettings();
		Click("statsButtonUiItem");
		Assert.Equal("Stats", settings.headingsLabel.text);
		Assert.False(settings.mainContentGameObject.activeSelf);
		Assert.Equal("TAPS: 2", Text("TAPS"));
		// Escape on a sub-page goes back to the main page instead of closing the popup, and the
		// close buttons below do the same.
		PressEscape();
		Assert.True(settings.mainContentGameObject.activeSelf);
		Assert.False(settings.statsSubContentGameObject.activeSelf);
		Click("licensesButtonUiItem");
		Assert.Equal("Licenses", settings.headingsLabel.text);
		Click("closeButton");
		Click("termsOfUseButtonUiItem");
		Assert.True(settings.termsOfUseSubContentGameObject.activeSelf);
		Click("closeButton");
		Click("changeLanguageButtonUiItem");
		Assert.Equal("Language", settings.headingsLabel.text);
		Click("closeButton");
		Assert.Equal("Settings", settings.headingsLabel.text);
		Click("leaderboardsButtonUiItem");
		PressEscape();
		// Escape with a message dialog over the popup closes neither of them; only after OK does
		// Escape close the settings.
		Assert.Equal("PopupSettings, DialogMessageOneButton", Open());
		Click("okButton");
		PressEscape();
		Assert.Equal("", Open());
	}

	[Fact]
	public void LeaderboardsAndAchievementsSayThePlayerIsNotSignedIn()
	{
		Start();
		OpenSettings();
		Click("leaderboardsButtonUiItem");
		Assert.Equal(L.Get("NotSignedInGoogleGamesLeaderboards"), Text("textLabel"));
		Click("okButton");
		Click("achievementsButtonUiItem");
		Assert.Equal(L.Get("NotSignedInGoogleGamesAchievements"), Text("textLabel"));
	}

	[Fact]
	public void MoreGamesFacebookTwitterAndReviewOpenTheirAddresses()
	{
		Start();
		OpenSettings();
		Click("moreGamesButtonUiItem");
		Click("facebookButtonUiItem");
		Click("twitterButtonUiItem");
		Click("leaveReviewButtonUiItem");
		Assert.Equal("PopupSettings, DialogYesNo", Open());
		Click("yesButton");
		Assert.Equal("PopupSettings", Open());
		// Link buttons open their address at once, while review asks through a yes/no dialog
		// first; the list follows click order.
		Assert.Equal(new[] { "https://example.com/more-games", "https://example.com/facebook", "https://example.com/twitter", "https://example.com/rate-game" }, Host.openedUrls);
	}

	[Fact]
	public void TheFpsButtonSwitchesBetween30And60AndTheChoiceIsKept()
	{
		Start();
		PopupSettings settings = OpenSettings();
		Click("fpsButtonUiItem");
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("60 FPS\nHigh performance", settings.fpsLabel.text);
		// The 60 FPS choice is applied again after a restart, and a second click switches back to
		// 30.
		Restart();
		Assert.Equal(60, Application.targetFrameRate);
		OpenSettings();
		Click("fpsButtonUiItem");
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Theory]
	[InlineData("changeLanguageToEnglishButtonUiItem", LocLanguageType.English, "LanguageNameEnglish", "settings_flag_england")]
	[InlineData("changeLanguageToBrazilianPortugueseButtonUiItem", LocLanguageType.BrazilianPortuguese, "LanguageNameBrazilianPortuguese", "settings_flag_brazil")]
	[InlineData("changeLanguageToRussianButtonUiItem", LocLanguageType.Russian, "LanguageNameRussian", "settings_flag_russia")]
	[InlineData("changeLanguageToFrenchButtonUiItem", LocLanguageType.French, "LanguageNameFrench", "settings_flag_france")]
	[InlineData("changeLanguageToGermanButtonUiItem", LocLanguageType.German, "LanguageNameGerman", "settings_flag_germany")]
	[InlineData("changeLanguageToItalianButtonUiItem", LocLanguageType.Italian, "LanguageNameItalian", "settings_flag_italy")]
	[InlineData("changeLanguageToSpanishLatinAmericaButtonUiItem", LocLanguageType.SpanishLatinAmerica, "LanguageNameSpanish", "settings_flag_spain")]
	public void EachLanguageIsChosenAfterAConfirmation(string button, LocLanguageType language, string languageNameKey, string flag)
	{
		Start();
		// The language at the start is set to something other than the target, so every case is a
		// real change that needs confirming.
		Data.SetLanguage(language == LocLanguageType.English ? LocLanguageType.German : LocLanguageType.English);
		OpenSettings();
		Click("changeLanguageButtonUiItem");
		Click(button);
		// The confirmation text is the template with its [language] placeholder replaced by the
		// chosen language's localized name.
		Assert.Equal(L.Get("LanguageChangeConfirmationDialog").Replace("[language]", L.Get(languageNameKey)), Text("textLabel"));
		Click("yesButton");
		Assert.Equal(language, Data.currentLanguage);
		Assert.Equal("", Open());
		Assert.Equal(flag, OpenSettings().curLanguageFlagSprite.spriteName);
		// The heading reads Settings only when English was chosen, which shows the interface text
		// changed language.
		Assert.Equal(language == LocLanguageType.English, Text("headingsLabel") == "Settings");
	}

	[Fact]
	public void RestoringPurchasesWaitsForTheStoreAndMarksTheOwnedPacks()
	{
		Start();
		PopupSettings settings = OpenSettings();
		// The restore button is hidden, so it is pressed through SimulateClick.
		Assert.False(settings.restorePurchasesButtonUiItem.gameObject.activeSelf);
		int dialogsShown = 0;
		// Restore results are counted from log messages; no dialog stays open, as the later check
		// for PopupSettings alone shows.
		Application.LogCallback countDialogs = (text, stack, type) => dialogsShown += text.Contains("restore purchases") ? 1 : 0;
		Application.logMessageReceived += countDialogs;
		settings.restorePurchasesButtonUiItem.SimulateClick();
		Assert.False(Data.turboTapperPackPurchased);
		AppStoreBilling.ownedProductIdsForTest.Add(IapManager.TURBO_TAPPER_PACK_PRODUCT_ID);
		settings.restorePurchasesButtonUiItem.SimulateClick();
		Application.logMessageReceived -= countDialogs;
		Assert.Equal(2, dialogsShown);
		Assert.Equal("PopupSettings", Open());
		// The first restore, with nothing owned, marked no pack; the second, with the product
		// owned, marks that pack only.
		Assert.True(Data.turboTapperPackPurchased);
		Assert.False(Data.noAdsPackPurchased);
		Click("closeButton");

		// the turbo tapper pack: 5 sleep clicks, and a held touch keeps clicking
		Host.RunSeconds(30.5f);
		// After half a minute idle the hero is asleep, and it stays asleep through four clicks.
		for (int i = 0; i < 4; i++) { Click("dirtBlocksClickAreaUiItem"); }
		Assert.True(Game.heroSleeping);
		Click("dirtBlocksClickAreaUiItem");
		Assert.False(Game.heroSleeping);
		Host.RunSeconds(1f);
		double taps = Data.ReadStat(GameStatType.TAPS);
		Tap();
		for (int i = 0; i < 30; i++)
		{
			Host.AddTouch(new Vector2(100f, 300f), TouchPhase.Stationary);
			Host.RunFrame();
		}
		Host.RunSeconds(1f);
		// A tap, a touch held still for 30 frames and one more second must add between 10 and 13
		// taps, a range rather than an exact count.
		Assert.InRange(Data.ReadStat(GameStatType.TAPS) - taps, 10, 13);
	}
}
