/*
 * Holds one league application as six fields that marshal and unmarshal handle in a single shared
 * order. Clone returns a new application with the same values and the result of Octets.Clone for
 * the name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// One application to join the league; apply_time is a UTC timestamp, 0 while unknown.
    /// </summary>
    public class LeagueApplyInfo : MarshalData
    {
        public long roleid;
        public Octets name;
        public byte prof;
        /// <summary>
        /// level is a byte, so only levels 0 to 255 can be carried.
        /// </summary>
        public byte level;
        public int fight_value;
        public int apply_time;
        public LeagueApplyInfo()
        {
            roleid = 0L;
            name = new Octets();
            prof = 0;
            level = 0;
            fight_value = 0;
            // apply_time starts at 0, so an application whose time was never set reads as unknown.
            apply_time = 0;
        }
        public override object Clone()
        {
            return new LeagueApplyInfo
            {
                roleid = roleid,
                name = (Octets)name.Clone(),
                prof = prof,
                level = level,
                fight_value = fight_value,
                apply_time = apply_time
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            // Unlike ElsePlayerBaseInfo, no gender byte sits between the name and prof here, so
            // the two layouts differ right after the name.
            os.marshal(prof);
            os.marshal(level);
            os.marshal(fight_value);
            os.marshal(apply_time);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(name);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref fight_value);
            os.unmarshal(ref apply_time);
            return os;
        }
    }
}
