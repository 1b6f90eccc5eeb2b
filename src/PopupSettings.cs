using UnityEngine;
using TMPro;

// A popup for settings stuff
public class PopupSettings : PopupBase
{
	public GameObject mainContentGameObject;		// the gameobject containing all the main content, so we can hide it when we show other sub content
	public GameObject statsSubContentGameObject;	// the gameobject containing the stats sub content
	public GameObject licensesSubContentGameObject;	// the gameobject containing the licenses sub content
	public GameObject termsOfUseSubContentGameObject;	// the gameobject containing the terms of use sub content
	public GameObject languagesSubContentGameObject;	// the gameobject containing the languages sub content
	public TextMeshPro headingsLabel;			// the label with the heading in it (the stats scrolling list)
	public tk2dSlicedSprite listBgSprite;			// the sprite containing the area where we can see the stats. we need this because we need to figure out how long the visible area should be (our list bg sprite)
	public SettingsStatsScrollingList statsScrollingList;	// the scrolling list used to display the stats
	public SettingsLicensesScrollingList licensesScrollingList;	// the scrolling list used to display the licenses
	public SettingsTermsOfUseScrollingList termsOfUseScrollingList;	// the scrolling list used to display the terms of use
	public tk2dUIItem closeButton;					// the button used to close the popup
	public tk2dUILayout uiLayout;					// the layout for the entire popup
	public tk2dUIToggleButton musicToggleButton;	// the music toggle button
	public tk2dUIToggleButton soundToggleButton;	// the sound toggle button
	public tk2dUIItem numberFormatButtonUiItem;		// the button used to change the number format
	public TextMeshPro numberFormatExampleLabel;		// an example label that changes depending on the number format in use
	public tk2dUIItem statsButtonUiItem;			// the button used to view the stats details
	public tk2dUIItem leaderboardsButtonUiItem;		// the button used to view leaderboards
	public tk2dUIItem achievementsButtonUiItem;		// the button used to view achievements
	public tk2dUIItem moreGamesButtonUiItem;		// the button used to view the more games page
	public tk2dUIItem facebookButtonUiItem;			// the button used to view our facebook page
	public tk2dUIItem twitterButtonUiItem;			// the button used to view our twitter lading page
	public tk2dUIItem licensesButtonUiItem;			// the button used to view the licenses page
	public tk2dUIItem fpsButtonUiItem;					// the button used to change the fps
	public TextMeshPro fpsLabel;					// the label used to show/change the fps
	public tk2dUIItem leaveReviewButtonUiItem;		// the button used to leave a review
	public tk2dUIItem restorePurchasesButtonUiItem;	// the button used to restore purchases
	public tk2dUIItem changeLanguageButtonUiItem;	// the button used to view the change language page
	public tk2dSprite curLanguageFlagSprite;			// the sprite showing the flag of the current language
	public TextMeshPro gameVersionLabel;				// the label showing the game version
	public tk2dUIItem termsOfUseButtonUiItem;			// the button used to show the terms of use subpage (only visible on some platforms)
	public tk2dUIItem changeLanguageToEnglishButtonUiItem;	// the button changing the language to english (english)
	public tk2dUIItem changeLanguageToBrazilianPortugueseButtonUiItem;	// the button changing the language to pt-BR (Brazilian Portuguese)
	public tk2dUIItem changeLanguageToRussianButtonUiItem;	// the button changing the language to ru (Russian)
	public tk2dUIItem changeLanguageToFrenchButtonUiItem;	// the button changing the language to fr (French)
	public tk2dUIItem changeLanguageToGermanButtonUiItem;	// the button changing the language to de (German)
	public tk2dUIItem changeLanguageToItalianButtonUiItem;	// the button changing the language to it (Italian)
	public tk2dUIItem changeLanguageToSpanishLatinAmericaButtonUiItem;	// the button changing the language to es-419 (Spanish - latin america)

	public tk2dSprite achievementIconSprite;		// the achievement icon sprite graphic we swap depending on whether Google Play Games or GameCenter is in use
	public tk2dSprite leaderboardIconSprite;		// the leaderboard icon sprite graphic we swap depending on whether Google Play Games or GameCenter is in use
	private bool mShowingSubContent;					// whether we are showing the sub content or not
	private GameObject mSubContentGameObject;		// reference to the sub content gameobject we are showing
	private double mNumberFormatExampleNumber = 123456;	// hardcoded number for number format example

