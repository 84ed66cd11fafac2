/*
 * Core option flags, where All (3) is Time plus Thread, along with memory-check modes and a
 * password callback type.
 */
using System;

namespace OpenSSL.Core
{
	[Flags]
	public enum DebugOptions
	{
		Time = 1,
		Thread = 2,
		All = 3
	}

	public enum MemoryCheck
	{
		Off,
		On,
		Enable,
		Disable
	}

	public delegate string PasswordHandler(bool verify, object userdata);
}
