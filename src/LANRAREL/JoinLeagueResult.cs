/*
 * Defines message type 952, which carries roleid, uclient_sid and a single-byte bAgree flag.
 * marshal and unmarshal handle them in that order, and bodies of at most 128 bytes are accepted.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class JoinLeagueResult : Protocol
	{
		public const int PROTOCOL_TYPE = 952;
		public long roleid;
		public uint uclient_sid;
		public byte bAgree;
		public JoinLeagueResult() : base(952)
		{
			roleid = 0;
			uclient_sid = 0;
			bAgree = 0;
		}
		public override object Clone()
		{
			return new JoinLeagueResult
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				bAgree = bAgree
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			// bAgree is a byte, so it is written and read through the single-byte overloads.
			os.marshal(bAgree);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref bAgree);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 128;
		}
	}
}
