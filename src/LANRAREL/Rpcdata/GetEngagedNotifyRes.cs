/*
 * Holds a single int retcode as the rpc result. marshal writes it, unmarshal assigns it back
 * through ref, and Clone copies it to a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Result of the GetEngagedNotify rpc: the player's answer.
    /// </summary>
    public class GetEngagedNotifyRes : MarshalData
    {
        public int retcode;
        public GetEngagedNotifyRes()
        {
            // retcode keeps this 0 unless the caller sets it or a decode replaces it.
            retcode = 0;
        }
        public override object Clone()
        {
            return new GetEngagedNotifyRes
            {
                retcode = retcode
            };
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
