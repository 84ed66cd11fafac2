/*
 * Wraps the base data of another player as six fields in one fixed order, which marshal and
 * unmarshal follow field for field. Clone builds a new instance, copying the value fields and
 * assigning the result of Octets.Clone for the name.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Base data of another player (GetPlayerBaseInfo_Re).
    /// </summary>
    public class ElsePlayerBaseInfo : MarshalData
    {
        public long id;
        public Octets name;
        public byte gender;
        public byte prof;
        public ushort rename_time;
        public long league_id;
        public ElsePlayerBaseInfo()
        {
            id = 0L;
            // name starts as an empty Octets because unmarshal fills the existing object in place
            // rather than through ref.
            name = new Octets();
            gender = 0;
            prof = 0;
            rename_time = 0;
            league_id = 0L;
        }
        public override object Clone()
        {
            return new ElsePlayerBaseInfo
            {
                id = id,
                name = (Octets)name.Clone(),
                gender = gender,
                prof = prof,
                rename_time = rename_time,
                league_id = league_id
            };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(prof);
            // rename_time is a ushort, so marshal and unmarshal resolve to the ushort overloads of
            // OctetsStream. Changing its type switches both calls to another overload.
            os.marshal(rename_time);
            os.marshal(league_id);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref id);
            os.unmarshal(name);
            os.unmarshal(ref gender);
            os.unmarshal(ref prof);
            os.unmarshal(ref rename_time);
            os.unmarshal(ref league_id);
            return os;
        }
    }
}
