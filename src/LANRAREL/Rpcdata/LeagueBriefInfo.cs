/*
 * Carries a league's id, name and byte level, which marshal and unmarshal both handle in that
 * order. Clone returns a new instance with the result of Octets.Clone as its name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// The least a client learns about a league: its id, name and level.
    /// </summary>
    public class LeagueBriefInfo : MarshalData
    {
        public long league_id;
        public Octets league_name;
        /// <summary>
        /// level is a byte, as in LeagueBasicInfo and LeagueInfo, so no level above 255 can be
        /// sent.
        /// </summary>
        public byte level;
        public LeagueBriefInfo()
        {
            league_id = 0L;
            league_name = new Octets();
            level = 0;
        }
        public override object Clone()
        {
            return new LeagueBriefInfo
            {
                league_id = league_id,
                league_name = (Octets)league_name.Clone(),
                level = level
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(league_id);
            os.marshal(league_name);
            os.marshal(level);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // LeagueBasicInfo starts with these same three fields in this same order.
            os.unmarshal(ref league_id);
            os.unmarshal(league_name);
            os.unmarshal(ref level);
            return os;
        }
    }
}
