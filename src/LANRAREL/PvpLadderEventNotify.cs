using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Ladder event notification; no handler reads it, so it carries no fields.
	/// </summary>
	public class PvpLadderEventNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 861;

		public PvpLadderEventNotify() : base(861)
		{
		}

		public override object Clone()
		{
			return new PvpLadderEventNotify();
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
			return size < 0 || size <= 65536;
		}
	}
}
