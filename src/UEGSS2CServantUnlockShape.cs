/*
 * Decodes a shape unlock as a single unsigned 32-bit shape id, read after the base class has read
 * its own part.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CServantUnlockShape : UEGSCmd
{
	public uint shape_id;
	public UEGSS2CServantUnlockShape()
		: base(218)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		shape_id = os.unmarshal_uint();
	}

}
