/*
 * Holds a team-invite notification: leader_id, inviter_id, invitee_id, invitee_name and
 * uclient_sid. marshal writes the fields to an OctetsStream in declaration order, unmarshal reads
 * them back in that order, and Clone returns an independent copy.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class TeamInviteNotifyReq : MarshalData
    {
        public long leader_id;
        public long inviter_id;
        public long invitee_id;
        public Octets invitee_name;
        public uint uclient_sid;
        public TeamInviteNotifyReq()
        {
            leader_id = 0;
            inviter_id = 0;
            invitee_id = 0;
            invitee_name = new Octets();
            uclient_sid = 0;
        }
        public override object Clone()
        {
            // invitee_name gets invitee_name.Clone() instead of the same reference; the other
            // fields are value types and copy directly.
            return new TeamInviteNotifyReq { leader_id = leader_id, inviter_id = inviter_id, invitee_id = invitee_id, invitee_name = (Octets)invitee_name.Clone(), uclient_sid = uclient_sid };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(leader_id);
            os.marshal(inviter_id);
            os.marshal(invitee_id);
            os.marshal(invitee_name);
            os.marshal(uclient_sid);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref leader_id);
            os.unmarshal(ref inviter_id);
            os.unmarshal(ref invitee_id);
            // invitee_name is filled in place, which relies on the constructor having created it.
            // The three longs before it must keep their order.
            os.unmarshal(invitee_name);
            os.unmarshal(ref uclient_sid);
            return os;
        }
    }
}
