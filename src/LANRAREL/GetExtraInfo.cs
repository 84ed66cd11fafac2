/*
 * Message type 825 carries two role ids, src_roleid then dst_roleid, followed by uclient_sid. It
 * writes and reads them in that fixed order. Clone copies all three values.
 */
using System;

namespace LANRAREL
{
    public class GetExtraInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 825;

		public long src_roleid;
		public long dst_roleid;
		public uint uclient_sid;


		public GetExtraInfo() : base(825)
		{
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;

		}

		public override object Clone()
		{
			return new GetExtraInfo()
{
				src_roleid = src_roleid,
				dst_roleid = dst_roleid,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(src_roleid);
			// Both ids are longs, so this order must match unmarshal exactly, or the two ids trade
			// places on decoding.
			os.marshal(dst_roleid);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref src_roleid);
			os.unmarshal(ref dst_roleid);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Returns true only for sizes up to 128, as the MaxValue test never fails for an int.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
