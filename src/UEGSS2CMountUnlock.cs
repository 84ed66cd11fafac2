/*
 * Decodes a mount unlock notice: switch_tid and tid as ints, a level byte, a new eight-byte star
 * array and an int bless, read in that order.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CMountUnlock : UEGSCmd
{
	public int switch_tid;
	public int tid;
	public byte level;
	public byte[] mountStar;
	public int bless;
	public UEGSS2CMountUnlock()
		: base(258)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		switch_tid = os.unmarshal_int();
		tid = os.unmarshal_int();
		level = os.unmarshal_byte();
		// Exactly eight star bytes are read, matching the mount break and mount info commands.
		mountStar = new byte[8];
		for(uint i = 0; i < 8; i++)
		{
			mountStar[i] = os.unmarshal_byte();
		}
		bless = os.unmarshal_int();
	}

}
