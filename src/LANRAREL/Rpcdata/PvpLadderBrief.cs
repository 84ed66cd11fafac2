/*
 * Holds a ladder brief written as byte level, uint fight_value, byte gender and Octets
 * league_name, in that order, and read back the same way. Clone gives the copy its own league_name
 * through Octets.Clone.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class PvpLadderBrief : MarshalData
{
	public byte level;
	public uint fight_value;
	public byte gender;
	public Octets league_name;
	public PvpLadderBrief()
	{
		level = 0;
		fight_value = 0u;
		gender = 0;
		league_name = new Octets();
	}
	public override object Clone()
	{
		return new PvpLadderBrief{ level = level,fight_value = fight_value,gender = gender,league_name = (Octets)league_name.Clone() };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(level);
		os.marshal(fight_value);
		os.marshal(gender);
		os.marshal(league_name);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref level);
		os.unmarshal(ref fight_value);
		os.unmarshal(ref gender);
		os.unmarshal(league_name);
		return os;
	}
}
}
