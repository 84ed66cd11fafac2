/*
 * Holds one long, the requestor, as the whole rpc argument. marshal and unmarshal handle only that
 * field, and Clone copies it into a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Argument of the GetEngagedNotify rpc: who proposes the engagement.
    /// </summary>
    public class GetEngagedNotifyReq : MarshalData
    {
        public long requestor;
        public GetEngagedNotifyReq()
        {
            // A fresh argument carries requestor 0 until the caller sets it or unmarshal
            // overwrites it.
            requestor = 0L;
        }
        public override object Clone()
        {
            return new GetEngagedNotifyReq
            {
                requestor = requestor
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(requestor);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref requestor);
            return os;
        }
    }
}
