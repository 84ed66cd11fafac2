using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Carries a snapshot of one team member's live state: roleid, combat_state, wallow_level,
    /// pk_level, hp and mp with their maxima, world_tid, and a float position. marshal writes every
    /// field to an OctetsStream in declaration order and unmarshal reads them back in that order.
    /// Every field is a value type, so no nested objects need creating or cloning.
    /// </summary>
    public class TeamMemberInfo : MarshalData
    {
        public long roleid;
        public byte combat_state;
        public byte wallow_level;
        public byte pk_level;
        public int hp;
        public int mp;
        public int max_hp;
        public int max_mp;
        public int world_tid;
        public float posx;
        public float posy;
        public float posz;
        public TeamMemberInfo()
        {
            roleid = 0;
            combat_state = 0;
            wallow_level = 0;
            pk_level = 0;
            hp = 0;
            mp = 0;
            max_hp = 0;
            max_mp = 0;
            world_tid = 0;
            posx = 0;
            posy = 0;
            posz = 0;
        }
        public override object Clone()
        {
            // All fields are value types, so this member-wise copy already gives a fully
            // independent instance.
            return new TeamMemberInfo { roleid = roleid, combat_state = combat_state, wallow_level = wallow_level, pk_level = pk_level, hp = hp, mp = mp, max_hp = max_hp, max_mp = max_mp, world_tid = world_tid, posx = posx, posy = posy, posz = posz };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            // Byte fields come before the int fields and the floats come last; unmarshal reads the
            // same sequence.
            os.marshal(roleid);
            os.marshal(combat_state);
            os.marshal(wallow_level);
            os.marshal(pk_level);
            os.marshal(hp);
            os.marshal(mp);
            os.marshal(max_hp);
            os.marshal(max_mp);
            os.marshal(world_tid);
            os.marshal(posx);
            os.marshal(posy);
            os.marshal(posz);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Every field uses ref here because none of them is an object filled in place.
            os.unmarshal(ref roleid);
            os.unmarshal(ref combat_state);
            os.unmarshal(ref wallow_level);
            os.unmarshal(ref pk_level);
            os.unmarshal(ref hp);
            os.unmarshal(ref mp);
            os.unmarshal(ref max_hp);
            os.unmarshal(ref max_mp);
            os.unmarshal(ref world_tid);
            // posx, posy and posz are read in that order, matching marshal.
            os.unmarshal(ref posx);
            os.unmarshal(ref posy);
            os.unmarshal(ref posz);
            return os;
        }
    }
}
