/// <summary>
/// Values of the open setting of a profession and gender at role creation
/// (UELoginRoleConf.CreateRoleInfo.open, as UEPlayerUtil.GetProfGenderOpenState returns it).
/// </summary>
public class ProfGenderOpenState
{
    /// <summary>
    /// The profession and gender can be created: the config's own value (UELoginRoleConf.ROLE_OPEN);
    /// 0 (also the answer without the config) is closed, 1 coming.
    /// </summary>
    public const int OPEN = UELoginRoleConf.ROLE_OPEN.OPEN;
}
