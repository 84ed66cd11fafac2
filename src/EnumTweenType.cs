/// <summary>
/// Tween groups of the touch marker's prefab (group 0 is the panel's open/close group).
/// </summary>
public enum EnumTweenType
{
    Hide = 1,
}
