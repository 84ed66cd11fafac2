/// <summary>
/// Base value types shown by the game's UI.
/// </summary>
public class UE_BASE_TYPE
{
    /// <summary>
    /// What a dropping icon (UIPara.TipType) stands for: gold from the midas dialog (the default
    /// 0) or strength (vitality) from the strength dialog.
    /// </summary>
    public enum MONEYTYPE
    {
        GoldCoin = 0,   // 金币
        Strength = 1,   // 体力
    }
}
