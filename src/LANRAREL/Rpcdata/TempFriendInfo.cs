using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Holds one temporary-friend entry: roleid, blonline, level, prof, name, gender, line_id,
    /// world_tid and time. marshal writes the fields to an OctetsStream in declaration order and
    /// unmarshal reads them back identically. Clone duplicates the one reference field, name, so
    /// the copy can be changed on its own.
    /// </summary>
    public class TempFriendInfo : MarshalData
    {
        public long roleid;
        /// <summary>
        /// blonline is declared sbyte, unlike the other single-byte fields, so the stream overload
        /// chosen for it is the signed one.
        /// </summary>
        public sbyte blonline;
        public byte level;
        public byte prof;
        public Octets name;
        public byte gender;
        public int line_id;
        public int world_tid;
        public int time;
        public TempFriendInfo()
        {
            roleid = 0;
            blonline = 0;
            level = 0;
            prof = 0;
            name = new Octets();
            gender = 0;
            line_id = 0;
            world_tid = 0;
            time = 0;
        }
        public override object Clone()
        {
            // name is the only field that needs name.Clone(); the rest copy by value.
            return new TempFriendInfo { roleid = roleid, blonline = blonline, level = level, prof = prof, name = (Octets)name.Clone(), gender = gender, line_id = line_id, world_tid = world_tid, time = time };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(blonline);
            os.marshal(level);
            os.marshal(prof);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(line_id);
            os.marshal(world_tid);
            os.marshal(time);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref blonline);
            os.unmarshal(ref level);
            os.unmarshal(ref prof);
            // name sits between prof and gender in the stream and is filled in place, relying on
            // the constructor's empty Octets.
            os.unmarshal(name);
            os.unmarshal(ref gender);
            os.unmarshal(ref line_id);
            os.unmarshal(ref world_tid);
            os.unmarshal(ref time);
            return os;
        }
    }
}
