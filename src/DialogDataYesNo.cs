/// <summary>
/// Read-only data for a yes/no dialog: title, body, both button captions, the transition, and one
/// action per button. Helpers.CheckAndShowReviewPrompt passes null for onNo, so onNo may be null.
/// </summary>
public class DialogDataYesNo : IGuiData
{
	public readonly string title;
	public readonly string text;
	public readonly System.Action onNo;
	public readonly System.Action onYes;
	public readonly string noText;
	public readonly string yesText;
	public readonly UiTransitionType transitionType;

	public DialogDataYesNo( string title, string text, System.Action onNo, System.Action onYes, string noText, string yesText, UiTransitionType transitionType )
	{
		this.title = title;
		this.text = text;
		this.onNo = onNo;
		this.onYes = onYes;
		this.noText = noText;
		this.yesText = yesText;
		this.transitionType = transitionType;
	}
}
