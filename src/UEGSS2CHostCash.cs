/*
 * Decodes a single int cash amount, read after the base class's UnMarshal; the command carries
 * nothing else.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CHostCash : UEGSCmd
{
	public int amount;
	public UEGSS2CHostCash()
		: base(125)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_int();
	}

}
