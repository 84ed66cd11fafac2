/*
 * Decodes a teammate pickup notice: the member's 64-bit id, then an int type and an int count,
 * read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTeamMemberPickup : UEGSCmd
{
	public long id;
	public int type;
	public int count;
	public UEGSS2CTeamMemberPickup()
		: base(114)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		type = os.unmarshal_int();
		count = os.unmarshal_int();
	}

}
