using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Extra data of GetExtraInfo_Re; nothing reads a field of it, so it carries none.
    /// </summary>
    public class ExtraInfo : MarshalData
    {
        public ExtraInfo()
        {
        }
        public override object Clone()
        {
            return new ExtraInfo();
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
