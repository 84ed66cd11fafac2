/*
 * Defines message type 1706, which carries a role id and an accountid buffer. Clone gives the copy
 * its own buffer through Octets.Clone, and unmarshal fills the existing buffer in place after
 * reading roleid.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class GetAccountInviteInfo : Protocol
{
	public const int PROTOCOL_TYPE = 1706;
	public long roleid;
	public LANRAREL.Common.Octets accountid;

	public GetAccountInviteInfo() : base(1706)
	{
		roleid = 0L;
		accountid = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new GetAccountInviteInfo()
		{
			roleid = roleid,
			accountid = (LANRAREL.Common.Octets)accountid.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(accountid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		// accountid is passed without ref, so the instance created in the constructor must already
		// exist.
		os.unmarshal(accountid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 512 passes and 513 fails; negative sizes also pass.
		return size < 0 || size <= 512;
	}
}
}
