/*
 * Carries protocol type 407: retcode, mail_id, new_receiver and uclient_sid, all value types that
 * Clone copies directly and that are written and read in that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetMailAttach_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 407;
		public Int32 retcode;
		public UInt16 mail_id;
		/// <summary>
		/// new_receiver is an Int64, the same type as the roleid fields elsewhere in this set.
		/// </summary>
		public Int64 new_receiver;
		public UInt32 uclient_sid;

		public GetMailAttach_Re() : base(407)
		{
			this.retcode = 0;
			this.mail_id = 0;
			this.new_receiver = 0L;
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new GetMailAttach_Re
			{
				retcode = this.retcode,
				mail_id = this.mail_id,
				new_receiver = this.new_receiver,
				uclient_sid = this.uclient_sid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.mail_id);
			os.marshal(this.new_receiver);
			os.marshal(this.uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.mail_id);
			os.unmarshal(ref this.new_receiver);
			os.unmarshal(ref this.uclient_sid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 2048 pass; 2049 fails.
			return size <= 0 || size <= 2048;
		}
	}
}
