using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Someone applied to the player's league; the handler only raises a flag, so it carries no
	/// fields.
	/// </summary>
	public class NewApplyJoinLeague : Protocol
	{
		public const int PROTOCOL_TYPE = 951;

		public NewApplyJoinLeague() : base(951)
		{
		}

		public override object Clone()
		{
			return new NewApplyJoinLeague();
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
