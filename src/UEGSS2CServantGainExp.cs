/*
 * Decodes an exp gain for one servant: its unsigned 32-bit template id, then the 64-bit amount
 * added, read in that order.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CServantGainExp : UEGSCmd
{
	public uint tid;
	public long exp_add;
	public UEGSS2CServantGainExp()
		: base(213)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_uint();
		exp_add = os.unmarshal_long();
	}

}
