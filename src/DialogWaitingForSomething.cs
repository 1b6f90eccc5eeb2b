using UnityEngine;
using TMPro;

/// <summary>
/// Shows its text while something is awaited; whoever waits closes it with CloseDialog.
/// </summary>
public class DialogWaitingForSomething : PopupBase
{
	public TextMeshPro textLabel;

	public override void SetData( IGuiData thePopupData )
	{
		base.SetData( thePopupData );
		textLabel.text = ((DialogDataWaitingForSomething)thePopupData).text;
	}
}
