/*
 * Server notice that logs the player out, carrying only the result int. SizePolicy allows 64
 * bytes, so Decode refuses a larger body with a ProtocolException.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// The server logs the player out; result is the UENetDef.LOGOUT_TYPE.
	/// </summary>
	public class PlayerLogout : Protocol
	{
		public const int PROTOCOL_TYPE = 23;
		public int result;

		public PlayerLogout() : base(23)
		{
			result = 0;
		}

		public override object Clone()
		{
			return new PlayerLogout()
			{
				result = result
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(result);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref result);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
