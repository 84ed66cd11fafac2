/*
 * Defines request type 1704. It sends roleid, two Octets fields named src_aid and dest_aid, and
 * uclient_sid. The two Octets are variable-length and come before uclient_sid, so that last field
 * is located only after both have been read. Bodies are limited to 512 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class InviteAccountFriend : Protocol
	{
		public const int PROTOCOL_TYPE = 1704;
		public long roleid;
		public Octets src_aid;
		public Octets dest_aid;
		public uint uclient_sid;
		public InviteAccountFriend() : base(1704)
		{
			roleid = 0;
			// Both Octets are built here because unmarshal fills the existing instances, passing
			// them without ref.
			src_aid = new Octets();
			dest_aid = new Octets();
			uclient_sid = 0;
		}
		/// <summary>
		/// Each Octets field is copied through its own Clone rather than shared.
		/// </summary>
		public override object Clone()
		{
			return new InviteAccountFriend
			{
				roleid = roleid,
				src_aid = (Octets)src_aid.Clone(),
				dest_aid = (Octets)dest_aid.Clone(),
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(src_aid);
			os.marshal(dest_aid);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(src_aid);
			os.unmarshal(dest_aid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 512;
		}
	}
}
