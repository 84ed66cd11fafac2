/*
 * Decodes a boss break notice: the 64-bit boss id, an enter flag, a duration byte and an int value
 * bp, read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CBossBreakNotify : UEGSCmd
{
	public long bossId;
	public bool isEnter;
	public byte dur_sec;
	public int bp;
	public UEGSS2CBossBreakNotify()
		: base(203)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		bossId = os.unmarshal_long();
		// isEnter is true only when the byte is 0; any other value, such as 1, gives false.
		isEnter = os.unmarshal_byte() == 0;
		dur_sec = os.unmarshal_byte();
		bp = os.unmarshal_int();
	}
}
