/// <summary>
/// General-limit ids of functions, passed to UEGlobal.IsLimited as they are.
/// </summary>
public class EnumLimited
{
    /// <summary>
    /// Helping another member's sacrifice (DataDef.LIMIT_ID_SACRIFICE).
    /// </summary>
    public const int HelpSacrificeLimited = DataDef.LIMIT_ID_SACRIFICE;
}
