/*
 * Defines request type 437 with the same three-field layout as type 435: roleid, opposite_roleid,
 * then uclient_sid. marshal and unmarshal walk the fields in that one order, and encoded bodies
 * over 128 bytes are refused.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetNewMessage : Protocol
	{
		public const int PROTOCOL_TYPE = 437;
		public long roleid;
		public long opposite_roleid;
		public uint uclient_sid;
		/// <summary>
		/// The 437 passed here must match PROTOCOL_TYPE.
		/// </summary>
		public GetNewMessage() : base(437)
		{
			roleid = 0;
			opposite_roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new GetNewMessage
			{
				roleid = roleid,
				opposite_roleid = opposite_roleid,
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(opposite_roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref opposite_roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 128;
		}
	}
}
