/*
 * Decodes one 64-bit experience value for the host, read right after the base class has
 * unmarshalled its own part.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CHostExp : UEGSCmd
{
	public long exp;
	public UEGSS2CHostExp()
		: base(32)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		exp = os.unmarshal_long();
	}

}
