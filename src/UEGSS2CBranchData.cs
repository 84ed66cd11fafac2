/*
 * Decodes branch data. It reads the branch byte and a count-prefixed list of skills with their
 * base levels, then exactly four 16-bit rune skill ids with no count in front of them.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CBranchData : UEGSCmd
{
	public byte branch;
	public ushort skill_count;
	public UEGSS2CBranchData.SkillPair[] skill_pairs;
	/// <summary>
	/// Allocated once with four slots when the object is built. Each UnMarshal overwrites all four,
	/// so the stream must always carry four values here.
	/// </summary>
	public ushort[] active_rune_skill = new ushort[4];
	public UEGSS2CBranchData()
		: base(123)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		branch = os.unmarshal_byte();
		skill_count = os.unmarshal_ushort();
		// A skill_count of 0 gives an empty array, and the loop reads nothing.
		skill_pairs = new UEGSS2CBranchData.SkillPair[skill_count];
		for(int count=0; count < skill_pairs.Length; ++count)
		{
			skill_pairs[count] = new UEGSS2CBranchData.SkillPair();
			skill_pairs[count].skill_id = os.unmarshal_ushort();
			skill_pairs[count].base_level = os.unmarshal_byte();
		}
		for(uint count=0; count < active_rune_skill.Length; ++count)
		{
			active_rune_skill[count] = os.unmarshal_ushort();
		}
	}

	public class SkillPair
	{
		public ushort skill_id;
		public byte base_level;
	}

}
