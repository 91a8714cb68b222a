/// <summary>
/// The help screen; its button goes back to the main menu.
/// </summary>
public class HelpMenu : MenuPanel
{
}
