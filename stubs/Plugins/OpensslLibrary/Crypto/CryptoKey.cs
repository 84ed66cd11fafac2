// Stand-in for the OpenSSL wrapper's CryptoKey: the key type that ClientCertCallbackHandler
// (src/OpensslLibrary/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpensslLibrary.Crypto
{
	public class CryptoKey
	{
	}
}
