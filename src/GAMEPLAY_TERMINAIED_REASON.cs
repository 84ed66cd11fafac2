/// <summary>
/// Reasons an instance ends for the host, given in the reason of the leave notice
/// (UEGSS2CInstanceLeaveTimeNotify) after its LEAVE_TYPE values (which end at 5).
/// </summary>
public enum GAMEPLAY_TERMINAIED_REASON
{
    GAMEPLAY_TERMINAIED_INTERNET_TIRED = 6,     // 防沉迷疲劳
    GAMEPLAY_TERMINAIED_FAIL_DEATH = 7,         // 死亡失败
    GAMEPLAY_TERMINAIED_FAIL_ATTR = 8,          // 条件失败
}
