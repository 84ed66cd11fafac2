/// <summary>
/// Result codes for a one-key upgrade: 0 is success, -1 failure, positives are reasons.
/// </summary>
public class OneKeyUpgradeResult
{
    public const int Failed = -1;
    public const int MaxLevelLimit = 1;
    public const int NotEnoughMoney = 2;
    public const int Succeed = 0;
}
