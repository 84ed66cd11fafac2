/*
 * Decodes a bound cash update as four ints in fixed order: amount, modify, source and param. Each
 * read takes the next value from the stream, so the order of these lines is the wire order.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CHostBindCash : UEGSCmd
{
	public int amount;
	public int modify;
	public int source;
	public int param;
	public UEGSS2CHostBindCash()
		: base(124)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_int();
		modify = os.unmarshal_int();
		source = os.unmarshal_int();
		param = os.unmarshal_int();
	}

}
