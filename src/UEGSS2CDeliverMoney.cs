/*
 * Decodes a money delivery notice as two 64-bit values, amount then curMoney, followed by an int
 * reason code, read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CDeliverMoney : UEGSCmd
{
	public long amount;
	public long curMoney;
	public int reason;
	public UEGSS2CDeliverMoney()
		: base(118)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_long();
		curMoney = os.unmarshal_long();
		reason = os.unmarshal_int();
	}

}
