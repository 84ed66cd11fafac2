/*
 * Message type 1035 returns retcode, roleid, uclient_sid, mail_id and have_cash. marshal and
 * unmarshal write and read them in that order. Clone copies each scalar into a new instance.
 */
using System;

namespace LANRAREL
{
    public class GetAuctionMailAttach_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1035;

		/// <summary>
		/// Here retcode is a uint, and unmarshal reads it by ref into this same uint field.
		/// </summary>
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public ushort mail_id;
		public byte have_cash;


		public GetAuctionMailAttach_Re() : base(1035)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			mail_id = 0;
			have_cash = 0;

		}

		public override object Clone()
		{
			return new GetAuctionMailAttach_Re()
{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				mail_id = mail_id,
				have_cash = have_cash,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(mail_id);
			// have_cash is a single byte written last, so unmarshal must read it as the final
			// field.
			os.marshal(have_cash);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref mail_id);
			os.unmarshal(ref have_cash);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts sizes of 128 or less; the Int32.MaxValue test never rejects an int.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
