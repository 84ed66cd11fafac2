/*
 * Pairs a byte caste with a long rights value and serializes them as a byte followed by a long;
 * both are plain values, so Clone copies them by assignment.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class LeagueRightsInfo : MarshalData
{
	public byte caste;
	public long rights;
	public LeagueRightsInfo()
	{
		caste = 0;
		rights = 0L;
	}
	public override object Clone()
	{
		return new LeagueRightsInfo{ caste = caste,rights = rights };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(caste);
		os.marshal(rights);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref caste);
		os.unmarshal(ref rights);
		return os;
	}
}
}
