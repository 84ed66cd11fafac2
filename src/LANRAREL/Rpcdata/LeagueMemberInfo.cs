/*
 * Holds one league member's record and moves it to and from an OctetsStream field by field. Clone
 * builds a separate instance from the same values.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A league member as the member list shows it; status is non-zero while the member is online.
    /// </summary>
    public class LeagueMemberInfo : MarshalData
    {
        public long roleid;
        public Octets name;
        public byte caste;
        public byte prof;
        public byte level;
        public byte status;
        public int contribution;
        public int contribution_total;
        public int offline_time;
        /// <summary>
        /// name starts as an empty Octets rather than null because unmarshal fills that object in
        /// place and needs it to exist.
        /// </summary>
        public LeagueMemberInfo()
        {
            roleid = 0L;
            name = new Octets();
            caste = 0;
            prof = 0;
            level = 0;
            status = 0;
            contribution = 0;
            contribution_total = 0;
            offline_time = 0;
        }
        /// <summary>
        /// Value fields are copied directly, while name goes through Octets.Clone instead of
        /// sharing the reference.
        /// </summary>
        public override object Clone()
        {
            return new LeagueMemberInfo
            {
                roleid = roleid,
                name = (Octets)name.Clone(),
                caste = caste,
                prof = prof,
                level = level,
                status = status,
                contribution = contribution,
                contribution_total = contribution_total,
                offline_time = offline_time
            };
        }
        /// <summary>
        /// Writes the fields in a fixed order that unmarshal reads back in the same order. Adding,
        /// moving or retyping a field on one side only shifts every later field on the other side.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(caste);
            os.marshal(prof);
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
            // Unlike the other fields, name is read into the existing Octets without ref, so it
            // must not be null when this runs.
            os.unmarshal(name);
            os.unmarshal(ref caste);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref status);
            os.unmarshal(ref contribution);
            os.unmarshal(ref contribution_total);
            os.unmarshal(ref offline_time);
            return os;
        }
    }
}
