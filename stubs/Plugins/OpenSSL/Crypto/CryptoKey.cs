// Stand-in for the OpenSSL wrapper's CryptoKey: the key type that ClientCertCallbackHandler
// (src/OpenSSL/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpenSSL.Crypto
{
	public class CryptoKey
	{
	}
}