	// Delegate for music toggled
	private static System.Action<bool> OnMusicToggled;

	// Delegate for stats button clicked
	private static System.Action OnStatsButtonClicked;

	// Delegate for leaderboards button clicked
	private static System.Action OnLeaderboardsButtonClicked;

	// Delegate for achievements button clicked
	private static System.Action OnAchievementsButtonClicked;

	// Delegate for more games button clicked
	private static System.Action OnMoreGamesButtonClicked;

	// Delegate for facebook button clicked
	private static System.Action OnFacebookButtonClicked;

	// Delegate for twitter button clicked
	private static System.Action OnTwitterButtonClicked;

	// Delegate for licenses button clicked
	private static System.Action OnLicensesButtonClicked;

	/// <summary>
	/// Every handler added here is removed in OnDisable, so the popup can be re-enabled without
	/// each click firing twice; keep the two lists matched when adding a button.
	/// </summary>
	void OnEnable()
	{
		// close
		closeButton.OnClick += HandleCloseClicked;

		// music and sound
		musicToggleButton.OnToggle += MusicToggled;
		soundToggleButton.OnToggle += SoundToggled;

		// number formatting
		numberFormatButtonUiItem.OnClick += HandleNumberFormatButtonClicked;

		// gamecenter
		statsButtonUiItem.OnClick += HandleStatsButtonClicked;
		leaderboardsButtonUiItem.OnClick += HandleLeaderboardsButtonClicked;
		achievementsButtonUiItem.OnClick += HandleAchievementsButtonClicked;

		// sociability
		moreGamesButtonUiItem.OnClick += HandleMoreGamesButtonClicked;
		facebookButtonUiItem.OnClick += HandleFacebookButtonClicked;
		twitterButtonUiItem.OnClick += HandleTwitterButtonClicked;
		licensesButtonUiItem.OnClick += HandleLicensesButtonClicked;

		// performance
		fpsButtonUiItem.OnClick += HandleFpsButtonClicked;

		// reviews
		leaveReviewButtonUiItem.OnClick += HandleLeaveReviewClicked;

		// languages
		changeLanguageButtonUiItem.OnClick += HandleChangeLanguageClicked;

		// restore purchases
		restorePurchasesButtonUiItem.OnClick += HandleRestorePurchasesButtonClicked;

		// terms of use
		termsOfUseButtonUiItem.OnClick += HandleTermsOfUseButtonClicked;

		// the individual languages page stuff
		changeLanguageToEnglishButtonUiItem.OnClick += HandleChangeLanguageToEnglishClicked;
		changeLanguageToBrazilianPortugueseButtonUiItem.OnClick += HandleChangeLanguageToBrazilianPortugueseClicked;
		changeLanguageToRussianButtonUiItem.OnClick += HandleChangeLanguageToRussianClicked;
		changeLanguageToFrenchButtonUiItem.OnClick += HandleChangeLanguageToFrenchClicked;
		changeLanguageToGermanButtonUiItem.OnClick += HandleChangeLanguageToGermanClicked;
		changeLanguageToItalianButtonUiItem.OnClick += HandleChangeLanguageToItalianClicked;
		changeLanguageToSpanishLatinAmericaButtonUiItem.OnClick += HandleChangeLanguageToSpanishLatinAmericaClicked;
	}

