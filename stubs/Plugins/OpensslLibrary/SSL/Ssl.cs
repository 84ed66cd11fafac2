// Stand-in for the OpenSSL wrapper's Ssl: the connection type that ClientCertCallbackHandler
// (src/OpensslLibrary/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpensslLibrary.SSL
{
	public class Ssl
	{
	}
}
