/*
 * Describes one member of a team, from roleid and name through a nested RoleItem weapon to
 * league_id and line_id. The fields go through an OctetsStream in declaration order. The two
 * reference-typed fields, name and weapon, are cloned by Clone and unmarshalled in place, which
 * depends on the constructor having created both.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    public class TeamMember : MarshalData
    {
        public long roleid;
        public Octets name;
        public byte gender;
        public byte prof;
        public byte level;
        public ushort skin_id;
        public RoleItem weapon;
        public long league_id;
        public int line_id;
        public TeamMember()
        {
            roleid = 0;
            name = new Octets();
            gender = 0;
            prof = 0;
            level = 0;
            skin_id = 0;
            // weapon starts as an empty RoleItem so that unmarshal always has an object to fill.
            weapon = new RoleItem();
            league_id = 0;
            line_id = 0;
        }
        public override object Clone()
        {
            // name and weapon are replaced by their own Clone() results, so the copy does not hold
            // this instance's Octets or RoleItem objects.
            return new TeamMember { roleid = roleid, name = (Octets)name.Clone(), gender = gender, prof = prof, level = level, skin_id = skin_id, weapon = (RoleItem)weapon.Clone(), league_id = league_id, line_id = line_id };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(prof);
            os.marshal(level);
            os.marshal(skin_id);
            // The RoleItem's encoding sits between skin_id and league_id, and unmarshal expects it
            // at that same spot.
            os.marshal(weapon);
            os.marshal(league_id);
            os.marshal(line_id);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(name);
            os.unmarshal(ref gender);
            os.unmarshal(ref prof);
            os.unmarshal(ref level);
            os.unmarshal(ref skin_id);
            os.unmarshal(weapon);
            os.unmarshal(ref league_id);
            os.unmarshal(ref line_id);
            return os;
        }
    }
}
