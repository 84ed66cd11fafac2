/// <summary>
/// A cash-buy panel variant that inherits all behavior from DlgWelfareCashBuy.
/// </summary>
public class DlgWelfareOpenSvrFundBuy : DlgWelfareCashBuy
{
}
