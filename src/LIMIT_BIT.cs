/// <summary>
/// General-limit ids of operations, passed to UEGlobal.IsLimited as they are.
/// </summary>
public class LIMIT_BIT
{
    /// <summary>
    /// Taking part in the league sacrifice (DataDef.LIMIT_ID_SACRIFICE).
    /// </summary>
    public const int LIMIT_OPERATE_ACTION = DataDef.LIMIT_ID_SACRIFICE;
}
