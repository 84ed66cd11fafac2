/*
 * Wraps the single int retcode answering a team-apply request; marshal and unmarshal move only
 * that field, so the encoded form is just the int.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class TeamApplyRqstRes : MarshalData
    {
        public int retcode;
        public TeamApplyRqstRes()
        {
            retcode = 0;
        }
        public override object Clone()
        {
            return new TeamApplyRqstRes { retcode = retcode };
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
