/// <summary>
/// Read-only data for a one-button message dialog: the text, the way it appears, and the action run
/// on OK.
/// </summary>
public class DialogDataMessageOneButton : IGuiData
{
	public readonly string text;
	public readonly UiTransitionType transitionType;
	public readonly System.Action onOk;

	public DialogDataMessageOneButton( string text, UiTransitionType transitionType, System.Action onOk )
	{
		this.text = text;
		this.transitionType = transitionType;
		this.onOk = onOk;
	}
}
