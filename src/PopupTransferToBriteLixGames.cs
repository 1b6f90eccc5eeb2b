using UnityEngine;


/// <summary>
/// Static notice: the texts live in the scene, and the only actions are opening the instructions
/// page or closing.
/// </summary>
public class PopupTransferToBriteLixGames : PopupBase 
{
	// ui refs
	public tk2dUIItem openInstructionsWebSiteButton;			// the button used to open the instructions page
	public tk2dUIItem closeButton;			// the button used to close the popup

	#region events/methods
	void OnEnable()
	{
		openInstructionsWebSiteButton.OnClick += HandleOpenInstructionsWebSiteClicked;
		closeButton.OnClick += HandleCloseClicked;
	}

	void OnDisable()
	{
		openInstructionsWebSiteButton.OnClick -= HandleOpenInstructionsWebSiteClicked;
		closeButton.OnClick -= HandleCloseClicked;
	}
	
	/// <summary>
	/// The popup stays open after the page opens, so the player can still close it on return.
	/// </summary>
	private void HandleOpenInstructionsWebSiteClicked()
	{
		// open instructions web page
		Constants.OpenUrlTransferToBriteLixGamesInstructions();
	}

	private void HandleCloseClicked()
	{
		// close the popup now
		Singleton<PopupManager>.Instance.DismissPopup();
	}

	#endregion

	#region implemented abstract members of PopupBase
	public override void SetData( IGuiData thePopupData )
	{
		// call base
		base.SetData( thePopupData );

		// set texts etc
		// labels etc are done in the scene
	}
	#endregion

	protected override void OnDestroy()
	{
		// call base
		base.OnDestroy();
	}
}
