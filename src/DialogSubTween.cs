/// <summary>
/// Tween groups of a dialog's sub parts (group 0 is the panel's own open/close group).
/// </summary>
public enum DialogSubTween
{
    SHOW = 1,
}
