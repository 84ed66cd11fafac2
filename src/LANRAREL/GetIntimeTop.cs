/*
 * Message type 852 carries roleid, tid, pageid and uclient_sid. marshal writes them in that order
 * and unmarshal reads them back in the same order. Clone copies all four scalars.
 */
using System;

namespace LANRAREL
{
    public class GetIntimeTop : Protocol
	{
		public const int PROTOCOL_TYPE = 852;


		public long roleid;
		public int tid;
		public int pageid;
		public uint uclient_sid;

		public GetIntimeTop() : base(852)
		{
			roleid = 0;
			tid = 0;
			pageid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetIntimeTop()
{
				roleid = roleid,
				tid = tid,
				pageid = pageid,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(tid);
			// tid and pageid are both ints, so their order here and in unmarshal must agree, or
			// the two values trade places.
			os.marshal(pageid);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref tid);
			os.unmarshal(ref pageid);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// True exactly when size is at most 128, since the MaxValue test holds for every int.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