	/// <summary>
	/// Mirrors OnEnable line for line; a handler left attached would still run on a disabled popup
	/// and keep it referenced from the button's event.
	/// </summary>
	void OnDisable()
	{
		// close
		closeButton.OnClick -= HandleCloseClicked;

		// music and sound
		musicToggleButton.OnToggle -= MusicToggled;
		soundToggleButton.OnToggle -= SoundToggled;

		// number formatting
		numberFormatButtonUiItem.OnClick -= HandleNumberFormatButtonClicked;

		// gamecenter
		statsButtonUiItem.OnClick -= HandleStatsButtonClicked;
		leaderboardsButtonUiItem.OnClick -= HandleLeaderboardsButtonClicked;
		achievementsButtonUiItem.OnClick -= HandleAchievementsButtonClicked;

		// sociability
		moreGamesButtonUiItem.OnClick -= HandleMoreGamesButtonClicked;
		facebookButtonUiItem.OnClick -= HandleFacebookButtonClicked;
		twitterButtonUiItem.OnClick -= HandleTwitterButtonClicked;
		licensesButtonUiItem.OnClick -= HandleLicensesButtonClicked;

		// performance
		fpsButtonUiItem.OnClick -= HandleFpsButtonClicked;

		// reviews
		leaveReviewButtonUiItem.OnClick -= HandleLeaveReviewClicked;

		// languages
		changeLanguageButtonUiItem.OnClick -= HandleChangeLanguageClicked;

		// restore purchases
		restorePurchasesButtonUiItem.OnClick -= HandleRestorePurchasesButtonClicked;

		// terms of use
		termsOfUseButtonUiItem.OnClick -= HandleTermsOfUseButtonClicked;

		// the individual languages page stuff
		changeLanguageToEnglishButtonUiItem.OnClick -= HandleChangeLanguageToEnglishClicked;
		changeLanguageToBrazilianPortugueseButtonUiItem.OnClick -= HandleChangeLanguageToBrazilianPortugueseClicked;
		changeLanguageToRussianButtonUiItem.OnClick -= HandleChangeLanguageToRussianClicked;
		changeLanguageToFrenchButtonUiItem.OnClick -= HandleChangeLanguageToFrenchClicked;
		changeLanguageToGermanButtonUiItem.OnClick -= HandleChangeLanguageToGermanClicked;
		changeLanguageToItalianButtonUiItem.OnClick -= HandleChangeLanguageToItalianClicked;
		changeLanguageToSpanishLatinAmericaButtonUiItem.OnClick -= HandleChangeLanguageToSpanishLatinAmericaClicked;
	}

	/// <summary>
	/// Only writes the stored flag; any change to actual playback depends on what PlayerDataManager
	/// does with it.
	/// </summary>
	private void MusicToggled( tk2dUIToggleButton toggleButton )
	{
		if( toggleButton.IsOn )
		{
			Singleton<PlayerDataManager>.Instance.musicEnabled = true;
		}
		else
		{
			Singleton<PlayerDataManager>.Instance.musicEnabled = false;
		}
	}

	private void SoundToggled( tk2dUIToggleButton toggleButton )
	{
		if( toggleButton.IsOn )
		{
			Singleton<PlayerDataManager>.Instance.soundEnabled = true;
		}
		else
		{
			Singleton<PlayerDataManager>.Instance.soundEnabled = false;
		}
	}

	/// <summary>
	/// The label shows the fixed example number, so RefreshUi must run after the toggle or the
	/// example would still show the old format.
	/// </summary>
	private void HandleNumberFormatButtonClicked()
	{
		// switch the number format to the opposite of what it is currently
		Singleton<PlayerDataManager>.Instance.SetUseScientificNotation( !Singleton<PlayerDataManager>.Instance.useScientificNotation );

		// and refresh it (show new number format in eg the label)
		RefreshUi();
	}

	/// <summary>
	/// Stats are refreshed before the page is shown so the list is never seen with values from an
	/// earlier opening.
	/// </summary>
	private void HandleStatsButtonClicked()
	{
		statsScrollingList.UpdateStats(); //update text to reflect stats

		//show stats sub content
		ShowSubContent( statsSubContentGameObject, L.Get( "SettingsStats" ) );
	}

	/// <summary>
	/// Without an active game service a one-button message is shown instead; its text speaks of
	/// Google Play Games whatever the platform.
	/// </summary>
	private void HandleLeaderboardsButtonClicked()
	{
		if( GameCenterManagerBase.manager.gameCenterActive == true )
		{
			// we have gamecenter available. show it
			GameCenterManagerBase.manager.ShowLeaderboards();
		}
		else
		{
			// we don't have gamecenter available. alert the user
			DialogDataMessageOneButton leaderboardsDialogData = new DialogDataMessageOneButton( L.Get( "NotSignedInGoogleGamesLeaderboards" ), UiTransitionType.Grow, null );
			Singleton<ModalDialogManager>.Instance.ShowDialog<DialogMessageOneButton>( "Leaderboards button pressed - not signed in Google Play Games", leaderboardsDialogData );
		}
	}

