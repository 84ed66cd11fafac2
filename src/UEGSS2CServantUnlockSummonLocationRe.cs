/*
 * Decodes the reply to unlocking a summon location: a short result code followed by a location_num
 * byte, read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CServantUnlockSummonLocationRe : UEGSCmd
{
	public short ret;
	public byte location_num;
	public UEGSS2CServantUnlockSummonLocationRe()
		: base(215)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		ret = os.unmarshal_short();
		location_num = os.unmarshal_byte();
	}

}
