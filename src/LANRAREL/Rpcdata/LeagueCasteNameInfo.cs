/*
 * Pairs a byte caste with its Octets name, and the caste is written and read first. Clone copies
 * the caste and assigns the result of Octets.Clone for the name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A caste name the league chose for one of its ranks.
    /// </summary>
    public class LeagueCasteNameInfo : MarshalData
    {
        /// <summary>
        /// caste is a byte, so at most 256 distinct caste values can be told apart.
        /// </summary>
        public byte caste;
        public Octets name;
        public LeagueCasteNameInfo()
        {
            caste = 0;
            name = new Octets();
        }
        public override object Clone()
        {
            return new LeagueCasteNameInfo
            {
                caste = caste,
                name = (Octets)name.Clone()
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(caste);
            os.marshal(name);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // The name is filled in place without ref, so it depends on the empty Octets the
            // constructor creates.
            os.unmarshal(ref caste);
            os.unmarshal(name);
            return os;
        }
    }
}