	private void HandleAchievementsButtonClicked()
	{
		if( GameCenterManagerBase.manager.gameCenterActive == true )
		{
			// we have gamecenter available. show it
			GameCenterManagerBase.manager.ShowAchievements();
		}
		else
		{
			// we don't have gamecenter available. alert the user
			DialogDataMessageOneButton achievementsDialogData = new DialogDataMessageOneButton( L.Get( "NotSignedInGoogleGamesAchievements" ), UiTransitionType.Grow, null );
			Singleton<ModalDialogManager>.Instance.ShowDialog<DialogMessageOneButton>( "Achievements button pressed - not signed in Google Play Games", achievementsDialogData );
		}
	}

	private void HandleMoreGamesButtonClicked()
	{
		Constants.OpenUrlMoreGames();
	}

	private void HandleFacebookButtonClicked()
	{
		Constants.OpenUrlFacebook();
	}

	private void HandleTwitterButtonClicked()
	{
		Constants.OpenUrlTwitter();
	}

	private void HandleLicensesButtonClicked()
	{
		//show licenses sub content
		ShowSubContent( licensesSubContentGameObject, L.Get( "SettingsLicenses" ) );
	}

	/// <summary>
	/// Flips between exactly two states, 60 fps when high performance is on and 30 fps when it is
	/// off.
	/// </summary>
	private void HandleFpsButtonClicked()
	{
		// toggle high performance mode
		Singleton<PlayerDataManager>.Instance.highPerformance = !Singleton<PlayerDataManager>.Instance.highPerformance;

		// change the target fps to 30 or 60 depending on where we toggled to
		if( Singleton<PlayerDataManager>.Instance.highPerformance == true )
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 30;
		}
		
