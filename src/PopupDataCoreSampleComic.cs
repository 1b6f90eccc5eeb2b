/// <summary>
/// Carries only the transition type for the core sample comic popup.
/// </summary>
public class PopupDataCoreSampleComic : IGuiData
{
	public readonly UiTransitionType transitionType;

	public PopupDataCoreSampleComic( UiTransitionType transitionType )
	{
		this.transitionType = transitionType;
	}
}
