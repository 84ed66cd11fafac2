/*
 * Carries protocol type 405: retcode, roleid and uclient_sid followed by one Mail object, written
 * and read in that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetMail_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 405;
		public Int32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public Mail mail;

		public GetMail_Re() : base(405)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			// mail is created here because unmarshal fills the existing instance instead of taking
			// it by ref.
			this.mail = new Mail();
		}

		public override object Clone()
		{
			// mail takes the result of its own Clone() cast back to Mail; the three scalars are
			// copied directly.
			return new GetMail_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				mail = (Mail)this.mail.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.mail);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(this.mail);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 2048 pass, the Mail payload included; 2049 fails.
			return size <= 0 || size <= 2048;
		}
	}
}
