/*
 * Decodes the reply to a branch switch: a signed result byte followed by the branch byte, read
 * after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CSwitchBranchRe : UEGSCmd
{
	public sbyte ret;
	public byte branch;
	public UEGSS2CSwitchBranchRe()
		: base(122)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		ret = os.unmarshal_sbyte();
		branch = os.unmarshal_byte();
	}

}
