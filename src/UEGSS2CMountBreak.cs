/*
 * Decodes a mount break result: an int mount id, result and level bytes, eight star bytes, then an
 * int bless value.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CMountBreak : UEGSCmd
{
	private const int MOUNTATTRNUM = 8;
	public int mountID;
	public byte result;
	public byte level;
	public byte[] mountStar;
	public int bless;
	public UEGSS2CMountBreak()
		: base(227)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		mountID = os.unmarshal_int();
		result = os.unmarshal_byte();
		level = os.unmarshal_byte();
		// The star array is rebuilt with eight entries and exactly eight bytes are read, so bless
		// starts right after the eighth star byte.
		mountStar = new byte[8];
		for(uint i = 0; i < 8; i++)
		{
			mountStar[i] = os.unmarshal_byte();
		}
		bless = os.unmarshal_int();
	}

}
