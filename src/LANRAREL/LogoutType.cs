using LANRAREL;

namespace LANRAREL
{
	/// <summary>
	/// Logout codes as plain ints. Which side sends each is noted beside it.
	/// </summary>
	public class LogoutType
	{
		// accountagent -> client : cancel logout
		public const int FULL = 0;
		// client -> accountagent : normal logout
		public const int HALF = 1;
	}
}
