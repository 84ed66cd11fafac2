/// <summary>
/// Kinds of a lottery award (LOTTERY_CONFIG.Award.type), in the numbering of
/// UELottery.ResultType that the lucky-draw broadcast also uses.
/// </summary>
public class Award
{
    public const int AwardItem = (int)UELottery.ResultType.IvtrItem;
    public const int AwardServant = (int)UELottery.ResultType.Servant;
}
