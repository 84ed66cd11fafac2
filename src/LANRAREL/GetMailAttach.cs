/*
 * Carries protocol type 406: roleid, uclient_sid and mail_id, followed by a VitalRoleData object,
 * written and read in that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetMailAttach : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 406;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public UInt16 mail_id;
		public VitalRoleData vdata;

		public GetMailAttach() : base(406)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.mail_id = 0;
			// vdata is constructed here so unmarshal can fill it in place; Clone assigns the cast
			// result of vdata.Clone().
			this.vdata = new VitalRoleData();
		}

		public override object Clone()
		{
			return new GetMailAttach
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				mail_id = this.mail_id,
				vdata = (VitalRoleData)this.vdata.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.mail_id);
			os.marshal(this.vdata);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.mail_id);
			os.unmarshal(this.vdata);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Allows up to 409600, far above the 128 of type 404; 409601 is refused.
			return size <= 0 || size <= 409600;
		}
	}
}
