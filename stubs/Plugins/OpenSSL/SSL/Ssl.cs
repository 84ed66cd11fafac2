// Stand-in for the OpenSSL wrapper's Ssl: the connection type that ClientCertCallbackHandler
// (src/OpenSSL/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpenSSL.SSL
{
	public class Ssl
	{
	}
}
