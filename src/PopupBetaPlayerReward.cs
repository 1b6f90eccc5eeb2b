/*
 * Shows the diamond amount from its data and, on close, credits it, sets the beta flag and
 * dismisses itself. The click handler is hooked in OnEnable and unhooked in OnDisable, so a hidden
 * popup leaves no handler behind.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Thanks a beta player with diamonds; closing it gives them, once.
/// </summary>
public class PopupBetaPlayerReward : PopupBase
{
	public TextMeshPro numDiamondsLabel;
	public tk2dUIItem closeButton;

	private double mNumDiamonds;

	void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
	}

	void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
	}

	public override void SetData( IGuiData thePopupData )
	{
		base.SetData( thePopupData );
		// The cast throws InvalidCastException if the popup is given any other IGuiData type.
		mNumDiamonds = ((PopupDataBetaPlayerReward)thePopupData).numDiamonds;
		numDiamondsLabel.text = mNumDiamonds.SpecialFormat();
	}

	private void HandleCloseClicked()
	{
		Singleton<PlayerDataManager>.Instance.diamonds += mNumDiamonds;
		Singleton<PlayerDataManager>.Instance.SetFlag( FlagType.BETA_DIAMONDS_GIVEN );
		Singleton<PopupManager>.Instance.DismissPopup();
	}
}
