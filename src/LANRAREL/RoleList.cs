using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Asks for the next role of the account. handle -1 starts the list; afterwards the handle of
	/// the last RoleList_Re is echoed back.
	/// </summary>
	public class RoleList : Protocol
	{
		public const int PROTOCOL_TYPE = 6;
		public Octets accountid;
		public uint uclient_sid;
		public int handle;

		public RoleList() : base(6)
		{
			accountid = new Octets();
			uclient_sid = 0u;
			handle = 0;
		}

		public override object Clone()
		{
			return new RoleList()
			{
				accountid = (Octets)accountid.Clone(),
				uclient_sid = uclient_sid,
				handle = handle
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(uclient_sid);
			os.marshal(handle);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(accountid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref handle);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
