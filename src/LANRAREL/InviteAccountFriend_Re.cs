/*
 * Defines reply type 1705. It writes retcode, roleid, the Octets dest_aid, a uint gate_id and
 * uclient_sid. It returns dest_aid but not src_aid from request 1704. unmarshal reads the five
 * fields in the same order, and the size limit is 512 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class InviteAccountFriend_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1705;
		public int retcode;
		public long roleid;
		public Octets dest_aid;
		public uint gate_id;
		public uint uclient_sid;
		public InviteAccountFriend_Re() : base(1705)
		{
			retcode = 0;
			roleid = 0;
			// dest_aid is created here, and unmarshal passes this instance without ref.
			dest_aid = new Octets();
			gate_id = 0;
			uclient_sid = 0;
		}
		/// <summary>
		/// dest_aid is copied through its own Clone, and the four scalars are copied by value.
		/// </summary>
		public override object Clone()
		{
			return new InviteAccountFriend_Re
			{
				retcode = retcode,
				roleid = roleid,
				dest_aid = (Octets)dest_aid.Clone(),
				gate_id = gate_id,
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(dest_aid);
			os.marshal(gate_id);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(dest_aid);
			os.unmarshal(ref gate_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 512;
		}
	}
}
