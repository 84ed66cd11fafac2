// Stand-in for the OpenSSL wrapper's X509Certificate: the certificate type that
// ClientCertCallbackHandler (src/OpenSSL/SSL/SslTypes.cs) names. Nothing makes one here.
namespace OpenSSL.X509
{
	public class X509Certificate
	{
	}
}
