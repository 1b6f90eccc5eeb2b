using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open popups; the top one is the one the player sees.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	private readonly List<PopupBase> mPopupStack = new List<PopupBase>();

	/// <summary>
	/// Makes popup T after the delay, gives it the data and puts it on top. There is no overlay or transition
	/// art, so the overlay and transition arguments change nothing.
	/// </summary>
	public void ShowPopupOnStack<T>( IGuiData popupData, bool showOverlay, float delaySeconds, float transitionSeconds ) where T : PopupBase
	{
		if( delaySeconds > 0f )
		{
			this.CallActionDelayed( () => ShowPopupOnStack<T>( popupData, showOverlay, 0f, transitionSeconds ), delaySeconds );
			return;
		}

		GameObject popupObject = new GameObject( typeof(T).Name );
		popupObject.transform.SetParent( transform );
		T popup = popupObject.AddComponent<T>();
		mPopupStack.Add( popup );
		popup.SetData( popupData );
	}

	// closes the top popup
	public void DismissPopup()
	{
		if( mPopupStack.Count == 0 )
		{
			return;
		}
		PopupBase popup = mPopupStack[mPopupStack.Count - 1];
		mPopupStack.RemoveAt( mPopupStack.Count - 1 );
		Destroy( popup.gameObject );
	}

	public bool isPopupShowing { get { return mPopupStack.Count > 0; } }
}
