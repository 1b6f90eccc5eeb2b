using UnityEngine;
using TMPro;

/// <summary>
/// Offers a reward for watching a rewarded video; either button closes the popup and input is
/// blocked after the first answer.
/// </summary>
public class PopupSpecialAdOffer : PopupBase
{
	// ui refs
	public tk2dUIItem noButton;			// the button used to give the answer no
	public tk2dUIItem yesButton;			// the button used to give the answer yes
	public TextMeshPro numDiamondsLabel;	// the label used to show the number of diamonds the player will get for watching the video
	public TextMeshPro specialOfferDescLabel;	// the label used to show the special offer description when the ad offer is not for diamonds
	public GameObject diamondsGameObject;	// the gameobject containing the stuff used to display diamonds reward - will deactivate when reward is not for diamonds
	public tk2dSprite rewardSprite;		// the sprite used to show the reward

	// internal stuff
	private DefAdOffer mAdOfferDef;		// the def for the ad offer we will trigger
	/// <summary>
	/// Set on the first answer so a second tap or Escape while the ad plays cannot log or dismiss
	/// twice.
	/// </summary>
	private bool mDisableInput = false;		// whether clicking the buttons does anything or not

	#region delegates
	// callback for when the player watching the ad is rewarded diamonds
	public delegate void SpecialAdOfferAdWatched( DefAdOffer adOfferDef );
	static public event SpecialAdOfferAdWatched OnSpecialAdOfferAdWatched;

	// Delegate for popup closed
	public delegate void PopupClosed();
	static public event PopupClosed OnPopupClosed;
	#endregion

	#region events/methods
	void OnEnable()
	{
		noButton.OnClick += HandleNoClicked;
		yesButton.OnClick += HandleYesClicked;
	}

	void OnDisable()
	{
		noButton.OnClick -= HandleNoClicked;
		yesButton.OnClick -= HandleYesClicked;
	}

	private void HandleNoClicked()
	{
		if( mDisableInput == true )
		{
			// we don't want to do anything. bail out
			return;
		}

		Session.Log( "Clicked no for special ad offer" );

		if( Constants.LOG_ANALYTICS == true )
		{
			// log to analytics
			Singleton<AnalyticsManager>.Instance.LogSpecialAdOffer( mAdOfferDef, false );
		}

		// no input from now on
		mDisableInput = true;

		// dismiss the popup now
		Singleton<PopupManager>.Instance.DismissPopup();

		// Raised after DismissPopup, so listeners see the popup already on its way out.
		if( OnPopupClosed != null )
		{
			OnPopupClosed.Invoke();
		}
	}

	private void HandleYesClicked()
	{
		if( mDisableInput == true )
		{
			// we don't want to do anything. bail out
			return;
		}

		Session.Log( "Clicked yes for special ad offer, showing ad then triggering ad offer {0} => {1}", mAdOfferDef.defId, mAdOfferDef.description );

		if( Constants.LOG_ANALYTICS == true )
		{
			// log to analytics
			Singleton<AnalyticsManager>.Instance.LogSpecialAdOffer( mAdOfferDef, true );
			Singleton<AnalyticsManager>.Instance.LogRewardedAdReason( RewardedAdReason.SpecialAdOffer );
		}

		// no input from now on
		mDisableInput = true;

		// play an incentivised video ad (but if they have the no ads pack purchased play fake ad)
		if( Singleton<PlayerDataManager>.Instance.noAdsPackPurchased == true )
		{
			AdMediationManagerBase.manager.NoAdsPackFakeAdFinished( FinishedWatchingVideoCB );
		}
		else
		{
			AdMediationManagerBase.manager.PlayIncentivizedVideo( FinishedWatchingVideoCB );
		}
	}

	/// <summary>
	/// The reward is raised only when the ad manager reports success; the popup closes either way.
	/// </summary>
	private void FinishedWatchingVideoCB( bool giveReward )
	{
		if( giveReward == true )
		{
			// award the player for watching the video
			if( OnSpecialAdOfferAdWatched != null )
			{
				OnSpecialAdOfferAdWatched.Invoke( mAdOfferDef );
			}
		}

		// dismiss this popup now
		Singleton<PopupManager>.Instance.DismissPopup();

		if( OnPopupClosed != null )
		{
			OnPopupClosed.Invoke();
		}
	}

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) && 
		    !Singleton<ModalDialogManager>.Instance.dialogIsShowing &&
		    !Singleton<CalloutManager>.Instance.calloutIsShowing )
		{
			// pretend no was clicked
			HandleNoClicked();
		}
	}

	#endregion

	#region implemented abstract members of PopupBase
	public override void SetData( IGuiData thePopupData )
	{
		// call base
		base.SetData( thePopupData );

		// remember the ad offer def for later use
		PopupDataSpecialAdOffer data = thePopupData as PopupDataSpecialAdOffer;
		// Assumes the data is PopupDataSpecialAdOffer; any other type makes data null and this
		// line throws.
		mAdOfferDef = Singleton<DefDataManager>.Instance.GetAdOfferDef( data.defAdOfferId );
		
		// set the reward icon
		rewardSprite.SetSprite( mAdOfferDef.spriteName );

		// refresh stuff
		RefreshUi();
	}
	#endregion

	void RefreshUi()
	{
		// show the reward
		if( mAdOfferDef.playerStatTypeDefId == -1 )
		{
			// showing diamonds - show diamonds label and hide special offer label
			diamondsGameObject.SetActive(true);
			specialOfferDescLabel.gameObject.SetActive(false);
			
			// show the how many diamonds you will get label
			numDiamondsLabel.text = mAdOfferDef.amount.ToString();
		}
		else
		{
			// showing something else, not diamonds - show special offer label and hide diamonds label
			diamondsGameObject.SetActive(false);
			specialOfferDescLabel.gameObject.SetActive(true);
			specialOfferDescLabel.text = mAdOfferDef.description;
		}
	}

	protected override void OnDestroy()
	{
		// call base
		base.OnDestroy();
	}
}
