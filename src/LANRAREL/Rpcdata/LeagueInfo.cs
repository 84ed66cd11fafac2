/*
 * Holds the whole league record, with the value and Octets fields for its settings first and six
 * RpcDataVector lists of nested records after them. marshal writes every field in one fixed order,
 * and unmarshal reads them back in that order. Value fields are assigned through ref, while each
 * Octets and vector is filled in place. Clone builds a new record by copying the value fields and
 * assigning the result of Clone for every Octets and vector. A new field must take the same
 * position in marshal and unmarshal and be handled in Clone.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// The full league record (LeagueGet_Re, CreateLeague): its settings, members, applications,
    /// rights, message log, caste names and bosses. reputation is the packed reputation data
    /// UELeagueDetail.SetReputation reads.
    /// </summary>
    public class LeagueInfo : MarshalData
    {
        public long league_id;
        public Octets league_name;
        public Octets announce;
        /// <summary>
        /// level is a byte, as in LeagueBriefInfo and LeagueBasicInfo, so values run from 0 to 255.
        /// </summary>
        public byte level;
        public long chairman_id;
        public uint status;
        public int development;
        public Octets reputation;
        public int dismiss_time;
        /// <summary>
        /// Both auto-join settings are bytes, so the minimum join level, like level, tops out at
        /// 255.
        /// </summary>
        public byte auto_join_switch;
        public byte auto_join_level_min;
        /// <summary>
        /// The two member counts are plain ints sent next to the members list. Nothing here derives
        /// them from it, so they need not match the list's length.
        /// </summary>
        public int full_members_num;
        public int reserve_members_num;
        public RpcDataVector<LeagueMemberInfo> members;
        public RpcDataVector<LeagueApplyInfo> applys;
        public RpcDataVector<LeagueRightsInfo> rights;
        public RpcDataVector<LeagueMessageInfo> messages;
        public RpcDataVector<LeagueCasteNameInfo> castenames;
        public RpcDataVector<LeagueBossInfo> boss_infos;
        public LeagueInfo()
        {
            league_id = 0L;
            league_name = new Octets();
            announce = new Octets();
            level = 0;
            chairman_id = 0L;
            status = 0u;
            development = 0;
            reputation = new Octets();
            dismiss_time = 0;
            auto_join_switch = 0;
            auto_join_level_min = 0;
            full_members_num = 0;
            reserve_members_num = 0;
            // Each list starts as an empty vector, so a new record marshals six empty lists and
            // unmarshal has an object to fill for each.
            members = new RpcDataVector<LeagueMemberInfo>();
            applys = new RpcDataVector<LeagueApplyInfo>();
            rights = new RpcDataVector<LeagueRightsInfo>();
            messages = new RpcDataVector<LeagueMessageInfo>();
            castenames = new RpcDataVector<LeagueCasteNameInfo>();
            boss_infos = new RpcDataVector<LeagueBossInfo>();
        }
        public override object Clone()
        {
            // Each Octets and vector field receives the result of its own Clone, cast back to its
            // type, rather than the original reference.
            return new LeagueInfo
            {
                league_id = league_id,
                league_name = (Octets)league_name.Clone(),
                announce = (Octets)announce.Clone(),
                level = level,
                chairman_id = chairman_id,
                status = status,
                development = development,
                reputation = (Octets)reputation.Clone(),
                dismiss_time = dismiss_time,
                auto_join_switch = auto_join_switch,
                auto_join_level_min = auto_join_level_min,
                full_members_num = full_members_num,
                reserve_members_num = reserve_members_num,
                members = (RpcDataVector<LeagueMemberInfo>)members.Clone(),
                applys = (RpcDataVector<LeagueApplyInfo>)applys.Clone(),
                rights = (RpcDataVector<LeagueRightsInfo>)rights.Clone(),
                messages = (RpcDataVector<LeagueMessageInfo>)messages.Clone(),
                castenames = (RpcDataVector<LeagueCasteNameInfo>)castenames.Clone(),
                boss_infos = (RpcDataVector<LeagueBossInfo>)boss_infos.Clone()
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(league_id);
            os.marshal(league_name);
            os.marshal(announce);
            os.marshal(level);
            os.marshal(chairman_id);
            os.marshal(status);
            os.marshal(development);
            os.marshal(reputation);
            os.marshal(dismiss_time);
            os.marshal(auto_join_switch);
            os.marshal(auto_join_level_min);
            os.marshal(full_members_num);
            os.marshal(reserve_members_num);
            // The six lists follow all value fields in the order members, applys, rights,
            // messages, castenames, boss_infos, and unmarshal expects exactly that order.
            os.marshal(members);
            os.marshal(applys);
            os.marshal(rights);
            os.marshal(messages);
            os.marshal(castenames);
            os.marshal(boss_infos);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Value fields are assigned back through ref, while the Octets and vectors are passed
            // as objects and filled in place. This is why the constructor creates each of them.
            os.unmarshal(ref league_id);
            os.unmarshal(league_name);
            os.unmarshal(announce);
            os.unmarshal(ref level);
            os.unmarshal(ref chairman_id);
            os.unmarshal(ref status);
            os.unmarshal(ref development);
            os.unmarshal(reputation);
            os.unmarshal(ref dismiss_time);
            os.unmarshal(ref auto_join_switch);
            os.unmarshal(ref auto_join_level_min);
            os.unmarshal(ref full_members_num);
            os.unmarshal(ref reserve_members_num);
            // Nested lists are decoded in the order marshal wrote them. If the orders differed, a
            // later list would read bytes meant for an earlier one.
            os.unmarshal(members);
            os.unmarshal(applys);
            os.unmarshal(rights);
            os.unmarshal(messages);
            os.unmarshal(castenames);
            os.unmarshal(boss_infos);
            return os;
        }
    }
}
