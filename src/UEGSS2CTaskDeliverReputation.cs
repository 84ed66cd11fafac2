/*
 * Decodes reputation delivered by a task as one 64-bit value read right after the base class's own
 * UnMarshal.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTaskDeliverReputation : UEGSCmd
{
	public long reputation;
	public UEGSS2CTaskDeliverReputation()
		: base(119)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		reputation = os.unmarshal_long();
	}

}
