/// <summary>
/// Tween groups of the login dialog's prefab (group 0 is the panel's open/close group).
/// </summary>
public enum UE_TWEEN_GROUP
{
    TG_SHOW_LOGIN_RELATED_BTN = 1,
}
