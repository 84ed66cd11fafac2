/*
 * Defines a request and reply pair with types 900 and 901. The request carries roleid,
 * uclient_sid, a cost_type byte and a league_name buffer. The reply carries an unsigned retcode,
 * the same roleid and uclient_sid, and a nested LeagueInfo record that is marshalled through its
 * own marshal and unmarshal. Each class reads its fields in the order it writes them, and Clone
 * copies the buffer and the nested record through their Clone methods.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class CreateLeague : Protocol
{
	public const int PROTOCOL_TYPE = 900;
	public long roleid;
	public uint uclient_sid;
	public byte cost_type;
	public LANRAREL.Common.Octets league_name;

	public CreateLeague() : base(900)
	{
		roleid = 0L;
		uclient_sid = 0u;
		cost_type = 0;
		league_name = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new CreateLeague()
		{
			roleid = roleid,
			uclient_sid = uclient_sid,
			cost_type = cost_type,
			league_name = (LANRAREL.Common.Octets)league_name.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(uclient_sid);
		os.marshal(cost_type);
		os.marshal(league_name);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(ref cost_type);
		os.unmarshal(league_name);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 256 passes and 257 fails; negative sizes also pass.
		return size < 0 || size <= 256;
	}
}

/// <summary>
/// retcode is a uint here, so a negative value cannot be carried.
/// </summary>
public class CreateLeague_Re : Protocol
{
	public const int PROTOCOL_TYPE = 901;
	public uint retcode;
	public long roleid;
	public uint uclient_sid;
	public LANRAREL.Rpcdata.LeagueInfo league_info;

	public CreateLeague_Re() : base(901)
	{
		retcode = 0u;
		roleid = 0L;
		uclient_sid = 0u;
		// unmarshal fills this instance in place because it is passed without ref, so it must
		// exist before any read.
		league_info = new LANRAREL.Rpcdata.LeagueInfo();
	}

	public override object Clone()
	{
		return new CreateLeague_Re()
		{
			retcode = retcode,
			roleid = roleid,
			uclient_sid = uclient_sid,
			league_info = (LANRAREL.Rpcdata.LeagueInfo)league_info.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(retcode);
		os.marshal(roleid);
		os.marshal(uclient_sid);
		os.marshal(league_info);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref retcode);
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(league_info);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// 1024 * 1024 is 1048576, which is much higher than the request's 256 because the reply
		// carries the whole LeagueInfo.
		return size < 0 || size <= 1024 * 1024;
	}
}
}
