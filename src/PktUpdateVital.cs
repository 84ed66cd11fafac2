/// <summary>
/// The vitality update the game server sends (UEGSS2CVitalInfo).
/// </summary>
public class PktUpdateVital
{
    /// <summary>
    /// Reason of the change (UEGSS2CVitalInfo.reason). 0 is any other change (regeneration or
    /// cost), which the strength dialog does not animate.
    /// </summary>
    public enum DType
    {
        INC_BY_FREE = 1,    // 免费领取
        INC_BY_ITEM = 2,    // 使用道具
        INC_BY_CASH = 3,    // 元宝购买
    }
}
