/*
 * Describes one role entry: its id, an sbyte blonline, level, prof, name bytes and gender. Clone
 * copies the value fields and clones name. marshal and unmarshal walk the six fields in the same
 * order, and name is passed without ref, so the Octets created in the constructor is filled in
 * place.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class BlackInfo : LANRAREL.Common.MarshalData
	{
		public long roleid;
		public sbyte blonline;
		public byte level;
		public byte prof;
		public Octets name;
		public byte gender;
		public BlackInfo()
		{
			roleid = 0;
			blonline = 0;
			level = 0;
			prof = 0;
			name = new LANRAREL.Common.Octets();
			gender = 0;
		}
		public override object Clone()
		{
			return new BlackInfo()
			{
				roleid = roleid,
				blonline = blonline,
				level = level,
				prof = prof,
				name = (LANRAREL.Common.Octets)name.Clone(),
				gender = gender
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(blonline);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(name);
			os.marshal(gender);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref blonline);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(name);
			os.unmarshal(ref gender);
			return os;
		}
	}
}
