using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 134. It writes retcode, roleid and uclient_sid, then a vector of
	/// PlayerBriefInfo, then reason, and unmarshal follows the same sequence. Because reason trails
	/// the vector, its position depends on how many entries precede it. The 204800-byte limit
	/// leaves room for many brief entries.
	/// </summary>
	public class GetPlayerBriefInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 134;
		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public RpcDataVector<PlayerBriefInfo> playerlist;
		public int reason;
		public GetPlayerBriefInfo_Re() : base(134)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			// The vector starts empty, so a reply with no players can still be marshalled.
			playerlist = new RpcDataVector<PlayerBriefInfo>();
			reason = 0;
		}
		/// <summary>
		/// playerlist is copied through its own Clone, so the copy does not share the source's
		/// vector.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerBriefInfo_Re
			{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				playerlist = (RpcDataVector<PlayerBriefInfo>)playerlist.Clone(),
				reason = reason
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(playerlist);
			os.marshal(reason);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(playerlist);
			os.unmarshal(ref reason);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 204800;
		}
	}
}
