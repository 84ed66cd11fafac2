/*
 * Defines message type 996, which pairs a role id with one Octets buffer, data. Clone gives the
 * copy its own buffer through Octets.Clone, and the size limit is far larger than in most other
 * messages here.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class ClientLogReport : Protocol
{
	public const int PROTOCOL_TYPE = 996;
	public long roleid;
	public LANRAREL.Common.Octets data;

	public ClientLogReport() : base(996)
	{
		roleid = 0L;
		data = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new ClientLogReport()
		{
			roleid = roleid,
			data = (LANRAREL.Common.Octets)data.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(data);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(data);
		return os;
	}

	/// <summary>
	/// 1024 * 100 is 102400, so a size of 102400 passes, 102401 fails, and any negative size
	/// passes.
	/// </summary>
	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 1024 * 100;
	}
}
}
