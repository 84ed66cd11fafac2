/*
 * Carries one friend entry with eight fields, which marshal writes and unmarshal reads in the same
 * order. Clone returns a new entry with the value fields copied and the result of Octets.Clone for
 * the name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A friend; blonline and bltwoway are non-zero while online and for a mutual friendship.
    /// </summary>
    public class FriendInfo : MarshalData
    {
        public long roleid;
        public Octets name;
        public byte gender;
        public byte prof;
        public byte level;
        /// <summary>
        /// Here line_id comes before blonline on the wire, while EnemyInfo puts blonline before
        /// line_id. The two layouts are therefore not interchangeable.
        /// </summary>
        public int line_id;
        /// <summary>
        /// Both flags are sbyte, so they are written and read through the sbyte overloads.
        /// </summary>
        public sbyte blonline;
        public sbyte bltwoway;
        public FriendInfo()
        {
            // Every field starts at zero or an empty name, so a fresh entry reads as offline and
            // not mutual.
            roleid = 0L;
            name = new Octets();
            gender = 0;
            prof = 0;
            level = 0;
            line_id = 0;
            blonline = 0;
            bltwoway = 0;
        }
        public override object Clone()
        {
            return new FriendInfo
            {
                roleid = roleid,
                name = (Octets)name.Clone(),
                gender = gender,
                prof = prof,
                level = level,
                line_id = line_id,
                blonline = blonline,
                bltwoway = bltwoway
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(prof);
            os.marshal(level);
            os.marshal(line_id);
            os.marshal(blonline);
            os.marshal(bltwoway);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(name);
            os.unmarshal(ref gender);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref line_id);
            os.unmarshal(ref blonline);
            os.unmarshal(ref bltwoway);
            return os;
        }
    }
}
