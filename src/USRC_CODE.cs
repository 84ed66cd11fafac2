/// <summary>
/// Result codes of the game server's instance create reply (UEGSS2CInstanceCreateResult.result).
/// </summary>
public enum USRC_CODE
{
    SRC_SUCCESS = 0,            // 成功
    SRC_INST_NO_HP,             // 次数不足
    SRC_INST_NO_PREMITIEM,      // 缺少通行道具
}
