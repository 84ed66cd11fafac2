// Stand-in for the OpenSSL wrapper's X509Certificate: the certificate type that
// ClientCertCallbackHandler (src/OpensslLibrary/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpensslLibrary.X509
{
	public class X509Certificate
	{
	}
}
