/*
 * Message type 425 returns retcode, roleid and uclient_sid followed by a UShortVector of mail_ids.
 * marshal and unmarshal walk the four fields in declaration order. unmarshal fills the existing
 * mail_ids object rather than assigning a new one. Clone copies the scalars and takes mail_ids
 * from the vector's own Clone.
 */
using System;

namespace LANRAREL
{
    public class GetAllMailAttach_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 425;


		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public LANRAREL.Common.UShortVector mail_ids;

		public GetAllMailAttach_Re() : base(425)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			mail_ids = new LANRAREL.Common.UShortVector();
		}

		public override object Clone()
		{
			return new GetAllMailAttach_Re()
{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				mail_ids = (LANRAREL.Common.UShortVector)mail_ids.Clone(),
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(mail_ids);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			// The vector is filled in place, so mail_ids must be non-null here, as the constructor
			// leaves it.
			os.unmarshal(mail_ids);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts sizes up to 4096; for example, 4097 returns false.
			return size <= System.Int32.MaxValue && size > 4096 ? false : true;
        }

	}

}
