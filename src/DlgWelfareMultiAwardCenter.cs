/// <summary>
/// A multi-award panel variant with no behavior of its own.
/// </summary>
public class DlgWelfareMultiAwardCenter : DlgWelfareMultiAward
{

}
