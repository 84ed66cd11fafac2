/*
 * Holds one team-apply request record: applyer_id, name, prof, level, line_id and uclient_sid.
 * marshal writes these fields to an OctetsStream in one fixed order, unmarshal reads them back in
 * that same order, and Clone produces an independent copy.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class TeamApplyRqstReq : MarshalData
    {
        public long applyer_id;
        public Octets name;
        public byte prof;
        public byte level;
        public int line_id;
        public uint uclient_sid;
        public TeamApplyRqstReq()
        {
            applyer_id = 0;
            name = new Octets();
            prof = 0;
            level = 0;
            line_id = 0;
            uclient_sid = 0;
        }
        public override object Clone()
        {
            // name is set to name.Clone() rather than the shared reference, so changing the copy's
            // Octets leaves this instance alone.
            return new TeamApplyRqstReq { applyer_id = applyer_id, name = (Octets)name.Clone(), prof = prof, level = level, line_id = line_id, uclient_sid = uclient_sid };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(applyer_id);
            os.marshal(name);
            os.marshal(prof);
            os.marshal(level);
            os.marshal(line_id);
            os.marshal(uclient_sid);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Fields are read in exactly the order marshal writes them. Moving one on either side
            // shifts every later field.
            os.unmarshal(ref applyer_id);
            // Octets are filled in place rather than through ref, so name must already hold an
            // object; the constructor guarantees that.
            os.unmarshal(name);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref line_id);
            os.unmarshal(ref uclient_sid);
            return os;
        }
    }
}
