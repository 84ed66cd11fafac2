// Stand-in for the OpenSSL wrapper's Native (its P/Invoke class). No libcrypto is loaded here: the
// calls change nothing, and CRYPTO_add_lock answers 0.
using System;

namespace OpenSSL.Core
{
	internal static class Native
	{
		public static int CRYPTO_add_lock(IntPtr ptr, int amount, CryptoLockTypes type, string file, int line)
		{
			return 0;
		}

		public static void InitializeThreads()
		{
		}

		public static void UninitializeThreads()
		{
		}
	}
}
