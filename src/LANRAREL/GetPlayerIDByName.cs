/*
 * Defines request type 136, which carries an Octets rolename, uclient_sid and reason, in that wire
 * order. rolename is length-variable and comes first, so the two int fields are found only after
 * it has been read. Bodies are limited to 128 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPlayerIDByName : Protocol
	{
		public const int PROTOCOL_TYPE = 136;
		public Octets rolename;
		public uint uclient_sid;
		public int reason;
		public GetPlayerIDByName() : base(136)
		{
			// rolename starts as a new Octets, and unmarshal later passes this same instance
			// without ref.
			rolename = new Octets();
			uclient_sid = 0;
			reason = 0;
		}
		/// <summary>
		/// rolename is copied through its own Clone instead of being shared.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerIDByName
			{
				rolename = (Octets)rolename.Clone(),
				uclient_sid = uclient_sid,
				reason = reason
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(rolename);
			os.marshal(uclient_sid);
			os.marshal(reason);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(rolename);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref reason);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 128;
		}
	}
}
