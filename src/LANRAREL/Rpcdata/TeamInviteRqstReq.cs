using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Holds a team-invite request: inviter_id, name, prof, level, line_id and uclient_sid. marshal
    /// writes the fields to an OctetsStream in one fixed order, unmarshal reads them in that same
    /// order, and Clone builds an independent copy.
    /// </summary>
    public class TeamInviteRqstReq : MarshalData
    {
        public long inviter_id;
        public Octets name;
        public byte prof;
        public byte level;
        public int line_id;
        public uint uclient_sid;
        public TeamInviteRqstReq()
        {
            inviter_id = 0;
            name = new Octets();
            prof = 0;
            level = 0;
            line_id = 0;
            uclient_sid = 0;
        }
        public override object Clone()
        {
            // name is given name.Clone() so the copy does not share the Octets object with this
            // instance.
            return new TeamInviteRqstReq { inviter_id = inviter_id, name = (Octets)name.Clone(), prof = prof, level = level, line_id = line_id, uclient_sid = uclient_sid };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(inviter_id);
            os.marshal(name);
            os.marshal(prof);
            os.marshal(level);
            os.marshal(line_id);
            os.marshal(uclient_sid);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Read order mirrors marshal field for field. Any reordering misreads every field
            // after the change.
            os.unmarshal(ref inviter_id);
            // name is unmarshalled in place with no ref, so it must be non-null; the constructor
            // sets it.
            os.unmarshal(name);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref line_id);
            os.unmarshal(ref uclient_sid);
            return os;
        }
    }
}
