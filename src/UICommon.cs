/// <summary>
/// Constants shared by the dialogs.
/// </summary>
public class UICommon
{
    public const int MSEC_PER_SEC = 1000;
}
