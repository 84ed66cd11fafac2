/*
 * Bundles an account's accountid with three cash counters and a nested RoleBag. marshal writes the
 * fields to an OctetsStream in declaration order and unmarshal reads them back in that order.
 * Clone copies the accountid Octets and the bag via their own Clone, so the copy holds objects of
 * its own.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class VitalRoleData : MarshalData
    {
        public Octets accountid;
        public int cash_total;
        public int cash_used;
        public int cash_serial;
        public RoleBag bag;
        public VitalRoleData()
        {
            accountid = new Octets();
            cash_total = 0;
            cash_used = 0;
            cash_serial = 0;
            // bag is created empty here so that unmarshal can fill it in place.
            bag = new RoleBag();
        }
        public override object Clone()
        {
            return new VitalRoleData { accountid = (Octets)accountid.Clone(), cash_total = cash_total, cash_used = cash_used, cash_serial = cash_serial, bag = (RoleBag)bag.Clone() };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(accountid);
            os.marshal(cash_total);
            os.marshal(cash_used);
            os.marshal(cash_serial);
            // The RoleBag's encoding comes last, after cash_serial.
            os.marshal(bag);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // accountid and bag are filled in place, without ref, so both must exist beforehand.
            os.unmarshal(accountid);
            os.unmarshal(ref cash_total);
            os.unmarshal(ref cash_used);
            os.unmarshal(ref cash_serial);
            os.unmarshal(bag);
            return os;
        }
    }
}
