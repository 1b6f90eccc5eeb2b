/// <summary>
/// Ways a popup can be brought on screen, given in its data.
/// </summary>
public enum UiTransitionType
{
	None,
	Grow
}
