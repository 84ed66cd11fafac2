/*
 * Message type 89 returns result, roleid, an OctetsStreamLE named game_config and uclient_sid.
 * marshal and unmarshal handle them in that order, with the nested stream as a single field
 * between the scalars. Clone copies the scalars and takes game_config from the nested stream's own
 * Clone.
 */
using System;

namespace LANRAREL
{
	///Gameserver返回用户自定义的配置
    public class GetGameConfig_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 89;
		///返回值,0成功,其它失败
		public int result;
		///要查询配置的角色的id
		public long roleid;
		///配置信息
		public LANRAREL.Common.OctetsStreamLE game_config;
		public uint uclient_sid;

		public GetGameConfig_Re() : base(89)
		{
			result = 0;
			roleid = 0;
			game_config = new LANRAREL.Common.OctetsStreamLE();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetGameConfig_Re()
{
				result = result,
				roleid = roleid,
				game_config = (LANRAREL.Common.OctetsStreamLE)game_config.Clone(),
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(result);
			os.marshal(roleid);
			os.marshal(game_config);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref result);
			os.unmarshal(ref roleid);
			// game_config is filled in place, not by ref, so the instance from the constructor
			// must still be present.
			os.unmarshal(game_config);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Allows sizes up to 1024000, the largest limit among these messages; 1024001 returns
			// false.
			return size <= System.Int32.MaxValue && size > 1024000 ? false : true;
        }

	}

}
