/// <summary>
/// Instance ids the client names. INSTANCE_HUNT (4) is the instance where the host may not fight
/// (DlgMainSkill refuses the fight button there too).
/// </summary>
public enum ENUM_INSTANCE_ID
{
    INSTANCE_HUNT = 4,
}