		// update the fps label
		UpdateFpsLabel();
	}

	// update the fps label
	private void UpdateFpsLabel()
	{
		if( Singleton<PlayerDataManager>.Instance.highPerformance == true )
		{
			fpsLabel.text = L.Get( "SettingsFps" ).Replace( "[fps]", Application.targetFrameRate.ToString() ) + "\n" + L.Get( "SettingsFpsHighPerformance" );
		}
		else
		{
			fpsLabel.text = L.Get( "SettingsFps" ).Replace( "[fps]", Application.targetFrameRate.ToString() ) + "\n" + L.Get( "SettingsFpsConserveBattery" );
		}
	}

	/// <summary>
	/// Opening the store page waits for a Yes answer; No only closes the dialog.
	/// </summary>
	private void HandleLeaveReviewClicked()
	{
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "DialogLeaveReviewTitle" ),
			L.Get( "DialogLeaveReview" ), 
			null, 
			LeaveReviewYesCB, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Leave review dialog", dialogData );
	}
	
	/// <summary>
	/// The dialog is closed before the URL opens, so the modal does not stay up when the player
	/// returns to the game.
	/// </summary>
	private void LeaveReviewYesCB()
	{
		Singleton<ModalDialogManager>.Instance.CloseDialog();
		Constants.OpenUrlRateGame();
	}

	private void HandleChangeLanguageClicked()
	{
		//show languages sub content
		ShowSubContent( languagesSubContentGameObject, L.Get( "LanguageText" ) );
	}

	/// <summary>
	/// The waiting dialog is closed whatever the result, since the success flag is ignored; if the
	/// callback never fires the dialog stays open.
	/// </summary>
	private void HandleRestorePurchasesButtonClicked()
	{
		// show waiting dialog
		DialogDataWaitingForSomething dialogData = 
			new DialogDataWaitingForSomething( L.Get( "SettingsRestorePurchasesWaiting" ) );

		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogWaitingForSomething>( "Waiting for restore purchases to complete", dialogData );

		// restore purchases
		Singleton<IapManager>.Instance.RestorePurchases( ( bool success ) => 
		                                                {
			// close the waiting dialog
			Singleton<ModalDialogManager>.Instance.CloseDialog();
		} );
	}

	private void HandleTermsOfUseButtonClicked()
	{
		// show sub content
		ShowSubContent( termsOfUseSubContentGameObject, L.Get( "SettingsTermsOfUse" ) );
	}

	/// <summary>
	/// All seven language handlers share this shape and differ only in the name key, the
	/// LocLanguageType and the dialog tag; keep them in step.
	/// </summary>
	private void HandleChangeLanguageToEnglishClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameEnglish" ) );
		
		// SetLanguage comes before DismissPopup because dismissing starts the return to home,
		// where strings and fonts are reloaded for the stored language.
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.English );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to english", dialogData );
	}

	private void HandleChangeLanguageToBrazilianPortugueseClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameBrazilianPortuguese" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.BrazilianPortuguese );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to brazilian portuguese", dialogData );
	}

	private void HandleChangeLanguageToRussianClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameRussian" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.Russian );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to russian", dialogData );
	}

	private void HandleChangeLanguageToFrenchClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameFrench" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.French );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to french", dialogData );
	}

	private void HandleChangeLanguageToGermanClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameGerman" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.German );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to german", dialogData );
	}

	private void HandleChangeLanguageToItalianClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameItalian" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.Italian );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to italian", dialogData );
	}

	private void HandleChangeLanguageToSpanishLatinAmericaClicked()
	{
		// check if user is sure they want to change language first!
		string confirmationText = L.Get( "LanguageChangeConfirmationDialog" ).Replace( "[language]", L.Get( "LanguageNameSpanish" ) );
		
		DialogDataYesNo dialogData = new DialogDataYesNo( 
			L.Get( "LanguageText" ),
			confirmationText, 
			null, 
			() =>
			{
				// app will be restarred after this call
				Singleton<PlayerDataManager>.Instance.SetLanguage( LocLanguageType.SpanishLatinAmerica );
				
				// close all popups (will trigger a transition back to home, then everything will be restarted when we reach that state, including reloading strings, text mesh fonts, etc
				Singleton<PopupManager>.Instance.DismissPopup();
			}, 
			L.Get( "ButtonNo" ),
			L.Get( "ButtonYes" ),
			UiTransitionType.Grow );
		
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>( "Change language to spanish (latin america)", dialogData );
	}

	/// <summary>
	/// Close and Escape step back one level: from a sub page to the main page, and only from the
	/// main page out of the popup.
	/// </summary>
	private void HandleCloseClicked()
	{
		if( mShowingSubContent == true )
		{
			// hide sub content and show main content again
			HideSubContent();
		}
		else
		{
			// dismiss the entire popup
			Singleton<PopupManager>.Instance.DismissPopup();
		}
	}

	/// <summary>
	/// Layout runs before base.SetData and before any content, so everything else is placed inside
	/// the final bounds.
	/// </summary>
	public override void SetData( IGuiData thePopupData )
	{
		// we want the ui bg to be as high as the screen (minus a little for padding at top and bottom)
		// and we want everything else to fit in the popup
		const float padding = 10f; float paddingSide = padding / 2f;
		// The panel is as tall as the screen less 10 units above and below; e.g. a 480 unit screen
		// gives 460.
		float uiHeight = Helpers.ScreenExtentsHeight - (padding*2);

		// Width is fixed at 11 * 32 = 352 units, offset by half the padding (5) on each side.
		uiLayout.SetBounds( new Vector3( paddingSide, paddingSide, 0f ), new Vector3( 11f * 32f, paddingSide + uiHeight ) );

		// call base	
		base.SetData( thePopupData );

		// update ui
		musicToggleButton.IsOn = Singleton<PlayerDataManager>.Instance.musicEnabled;
		soundToggleButton.IsOn = Singleton<PlayerDataManager>.Instance.soundEnabled;

		// set the visible area length on the scrolling lists to be the length of the bg sprite that forms the list area (so they don't try to show more than the visible area "taking out" an item to the front for the next one - which would mean you couldn't see all the text for the last item in the scrolling list)
		statsScrollingList.SetVisibleAreaLength( listBgSprite.GetHeight() - statsScrollingList.itemGapVertical );
		licensesScrollingList.SetVisibleAreaLength( listBgSprite.GetHeight() - licensesScrollingList.itemGapVertical );
		termsOfUseScrollingList.SetVisibleAreaLength( listBgSprite.GetHeight() - termsOfUseScrollingList.itemGapVertical );
		
		// make sure sub content isn't shown
		statsSubContentGameObject.SetActive(false);
		licensesSubContentGameObject.SetActive(false);
		termsOfUseSubContentGameObject.SetActive(false);
		languagesSubContentGameObject.SetActive(false);

		// localized texts
		headingsLabel.text = L.Get( "SettingsHeading" );

		// fps
		UpdateFpsLabel();

		// game version
		gameVersionLabel.text = L.Get( "GameVersion" ).Replace( "[version]", Constants.GAME_VERSION );

		// restore purchases button (hidden)
		restorePurchasesButtonUiItem.gameObject.SetActive(false);

		// achievements and leaderboards icons
		achievementIconSprite.SetSprite( "settings_icon_achievements_google_play" );
		leaderboardIconSprite.SetSprite( "settings_icon_leaderboards_google_play" );

		// language flag icon
		UpdateLanguageFlagSprite();

		// refresh the ui
		RefreshUi();
	}

	private void RefreshUi()
	{
		// example number format
		numberFormatExampleLabel.text = L.Get( "SettingsNumberFormat" ).Replace( "[example]", mNumberFormatExampleNumber.SpecialFormat() );
	}

	/// <summary>
	/// A language with no case here leaves the flag unchanged and only logs an error; add a case
	/// when adding a language.
	/// </summary>
	private void UpdateLanguageFlagSprite()
	{
		// update the current language flag sprite to show the flag
		switch( Singleton<PlayerDataManager>.Instance.currentLanguage )
		{
			case LocLanguageType.English:
				curLanguageFlagSprite.SetSprite( "settings_flag_england" );
				break;
			
			case LocLanguageType.BrazilianPortuguese:
				curLanguageFlagSprite.SetSprite( "settings_flag_brazil" );
				break;
			
			case LocLanguageType.Russian:
				curLanguageFlagSprite.SetSprite( "settings_flag_russia" );
				break;
			
			case LocLanguageType.French:
				curLanguageFlagSprite.SetSprite( "settings_flag_france" );
				break;
			
			case LocLanguageType.German:
				curLanguageFlagSprite.SetSprite( "settings_flag_germany" );
				break;

			case LocLanguageType.Italian:
				curLanguageFlagSprite.SetSprite( "settings_flag_italy" );
				break;

			case LocLanguageType.SpanishLatinAmerica:
				curLanguageFlagSprite.SetSprite( "settings_flag_spain" );
				break;

			default:
				Debug.LogErrorFormat( "PopupSettings.UpdateLanguageFlagSprite - unhandled LocLanguageType {0}", Singleton<PlayerDataManager>.Instance.currentLanguage );
				break;
		}
	}

	// show some sub content
	private void ShowSubContent( GameObject subContentGameObject, string headingText )
	{
		// hide the main content
		mainContentGameObject.gameObject.SetActive(false);
		
		// show the sub content
		subContentGameObject.gameObject.SetActive(true);
		
		// record stuff
		mSubContentGameObject = subContentGameObject;
		mShowingSubContent = true;
		
		// set the heading text to be the sub content one
		headingsLabel.text = headingText;
	}
	
	// hide sub content showing main content again
	private void HideSubContent()
	{
		// show the main content
		mainContentGameObject.gameObject.SetActive(true);
		
		// hide the sub content
		mSubContentGameObject.gameObject.SetActive(false);
		
		// record stuff
		mSubContentGameObject = null;
		mShowingSubContent = false;
		
		// set the heading text to be the main one again
		headingsLabel.text = L.Get( "SettingsHeading" );

		// language flag sprite may have been updated while in the sub content - update it again
		UpdateLanguageFlagSprite();
	}

    /// <summary>
    /// Escape is ignored while a modal dialog or callout is open, so it closes those first rather
    /// than this popup.
    /// </summary>
    void Update()
    {
		if( Input.GetKeyDown(KeyCode.Escape) &&
		    !Singleton<ModalDialogManager>.Instance.dialogIsShowing &&
		    !Singleton<CalloutManager>.Instance.calloutIsShowing )
		{
			// pretend close was clicked
			HandleCloseClicked();
		}
    }

	protected override void OnDestroy()
	{
		// call base
		base.OnDestroy();
	}
}
