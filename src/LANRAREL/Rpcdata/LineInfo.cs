/*
 * Serializes an int id, an Octets name and an int load in that order, and unmarshal must read the
 * same sequence: swapping id and name would make the reader parse the name as the integer.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class LineInfo : MarshalData
{
	public int id;
	public Octets name;
	public int load;
	public LineInfo()
	{
		id = 0;
		name = new Octets();
		load = 0;
	}
	public override object Clone()
	{
		return new LineInfo{ id = id,name = (Octets)name.Clone(),load = load };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(id);
		os.marshal(name);
		os.marshal(load);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref id);
		os.unmarshal(name);
		os.unmarshal(ref load);
		return os;
	}
}
}
