/*
 * Result of a queue registration: marshal writes retcode, the two ids, err_role, tid, pool_id,
 * random_register and platform_type, and unmarshal reads them back in that same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of PlatformRegister. On failure err_role names the member who did not qualify.
	/// </summary>
	public class PlatformRegister_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 702;
		public int retcode;
		public long roleid;
		public long team_id;
		public long err_role;
		public int tid;
		public int pool_id;
		/// <summary>
		/// Here random_register comes before platform_type on the wire, the reverse of
		/// PlatformRegister, so field code copied between the two messages would misread both
		/// values.
		/// </summary>
		public sbyte random_register;
		public int platform_type;

		public PlatformRegister_Re() : base(702)
		{
			retcode = 0;
			roleid = 0L;
			team_id = 0L;
			err_role = 0L;
			tid = 0;
			pool_id = 0;
			random_register = 0;
			platform_type = 0;
		}

		/// <summary>
		/// All eight fields are copied, so the instance Create returns does not depend on the
		/// registered prototype.
		/// </summary>
		public override object Clone()
		{
			return new PlatformRegister_Re()
			{
				retcode = retcode,
				roleid = roleid,
				team_id = team_id,
				err_role = err_role,
				tid = tid,
				pool_id = pool_id,
				random_register = random_register,
				platform_type = platform_type
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(team_id);
			os.marshal(err_role);
			os.marshal(tid);
			os.marshal(pool_id);
			os.marshal(random_register);
			os.marshal(platform_type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref team_id);
			os.unmarshal(ref err_role);
			os.unmarshal(ref tid);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref random_register);
			os.unmarshal(ref platform_type);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
