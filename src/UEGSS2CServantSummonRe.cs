/*
 * Decodes a summon reply: a short result code, a byte count, then that many summon entries of
 * template id and a signed location byte.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CServantSummonRe : UEGSCmd
{
	public short ret;
	public byte count;
	public SummonServant[] summon_info;
	public UEGSS2CServantSummonRe()
		: base(216)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		ret = os.unmarshal_short();
		count = os.unmarshal_byte();
		// With a count of 0, summon_info is not allocated and stays null.
		if( count > 0 )
		{
			summon_info = new SummonServant[count];
			for(int i=0; i < count; ++i)
			{
				summon_info[i] = new SummonServant();
				summon_info[i].tid = os.unmarshal_uint();
				summon_info[i].location = os.unmarshal_sbyte();
			}
		}
	}

}
