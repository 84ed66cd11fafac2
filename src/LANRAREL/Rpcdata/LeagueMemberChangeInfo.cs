/*
 * Carries the changed values of one league member as a long role id, then three bytes, then three
 * ints. marshal writes and unmarshal reads them in one identical order. Clone returns a new
 * instance with all seven values copied, and since there is no Octets or vector field it needs no
 * nested Clone calls.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Changed values of one league member (LeagueSyncMember), copied onto its LeagueMemberInfo.
    /// </summary>
    public class LeagueMemberChangeInfo : MarshalData
    {
        public long roleid;
        /// <summary>
        /// caste, level and status are each a byte, so each holds 0 to 255. This status is a byte,
        /// while LeagueBasicInfo.status and LeagueInfo.status are uints.
        /// </summary>
        public byte caste;
        public byte level;
        public byte status;
        public int contribution;
        public int contribution_total;
        public int offline_time;
        public LeagueMemberChangeInfo()
        {
            // All seven fields start at zero, so an instance that was never filled carries role id
            // 0 and zero counters.
            roleid = 0L;
            caste = 0;
            level = 0;
            status = 0;
            contribution = 0;
            contribution_total = 0;
            offline_time = 0;
        }
        public override object Clone()
        {
            return new LeagueMemberChangeInfo
            {
                roleid = roleid,
                caste = caste,
                level = level,
                status = status,
                contribution = contribution,
                contribution_total = contribution_total,
                offline_time = offline_time
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(caste);
            os.marshal(level);
            os.marshal(status);
            os.marshal(contribution);
            os.marshal(contribution_total);
            os.marshal(offline_time);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref caste);
            os.unmarshal(ref level);
            os.unmarshal(ref status);
            os.unmarshal(ref contribution);
            os.unmarshal(ref contribution_total);
            os.unmarshal(ref offline_time);
            return os;
        }
    }
}
