/*
 * Pairs an invited account id with an int time, and the account id is written and read first.
 * Clone copies time and assigns the result of Octets.Clone for the account id.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// An account the player invited, and when.
    /// </summary>
    public class HestiaAccountInviteInfo : MarshalData
    {
        public Octets accountid;
        public int time;
        public HestiaAccountInviteInfo()
        {
            accountid = new Octets();
            time = 0;
        }
        public override object Clone()
        {
            return new HestiaAccountInviteInfo
            {
                accountid = (Octets)accountid.Clone(),
                time = time
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(accountid);
            os.marshal(time);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // accountid is filled in place without ref, so it needs the empty Octets the
            // constructor creates.
            os.unmarshal(accountid);
            os.unmarshal(ref time);
            return os;
        }
    }
}
