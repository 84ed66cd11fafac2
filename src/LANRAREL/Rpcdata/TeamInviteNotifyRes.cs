/*
 * Wraps the single int retcode returned for a team-invite notification; the encoded form consists
 * of that one field alone, written and read by marshal and unmarshal.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class TeamInviteNotifyRes : MarshalData
    {
        public int retcode;
        public TeamInviteNotifyRes()
        {
            retcode = 0;
        }
        public override object Clone()
        {
            return new TeamInviteNotifyRes { retcode = retcode };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            return os;
        }
    }
}
