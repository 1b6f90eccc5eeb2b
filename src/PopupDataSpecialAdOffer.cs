/// <summary>
/// Carries the offer definition id that the special ad offer popup shows.
/// </summary>
public class PopupDataSpecialAdOffer : IGuiData
{
	public readonly int defAdOfferId;

	public PopupDataSpecialAdOffer( int defAdOfferId )
	{
		this.defAdOfferId = defAdOfferId;
	}
}
