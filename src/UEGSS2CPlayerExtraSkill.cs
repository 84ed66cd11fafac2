/*
 * Decodes an extra skill for the player as a 16-bit skill id followed by a one-byte level, read
 * after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerExtraSkill : UEGSCmd
{
	public ushort skill_id;
	public byte skill_lvl;
	public UEGSS2CPlayerExtraSkill()
		: base(52)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		skill_id = os.unmarshal_ushort();
		skill_lvl = os.unmarshal_byte();
	}

}
