/// <summary>
/// Panel type that adds no behaviour of its own to DlgPanel.
/// </summary>
public class DlgCashHelp : DlgPanel
{
}
