/*
 * Decodes a mount upgrade result: an int mount id, slot and result bytes, then eight star bytes
 * into a new array. Unlike the break and unlock commands, it carries no bless value after the
 * stars.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CMountUpgrade : UEGSCmd
{
	public int mountID;
	public byte slot;
	public byte result;
	public byte[] mountStar;
	public UEGSS2CMountUpgrade()
		: base(226)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		mountID = os.unmarshal_int();
		slot = os.unmarshal_byte();
		result = os.unmarshal_byte();
		mountStar = new byte[8];
		for(uint i = 0; i < 8; i++)
		{
			mountStar[i] = os.unmarshal_byte();
		}
	}
}
