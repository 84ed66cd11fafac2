/*
 * Message type 830 carries roleid and uclient_sid. It writes and reads them in the same order, and
 * Clone copies both values.
 */
using System;

namespace LANRAREL
{
    public class GetEnemyList : Protocol
	{
		public const int PROTOCOL_TYPE = 830;


		public long roleid;
		public uint uclient_sid;

		public GetEnemyList() : base(830)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetEnemyList()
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
			// True exactly when size is at most 128; 129 gives false.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
