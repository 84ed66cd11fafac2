/// <summary>
/// General-limit ids of functions, cast to int for UEGlobal.IsLimited.
/// </summary>
public enum ELimitedFuncType
{
    SacrificeHelp = DataDef.LIMIT_ID_SACRIFICE,     // 祭祀助祭
}
