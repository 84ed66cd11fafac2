/*
 * Defines request type 435, which holds two role ids and a uint uclient_sid. marshal writes
 * roleid, then opposite_roleid, then uclient_sid, and unmarshal reads them back in that same
 * order, so any change to one sequence must be made to the other. The body is capped at 128 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetMessage : Protocol
	{
		public const int PROTOCOL_TYPE = 435;
		public long roleid;
		public long opposite_roleid;
		public uint uclient_sid;
		/// <summary>
		/// The base constructor receives the same 435 as PROTOCOL_TYPE, so the two values must stay
		/// equal.
		/// </summary>
		public GetMessage() : base(435)
		{
			roleid = 0;
			opposite_roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new GetMessage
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
