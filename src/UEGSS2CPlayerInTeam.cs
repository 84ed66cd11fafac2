/*
 * Decodes a team state change for one object: a 64-bit id and a single state byte, read after the
 * base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerInTeam : UEGSCmd
{
	public long id;
	public byte state;
	public UEGSS2CPlayerInTeam()
		: base(112)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		state = os.unmarshal_byte();
	}

}
