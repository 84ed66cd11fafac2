/*
 * Holds two int counters for a league boss, calls and kills, written and read in that order. Clone
 * copies both into a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// How often the league called and killed one of its bosses.
    /// </summary>
    public class LeagueBossInfo : MarshalData
    {
        public int call_nums;
        public int kill_nums;
        public LeagueBossInfo()
        {
            call_nums = 0;
            kill_nums = 0;
        }
        public override object Clone()
        {
            return new LeagueBossInfo
            {
                call_nums = call_nums,
                kill_nums = kill_nums
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            // call_nums comes before kill_nums on the wire. Swapping the order in only one method
            // would exchange the two counts.
            os.marshal(call_nums);
            os.marshal(kill_nums);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref call_nums);
            os.unmarshal(ref kill_nums);
            return os;
        }
    }
}
