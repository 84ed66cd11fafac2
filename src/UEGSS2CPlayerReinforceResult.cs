/*
 * Decodes a reinforce result: a 16-bit item index, then a signed level and a signed op result of
 * one byte each, read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerReinforceResult : UEGSCmd
{
	public ushort item_index;
	public sbyte level;
	public sbyte op_result;
	public UEGSS2CPlayerReinforceResult()
		: base(127)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		item_index = os.unmarshal_ushort();
		level = os.unmarshal_sbyte();
		op_result = os.unmarshal_sbyte();
	}

}
