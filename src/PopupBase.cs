using UnityEngine;

/// <summary>
/// A popup or dialog: made by PopupManager or ModalDialogManager, given its data, destroyed when closed.
/// </summary>
public abstract class PopupBase : MonoBehaviour
{
	public virtual void SetData( IGuiData thePopupData )
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
