using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Holds one ranking row: roleid, name, oldrank, prof, gender, two long values, vip_level, two
    /// long show fields and an extdata Octets blob. marshal writes the fields to an OctetsStream in
    /// declaration order and unmarshal reads them back the same way. Clone copies both Octets
    /// fields through their own Clone, so a copied row shares no buffers with the original.
    /// </summary>
    public class TopItem : MarshalData
    {
        public long roleid;
        public Octets name;
        public int oldrank;
        public byte prof;
        public byte gender;
        public long value;
        public long value2;
        public byte vip_level;
        public long show1;
        public long show2;
        public Octets extdata;
        public TopItem()
        {
            roleid = 0;
            name = new Octets();
            oldrank = 0;
            prof = 0;
            gender = 0;
            value = 0;
            value2 = 0;
            vip_level = 0;
            show1 = 0;
            show2 = 0;
            // extdata starts empty, like name, so that unmarshal can fill both in place.
            extdata = new Octets();
        }
        public override object Clone()
        {
            // name and extdata are assigned their Clone() results; the numeric fields copy
            // directly.
            return new TopItem { roleid = roleid, name = (Octets)name.Clone(), oldrank = oldrank, prof = prof, gender = gender, value = value, value2 = value2, vip_level = vip_level, show1 = show1, show2 = show2, extdata = (Octets)extdata.Clone() };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(oldrank);
            os.marshal(prof);
            os.marshal(gender);
            os.marshal(value);
            os.marshal(value2);
            os.marshal(vip_level);
            os.marshal(show1);
            os.marshal(show2);
            // extdata is written last, after show2, and unmarshal reads it last too.
            os.marshal(extdata);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(name);
            os.unmarshal(ref oldrank);
            os.unmarshal(ref prof);
            os.unmarshal(ref gender);
            os.unmarshal(ref value);
            os.unmarshal(ref value2);
            os.unmarshal(ref vip_level);
            os.unmarshal(ref show1);
            os.unmarshal(ref show2);
            // extdata is read in place without ref, which needs the non-null object made by the
            // constructor.
            os.unmarshal(extdata);
            return os;
        }
    }
}
