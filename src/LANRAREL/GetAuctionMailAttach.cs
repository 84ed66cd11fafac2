/*
 * Message type 1034 carries roleid, uclient_sid and a ushort mail_id. marshal and unmarshal handle
 * them in that order, and Clone copies all three values.
 */
using System;

namespace LANRAREL
{
    public class GetAuctionMailAttach : Protocol
	{
		public const int PROTOCOL_TYPE = 1034;

		public long roleid;
		public uint uclient_sid;
		public ushort mail_id;


		public GetAuctionMailAttach() : base(1034)
		{
			roleid = 0;
			uclient_sid = 0;
			mail_id = 0;

		}

		public override object Clone()
		{
			return new GetAuctionMailAttach()
{
				roleid = roleid,
				uclient_sid = uclient_sid,
				mail_id = mail_id,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			// mail_id goes last, and unmarshal reads it last into the same ushort field.
			os.marshal(mail_id);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref mail_id);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Returns true exactly when size is at most 128; for example, 129 gives false.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
