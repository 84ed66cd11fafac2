/*
 * Defines request type 804, which sends roleid and then uclient_sid, and unmarshal reads them in
 * the same order. Encoded sizes up to 256 bytes pass SizePolicy.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetTempFriends : Protocol
	{
		public const int PROTOCOL_TYPE = 804;
		public long roleid;
		public uint uclient_sid;
		public GetTempFriends() : base(804)
		{
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new GetTempFriends
			{
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			// For example, 256 returns true and 257 returns false.
			return size < 0 || size <= 256;
		}
	}
}
