/// <summary>
/// A buff whose level the element-power panel shows (or whose presence lights the power button),
/// instead of it showing in the buff list.
/// </summary>
public class BuffLevelShowInfo
{
    public int id;
}
