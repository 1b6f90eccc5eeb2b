using UnityEngine;
using TMPro;

/// <summary>
/// A question with two answers; an answer runs its callback, and the dialog closes after either.
/// </summary>
public class DialogYesNo : PopupBase
{
	public TextMeshPro titleLabel;
	public TextMeshPro textLabel;
	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public TextMeshPro noButtonLabel;
	public TextMeshPro yesButtonLabel;

	private DialogDataYesNo mData;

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

	public override void SetData( IGuiData thePopupData )
	{
		base.SetData( thePopupData );
		mData = (DialogDataYesNo)thePopupData;
		titleLabel.text = mData.title;
		textLabel.text = mData.text;
		noButtonLabel.text = mData.noText;
		yesButtonLabel.text = mData.yesText;
	}

	private void HandleNoClicked()
	{
		Answer( mData.onNo );
	}

	private void HandleYesClicked()
	{
		Answer( mData.onYes );
	}

	// the callback may close the dialog itself; then it is not closed a second time
	private void Answer( System.Action callback )
	{
		if( callback != null )
		{
			callback();
		}
		if( this != null )
		{
			Singleton<ModalDialogManager>.Instance.CloseDialog();
		}
	}
}
