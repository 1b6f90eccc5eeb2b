using UnityEngine;

/// <summary>
/// Keeps the stack of open popups; the top one is the one the player sees.
/// </summary>
public class PopupManager : PopupStack<PopupManager>
{
	/// <summary>
	/// Makes popup T after the delay, gives it the data and puts it on top. There is no overlay or transition
	/// art, so the overlay and transition arguments change nothing.
	/// </summary>
	public void ShowPopupOnStack<T>( IGuiData popupData, bool showOverlay, float delaySeconds, float transitionSeconds ) where T : PopupBase
	{
		if( delaySeconds > 0f )
		{
			this.CallActionDelayed( () => Push<T>( popupData ), delaySeconds );
			return;
		}
		Push<T>( popupData );
	}

	// closes the top popup
	public void DismissPopup()
	{
		PopTop();
	}

	public bool isPopupShowing { get { return anyShowing; } }
}
