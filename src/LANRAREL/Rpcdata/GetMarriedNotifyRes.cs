/*
 * Holds a single int retcode as the rpc result. marshal writes it, unmarshal assigns it back
 * through ref, and Clone copies it into a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Result of the GetMarriedNotify rpc: the player's answer.
    /// </summary>
    public class GetMarriedNotifyRes : MarshalData
    {
        public int retcode;
        public GetMarriedNotifyRes()
        {
            // retcode stays 0 until the caller sets it or unmarshal reads a value in.
            retcode = 0;
        }
        public override object Clone()
        {
            return new GetMarriedNotifyRes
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
