/*
 * Decodes a changed servant by creating a new InfoServant and letting it read its own record from
 * the stream right after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CServantInfoChange : UEGSCmd
{
	public InfoServant servant;
	public UEGSS2CServantInfoChange()
		: base(212)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		servant = new InfoServant();
		servant.UnMarshal(os);
	}

}
