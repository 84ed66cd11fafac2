/*
 * Defines request type 133, which sends roleid, uclient_sid, a LongVector playerlist and an int
 * reason. reason comes after the variable-length list, so a reader reaches it only after consuming
 * every list entry. marshal and unmarshal share this order, and bodies above 2048 bytes fail
 * SizePolicy.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPlayerBriefInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 133;
		public long roleid;
		public uint uclient_sid;
		public LongVector playerlist;
		public int reason;
		public GetPlayerBriefInfo() : base(133)
		{
			roleid = 0;
			uclient_sid = 0;
			// playerlist starts empty, so marshal can encode a request that has no ids.
			playerlist = new LongVector();
			reason = 0;
		}
		public override object Clone()
		{
			return new GetPlayerBriefInfo
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				playerlist = (LongVector)playerlist.Clone(),
				reason = reason
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(playerlist);
			os.marshal(reason);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(playerlist);
			os.unmarshal(ref reason);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 2048;
		}
	}
}
