/*
 * Decodes a fight bubble notice: a 64-bit object id and a single flag byte cast to GP_DAMAGE_FLAG.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CObjectFightBubbleNotify : UEGSCmd
{
	public long id;
	public UENetDef.GP_DAMAGE_FLAG flags;
	public UEGSS2CObjectFightBubbleNotify()
		: base(202)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		// The cast accepts any byte, including values that match no named member of the enum.
		flags = (UENetDef.GP_DAMAGE_FLAG)os.unmarshal_byte();
	}

}
