/*
 * Describes a player who killed the host using nine fields, which marshal writes and unmarshal
 * reads in one identical order. A field added or moved must therefore change in both methods
 * together. Clone makes a new instance with the same values and the result of Octets.Clone for the
 * name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A player who killed the host: where the enemy is and when the kill happened (pktime).
    /// </summary>
    public class EnemyInfo : MarshalData
    {
        public long roleid;
        public Octets name;
        public byte gender;
        public byte prof;
        /// <summary>
        /// level is a byte, so it can hold only 0 to 255.
        /// </summary>
        public byte level;
        /// <summary>
        /// blonline is an sbyte, unlike the byte fields around it, so it goes through the sbyte
        /// overloads.
        /// </summary>
        public sbyte blonline;
        public int line_id;
        public int world_tid;
        public int pktime;
        public EnemyInfo()
        {
            roleid = 0L;
            name = new Octets();
            gender = 0;
            prof = 0;
            level = 0;
            blonline = 0;
            line_id = 0;
            world_tid = 0;
            pktime = 0;
        }
        public override object Clone()
        {
            return new EnemyInfo
            {
                roleid = roleid,
                name = (Octets)name.Clone(),
                gender = gender,
                prof = prof,
                level = level,
                blonline = blonline,
                line_id = line_id,
                world_tid = world_tid,
                pktime = pktime
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(prof);
            os.marshal(level);
            os.marshal(blonline);
            os.marshal(line_id);
            os.marshal(world_tid);
            os.marshal(pktime);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            // name is filled in place without ref, so decoding relies on the Octets the
            // constructor created.
            os.unmarshal(name);
            os.unmarshal(ref gender);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref blonline);
            os.unmarshal(ref line_id);
            os.unmarshal(ref world_tid);
            os.unmarshal(ref pktime);
            return os;
        }
    }
}
