/// <summary>
/// Carries the diamond amount and transition type a beta reward popup is shown with.
/// </summary>
public class PopupDataBetaPlayerReward : IGuiData
{
	public readonly double numDiamonds;
	public readonly UiTransitionType transitionType;

	public PopupDataBetaPlayerReward( double numDiamonds, UiTransitionType transitionType )
	{
		this.numDiamonds = numDiamonds;
		this.transitionType = transitionType;
	}
}
