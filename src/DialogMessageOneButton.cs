using UnityEngine;
using TMPro;

/// <summary>
/// A message with an OK button; OK runs the callback and closes the dialog.
/// </summary>
public class DialogMessageOneButton : PopupBase
{
	public TextMeshPro textLabel;
	public tk2dUIItem okButton;

	private DialogDataMessageOneButton mData;

	void OnEnable()
	{
		okButton.OnClick += HandleOkClicked;
	}

	void OnDisable()
	{
		okButton.OnClick -= HandleOkClicked;
	}

	public override void SetData( IGuiData thePopupData )
	{
		base.SetData( thePopupData );
		mData = (DialogDataMessageOneButton)thePopupData;
		textLabel.text = mData.text;
	}

	private void HandleOkClicked()
	{
		if( mData.onOk != null )
		{
			mData.onOk();
		}
		if( this != null )
		{
			Singleton<ModalDialogManager>.Instance.CloseDialog();
		}
	}
}
