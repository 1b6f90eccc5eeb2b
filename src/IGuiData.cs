// The data a popup or dialog is shown with.
public interface IGuiData
{
}
