using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Enters the game with a role on a line; flag is the reconnect flag kept in UEGame.reconnectInfo.
	/// </summary>
	public class SelectRole : Protocol
	{
		public const int PROTOCOL_TYPE = 8;
		public long roleid;
		public int line_id;
		public byte flag;

		public SelectRole() : base(8)
		{
			roleid = 0L;
			line_id = 0;
			flag = 0;
		}

		public override object Clone()
		{
			return new SelectRole()
			{
				roleid = roleid,
				line_id = line_id,
				flag = flag
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(line_id);
			os.marshal(flag);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref line_id);
			os.unmarshal(ref flag);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
