/// <summary>
/// Declares no members; all behaviour comes from DlgPanel.
/// </summary>
public class DlgWingHelp : DlgPanel
{
}
