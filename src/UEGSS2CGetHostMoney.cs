/*
 * Decodes the host's money as two 64-bit values, amount then capacity, read right after the base
 * class's own UnMarshal. Swapping the reads would swap the two values.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CGetHostMoney : UEGSCmd
{
	public long amount;
	public long capacity;
	public UEGSS2CGetHostMoney()
		: base(126)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_long();
		capacity = os.unmarshal_long();
	}

}
