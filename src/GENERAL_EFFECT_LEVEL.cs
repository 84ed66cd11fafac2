/// <summary>
/// The effect quality setting (UEConfig.SysSet.GeneralLevel): 0 low, 1 middle, 2 high.
/// </summary>
public enum GENERAL_EFFECT_LEVEL
{
    ACT_LOW = 0,    // 低
    ACT_MID = 1,    // 中
    ACT_HIGH = 2,   // 高
}
