/*
 * Describes one league in a join list with seven fields. marshal writes them and unmarshal reads
 * them back in the same order, filling the two Octets names in place and assigning the rest
 * through ref. Clone produces a new instance whose two names come from Octets.Clone.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A league as the join list shows it; status holds Protocol.GProtoDef.group_status bits.
    /// </summary>
    public class LeagueBasicInfo : MarshalData
    {
        public long league_id;
        public Octets league_name;
        /// <summary>
        /// level is a byte, so a league level above 255 cannot be carried.
        /// </summary>
        public byte level;
        public Octets chairman_name;
        public int member_num;
        public int development;
        /// <summary>
        /// status is a uint, so all 32 bits can serve as flags and none acts as a sign.
        /// </summary>
        public uint status;
        public LeagueBasicInfo()
        {
            league_id = 0L;
            league_name = new Octets();
            level = 0;
            chairman_name = new Octets();
            member_num = 0;
            development = 0;
            status = 0u;
        }
        public override object Clone()
        {
            return new LeagueBasicInfo
            {
                league_id = league_id,
                league_name = (Octets)league_name.Clone(),
                level = level,
                chairman_name = (Octets)chairman_name.Clone(),
                member_num = member_num,
                development = development,
                status = status
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(league_id);
            os.marshal(league_name);
            os.marshal(level);
            os.marshal(chairman_name);
            os.marshal(member_num);
            os.marshal(development);
            os.marshal(status);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // The first three fields are read in the same order as in LeagueBriefInfo (id, name,
            // then level), so both layouts begin alike.
            os.unmarshal(ref league_id);
            os.unmarshal(league_name);
            os.unmarshal(ref level);
            os.unmarshal(chairman_name);
            os.unmarshal(ref member_num);
            os.unmarshal(ref development);
            os.unmarshal(ref status);
            return os;
        }
    }
}
