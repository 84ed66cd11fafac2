/*
 * Decodes a batch of learned skills. It reads a signed count, then that many entries, each a
 * 16-bit skill id followed by a base level byte and a real level byte.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CBatchLearnSkillRe : UEGSCmd
{
	public sbyte count;
	public UEGSS2CBatchLearnSkillRe.LearnPair[] learn_pair;
	public UEGSS2CBatchLearnSkillRe()
		: base(120)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_sbyte();
		learn_pair = new UEGSS2CBatchLearnSkillRe.LearnPair[count];
		// Inside this loop, count is the local index and hides the count field. The array length,
		// set from the field just read, bounds the loop, and a count of 0 reads no entries.
		for(int count=0; count < learn_pair.Length; ++count)
		{
			learn_pair[count] = new UEGSS2CBatchLearnSkillRe.LearnPair();
			learn_pair[count].skill_id = os.unmarshal_ushort();
			learn_pair[count].base_level = os.unmarshal_byte();
			learn_pair[count].real_level = os.unmarshal_byte();
		}
	}

	public class LearnPair
	{
		public ushort skill_id;
		public byte base_level;
		public byte real_level;
	}

}
