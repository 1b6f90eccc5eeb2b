using UnityEngine;

/// <summary>
/// Keeps the open dialogs; they sit above every popup and only CloseDialog takes the top one away.
/// </summary>
public class ModalDialogManager : PopupStack<ModalDialogManager>
{
	public void ShowDialog<T>( string logText, IGuiData dialogData ) where T : PopupBase
	{
		Debug.Log( "ModalDialogManager.ShowDialog: " + logText );
		Push<T>( dialogData );
	}

	// closes the top dialog; with none open nothing happens
	public void CloseDialog()
	{
		PopTop();
	}

	public bool dialogIsShowing { get { return anyShowing; } }
}
