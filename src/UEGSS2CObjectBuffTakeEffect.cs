/*
 * Decodes a notice that a buff took effect on an object: the object's 64-bit id followed by a
 * 16-bit buff id, read after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CObjectBuffTakeEffect : UEGSCmd
{
	public long id;
	public ushort buff;
	public UEGSS2CObjectBuffTakeEffect()
		: base(51)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		buff = os.unmarshal_ushort();
	}

}
