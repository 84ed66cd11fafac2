/*
 * Defines message type 813, which carries a signed status, uclient_sid, a role id, a name buffer
 * and three single-byte fields: level, prof and gender. marshal and unmarshal walk these seven
 * fields in one fixed order, and name is the only field that needs a deep copy in Clone.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class FriendStatus : Protocol
{
	public const int PROTOCOL_TYPE = 813;
	public int status;
	public uint uclient_sid;
	public long roleid;
	public LANRAREL.Common.Octets name;
	public byte level;
	public byte prof;
	public byte gender;

	public FriendStatus() : base(813)
	{
		status = 0;
		uclient_sid = 0u;
		roleid = 0L;
		name = new LANRAREL.Common.Octets();
		level = 0;
		prof = 0;
		gender = 0;
	}

	public override object Clone()
	{
		return new FriendStatus()
		{
			status = status,
			uclient_sid = uclient_sid,
			roleid = roleid,
			name = (LANRAREL.Common.Octets)name.Clone(),
			level = level,
			prof = prof,
			gender = gender
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(status);
		os.marshal(uclient_sid);
		os.marshal(roleid);
		os.marshal(name);
		os.marshal(level);
		os.marshal(prof);
		os.marshal(gender);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// status comes first and the three bytes come last; the read order must match marshal, or
		// the bytes would land in the wrong fields.
		os.unmarshal(ref status);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(ref roleid);
		os.unmarshal(name);
		os.unmarshal(ref level);
		os.unmarshal(ref prof);
		os.unmarshal(ref gender);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 256 passes and 257 fails; negative sizes also pass.
		return size < 0 || size <= 256;
	}
}
}
