using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Argument of the GetMarriedNotify rpc; its handler reads no field of it, so it carries none.
    /// </summary>
    public class GetMarriedNotifyReq : MarshalData
    {
        public GetMarriedNotifyReq()
        {
        }
        public override object Clone()
        {
            return new GetMarriedNotifyReq();
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
