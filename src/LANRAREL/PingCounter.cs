using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Ping probe: the client sends its clock in counter and the server echoes it back, so the
	/// difference to the time of arrival is the round trip.
	/// </summary>
	public class PingCounter : Protocol
	{
		public const int PROTOCOL_TYPE = 116;
		public float counter;

		public PingCounter() : base(116)
		{
			counter = 0f;
		}

		public override object Clone()
		{
			return new PingCounter()
			{
				counter = counter
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(counter);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref counter);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
