using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	/// <summary>
	/// One role per reply: handle is the value to echo for the next one, 0 on the first reply of a
	/// fresh list and -1 when there are no more roles (roleinfo is then not a role).
	/// </summary>
	public class RoleList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 7;
		public int result;
		public int handle;
		public Octets accountid;
		public NetRoleInfo roleinfo;

		public RoleList_Re() : base(7)
		{
			result = 0;
			handle = 0;
			accountid = new Octets();
			roleinfo = new NetRoleInfo();
		}

		public override object Clone()
		{
			return new RoleList_Re()
			{
				result = result,
				handle = handle,
				accountid = (Octets)accountid.Clone(),
				roleinfo = (NetRoleInfo)roleinfo.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(result);
			os.marshal(handle);
			os.marshal(accountid);
			os.marshal(roleinfo);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref result);
			os.unmarshal(ref handle);
			os.unmarshal(accountid);
			os.unmarshal(roleinfo);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 65536;
		}
	}
}
