using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Holds a position as a uint world_id plus float x, y and z. The fields move through an
    /// OctetsStream in that order in both marshal and unmarshal, and because all four are value
    /// types Clone is a plain field copy.
    /// </summary>
    public class UCoordinate : MarshalData
    {
        public uint world_id;
        public float x;
        public float y;
        public float z;
        public UCoordinate()
        {
            world_id = 0;
            x = 0;
            y = 0;
            z = 0;
        }
        public override object Clone()
        {
            return new UCoordinate { world_id = world_id, x = x, y = y, z = z };
        }
        public override OctetsStream marshal(OctetsStream os)
        {
            // world_id leads, then x, y and z; unmarshal relies on this exact sequence.
            os.marshal(world_id);
            os.marshal(x);
            os.marshal(y);
            os.marshal(z);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref world_id);
            os.unmarshal(ref x);
            os.unmarshal(ref y);
            os.unmarshal(ref z);
            return os;
        }
    }
}
