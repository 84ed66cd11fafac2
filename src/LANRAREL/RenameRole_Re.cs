/*
 * Decodes a rename result as retcode, roleid and new_name, in the same order that marshal writes
 * them.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of a role rename: on success new_name is the role's new name.
	/// </summary>
	public class RenameRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 148;
		public int retcode;
		public long roleid;
		public Octets new_name;

		public RenameRole_Re() : base(148)
		{
			retcode = 0;
			roleid = 0L;
			// new_name starts as an empty Octets because unmarshal fills the existing object,
			// which is passed without ref, unlike the value fields.
			new_name = new Octets();
		}

		public override object Clone()
		{
			// The clone gets the result of new_name.Clone rather than the original's reference.
			return new RenameRole_Re()
			{
				retcode = retcode,
				roleid = roleid,
				new_name = (Octets)new_name.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(new_name);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(new_name);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
