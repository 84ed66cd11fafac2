/// <summary>
/// Item quality, the index UEUtility.GetQualityColor32 and GetQualityColorStr take (0 gray to 5
/// orange, as UEUtility's quality table).
/// </summary>
public enum ID_COLOR
{
    GRAY = 0,
    WHITE,
    GREEN,
    BLUE,
    PURPLE,
    ORANGE,
}
