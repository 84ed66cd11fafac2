/*
 * Decodes a QTE notice for a boss: its 64-bit id and a byte flag, read after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerQTENotify : UEGSCmd
{
	public long boss_id;
	public bool isEnter;
	public UEGSS2CPlayerQTENotify()
		: base(204)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		boss_id = os.unmarshal_long();
		// isEnter is true only when the byte is 0, as in the boss break notice.
		isEnter = os.unmarshal_byte() == 0;
	}

}
