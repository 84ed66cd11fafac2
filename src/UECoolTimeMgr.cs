/// <summary>
/// Cool-down ids of the host's normal cool times (UEHostCoolTime.GetCoolTime takes them as int).
/// </summary>
public class UECoolTimeMgr
{
    /// <summary>
    /// The wing panel's upgrade and break cool-downs: the same ids (13 and 14) the mount panel,
    /// built on it, uses for its upgrade and break.
    /// </summary>
    public enum CoolTimeType
    {
        CT_WING_UPGRADE = 13,
        CT_WING_BREAK = 14,
    }
}
