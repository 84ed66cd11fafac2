/*
 * Asks which kinds of new messages wait for the role. It carries roleid and uclient_sid, written
 * and read in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Asks which kinds of new messages wait for the role.
	/// </summary>
	public class QueryNewNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 440;
		public long roleid;
		public uint uclient_sid;

		public QueryNewNotify() : base(440)
		{
			roleid = 0L;
			uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new QueryNewNotify()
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

		/// <summary>
		/// Decode refuses negative sizes before it asks this, so a received body over 64 bytes ends
		/// in a ProtocolException.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
