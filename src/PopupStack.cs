using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of open popups or dialogs that PopupManager and ModalDialogManager each keep; the top one is the one
/// the player sees.
/// </summary>
public abstract class PopupStack<TManager> : Singleton<TManager> where TManager : MonoBehaviour
{
	private readonly List<PopupBase> mStack = new List<PopupBase>();

	// makes popup T below this manager, puts it on top and gives it its data
	protected void Push<T>( IGuiData data ) where T : PopupBase
	{
		GameObject popupObject = new GameObject( typeof(T).Name );
		popupObject.transform.SetParent( transform );
		T popup = popupObject.AddComponent<T>();
		mStack.Add( popup );
		popup.SetData( data );
	}

	// closes the top one; with none open nothing happens
	protected void PopTop()
	{
		if( mStack.Count == 0 )
		{
			return;
		}
		PopupBase popup = mStack[mStack.Count - 1];
		mStack.RemoveAt( mStack.Count - 1 );
		Destroy( popup.gameObject );
	}

	protected bool anyShowing { get { return mStack.Count > 0; } }
}
