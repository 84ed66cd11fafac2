// Stand-in for the OpenSSL wrapper's CryptoLockTypes: the lock that guards a native reference count.
// No src/ file names a value, so it has none.
namespace OpenSSL.Core
{
	public enum CryptoLockTypes
	{
	}
}
