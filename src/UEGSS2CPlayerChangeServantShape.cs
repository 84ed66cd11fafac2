/*
 * Decodes a servant shape change for a player: the player's 64-bit id, then the unsigned 32-bit
 * shape id, read after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerChangeServantShape : UEGSCmd
{
	public long playerID;
	public uint servantShapeID;
	public UEGSS2CPlayerChangeServantShape()
		: base(210)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		servantShapeID = os.unmarshal_uint();
	}

}
