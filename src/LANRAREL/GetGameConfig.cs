/*
 * Message type 88 carries roleid and uclient_sid. marshal writes them in that order and unmarshal
 * reads them back in the same order. Clone copies both values.
 */
using System;

namespace LANRAREL
{
	///获取GameServer配置信息
    public class GetGameConfig : Protocol
	{
		public const int PROTOCOL_TYPE = 88;
		///要查询配置的角色的id
		public long roleid;
		public uint uclient_sid;

		public GetGameConfig() : base(88)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetGameConfig()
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
			// True exactly when size is at most 128; for example, 129 gives false.
			return size <= System.Int32.MaxValue && size > 128 ? false : true;
        }

	}

}
