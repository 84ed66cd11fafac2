/*
 * Holds two byte choices for a new role, gender and prof. They are written and read back to back
 * in that order, and Clone copies both.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// What the player chose for a new role (CreateRole).
    /// </summary>
    public class CreateRoleInfo : MarshalData
    {
        public byte gender;
        public byte prof;
        public CreateRoleInfo()
        {
            gender = 0;
            prof = 0;
        }
        public override object Clone()
        {
            return new CreateRoleInfo
            {
                gender = gender,
                prof = prof
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            // gender goes first, so a reader that swapped the two bytes would take the gender for
            // the profession.
            os.marshal(gender);
            os.marshal(prof);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref gender);
            os.unmarshal(ref prof);
            return os;
        }
    }
}
