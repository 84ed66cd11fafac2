/*
 * Decodes experience delivered by a task: a 64-bit exp value followed by an int sp value, read in
 * that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTaskDeliverExp : UEGSCmd
{
	public long exp;
	public int sp;
	public UEGSS2CTaskDeliverExp()
		: base(117)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		exp = os.unmarshal_long();
		sp = os.unmarshal_int();
	}

}
