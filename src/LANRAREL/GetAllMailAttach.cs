/*
 * Message type 424 carries only roleid and uclient_sid. marshal writes them in that order and
 * unmarshal reads them back in the same order. Clone copies both values into a new instance.
 */
using System;

namespace LANRAREL
{
    public class GetAllMailAttach : Protocol
	{
		public const int PROTOCOL_TYPE = 424;


		public long roleid;
		public uint uclient_sid;

		public GetAllMailAttach() : base(424)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetAllMailAttach()
{
				roleid = roleid,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Since size is an int, the Int32.MaxValue test never fails. The result is true for
			// 256 or less and false from 257 up.
			return size <= System.Int32.MaxValue && size > 256 ? false : true;
        }

	}

}
