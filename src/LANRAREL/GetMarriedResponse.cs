/*
 * Carries protocol type 887: a retcode, two Int64 fields named requestor and target, and
 * uclient_sid, all written and read in that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetMarriedResponse : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 887;
		public Int32 retcode;
		/// <summary>
		/// requestor and target share a type, so swapping their order in only one of marshal or
		/// unmarshal would still decode without error but exchange the two values.
		/// </summary>
		public Int64 requestor;
		public Int64 target;
		public UInt32 uclient_sid;

		public GetMarriedResponse() : base(887)
		{
			this.retcode = 0;
			this.requestor = 0L;
			this.target = 0L;
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new GetMarriedResponse
			{
				retcode = this.retcode,
				requestor = this.requestor,
				target = this.target,
				uclient_sid = this.uclient_sid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.requestor);
			os.marshal(this.target);
			os.marshal(this.uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.requestor);
			os.unmarshal(ref this.target);
			os.unmarshal(ref this.uclient_sid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Up to 512 is accepted; 513 is not.
			return size <= 0 || size <= 512;
		}
	}
}
