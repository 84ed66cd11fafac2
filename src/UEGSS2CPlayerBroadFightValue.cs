/*
 * Decodes a broadcast fight value for a role: its 64-bit role id followed by an int fightPower,
 * read after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerBroadFightValue : UEGSCmd
{
	public long roleid;
	public int fightPower;
	public UEGSS2CPlayerBroadFightValue()
		: base(130)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		roleid = os.unmarshal_long();
		fightPower = os.unmarshal_int();
	}

}
