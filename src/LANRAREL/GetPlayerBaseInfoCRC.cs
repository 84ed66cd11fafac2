/*
 * Defines request type 131, which uses the same field order as type 129: roleid, uclient_sid, then
 * the LongVector playerlist. marshal and unmarshal must keep this order in step, and sizes above
 * 2048 bytes are refused.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPlayerBaseInfoCRC : Protocol
	{
		public const int PROTOCOL_TYPE = 131;
		public long roleid;
		public uint uclient_sid;
		public LongVector playerlist;
		public GetPlayerBaseInfoCRC() : base(131)
		{
			roleid = 0;
			uclient_sid = 0;
			playerlist = new LongVector();
		}
		/// <summary>
		/// The copy gets a Clone of playerlist rather than sharing the source's vector.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerBaseInfoCRC
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				playerlist = (LongVector)playerlist.Clone()
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(playerlist);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(playerlist);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 2048;
		}
	}
}
