/*
 * Decodes mount info. It reads two int ids and a readnext byte; only when that byte is 1 do a
 * short count and that many mount records follow. Each record is a mount id, a level byte, eight
 * star bytes and an int bless, the same star layout the other mount commands use.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CMountInfo : UEGSCmd
{
	public struct MountInfo
	{
		public int mountID;
		public byte mountLevel;
		public byte[] mountStar;
		public int bless;
	}
	public int tid;
	public int switch_tid;
	public byte readnext;
	public short num;
	public UEGSS2CMountInfo.MountInfo[] attrs;
	public UEGSS2CMountInfo()
		: base(225)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_int();
		switch_tid = os.unmarshal_int();
		readnext = os.unmarshal_byte();
		// Any readnext other than 1 stops reading here and leaves num and attrs untouched, so
		// attrs may be null.
		if( readnext == 1 )
		{
			num = os.unmarshal_short();
			attrs = new UEGSS2CMountInfo.MountInfo[num];
			for(int count=0; count < attrs.Length; ++count)
			{
				attrs[count] = new UEGSS2CMountInfo.MountInfo();
				attrs[count].mountID = os.unmarshal_int();
				attrs[count].mountLevel = os.unmarshal_byte();
				attrs[count].mountStar = new byte[8];
				for(uint i = 0; i < 8; i++)
				{
					attrs[count].mountStar[i] = os.unmarshal_byte();
				}
				attrs[count].bless = os.unmarshal_int();
			}
		}
	}

}
