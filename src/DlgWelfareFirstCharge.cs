/// <summary>
/// A single-award welfare panel that adds no behavior to DlgWelfareSingleAward.
/// </summary>
public class DlgWelfareFirstCharge : DlgWelfareSingleAward
{
}
