/// <summary>
/// Screen blur behind dialogs. The dialogs keep which blur mode they set.
/// </summary>
public class BlurManager
{
    public enum BlurMode
    {
        NONE = 0,
    }
}
