/*
 * Carries roleid, uclient_sid and a mail_id as protocol type 404, written and read in that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetMail : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 404;
		public Int64 roleid;
		public UInt32 uclient_sid;
		/// <summary>
		/// mail_id is a UInt16, so it holds 0 through 65535; mail_id in types 406 and 407 uses the
		/// same type.
		/// </summary>
		public UInt16 mail_id;

		public GetMail() : base(404)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.mail_id = 0;
		}

		public override object Clone()
		{
			return new GetMail
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				mail_id = this.mail_id
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.mail_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.mail_id);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Up to 128 is accepted; 129 is not.
			return size <= 0 || size <= 128;
		}
	}
}
