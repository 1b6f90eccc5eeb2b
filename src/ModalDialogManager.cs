using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open dialogs; they sit above every popup and only CloseDialog takes the top one away.
/// </summary>
public class ModalDialogManager : Singleton<ModalDialogManager>
{
	private readonly List<PopupBase> mDialogStack = new List<PopupBase>();

	public void ShowDialog<T>( string logText, IGuiData dialogData ) where T : PopupBase
	{
		Debug.Log( "ModalDialogManager.ShowDialog: " + logText );

		GameObject dialogObject = new GameObject( typeof(T).Name );
		dialogObject.transform.SetParent( transform );
		T dialog = dialogObject.AddComponent<T>();
		mDialogStack.Add( dialog );
		dialog.SetData( dialogData );
	}

	// closes the top dialog; with none open nothing happens
	public void CloseDialog()
	{
		if( mDialogStack.Count == 0 )
		{
			return;
		}
		PopupBase dialog = mDialogStack[mDialogStack.Count - 1];
		mDialogStack.RemoveAt( mDialogStack.Count - 1 );
		Destroy( dialog.gameObject );
	}

	public bool dialogIsShowing { get { return mDialogStack.Count > 0; } }
}
