/// <summary>
/// Read-only data holding only the text of a waiting dialog.
/// </summary>
public class DialogDataWaitingForSomething : IGuiData
{
	public readonly string text;

	public DialogDataWaitingForSomething( string text )
	{
		this.text = text;
	}
}
