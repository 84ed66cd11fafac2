/*
 * Enumerations for cipher-suite properties, SSL file types, modes, protocols, strengths and verify
 * modes, plus a client-certificate callback type.
 */
using OpenSSL.Crypto;
using OpenSSL.X509;

namespace OpenSSL.SSL
{
	public enum AuthenticationMethod
	{
		None,
		Rsa,
		Dss,
		DiffieHellman,
		Kerberos,
		ECDsa
	}

	public enum CipherAlgorithmType
	{
		None,
		Rc2,
		Rc4,
		Des,
		Idea,
		Fortezza,
		Camellia128,
		Camellia256,
		Seed,
		TripleDes,
		Aes,
		Aes128,
		Aes192,
		Aes256
	}

	/// <summary>
	/// The callback hands back a certificate and its key through out parameters and reports its
	/// outcome as an int.
	/// </summary>
	public delegate int ClientCertCallbackHandler(Ssl ssl, out X509Certificate cert, out CryptoKey key);

	public enum ExchangeAlgorithmType
	{
		None,
		RsaSign,
		RsaKeyX,
		DiffieHellman,
		Kerberos,
		Fortezza,
		ECDiffieHellman
	}

	internal enum HandshakeState
	{
		None,
		Renegotiate,
		InProcess,
		RenegotiateInProcess,
		Complete
	}

	public enum HashAlgorithmType
	{
		None,
		Md5,
		Sha1
	}

	public enum SslFileType
	{
		PEM = 1,
		ASN1
	}

	public enum SslMode
	{
		/// <summary>
		/// Each mode is a single bit, so modes can be combined.
		/// </summary>
		SSL_MODE_ENABLE_PARTIAL_WRITE = 1,
		SSL_MODE_ACCEPT_MOVING_WRITE_BUFFER = 2,
		SSL_MODE_AUTO_RETRY = 4,
		SSL_MODE_NO_AUTO_CHAIN = 8
	}

	public enum SslProtocols
	{
		None = 0,
		Ssl2 = 1,
		Ssl3 = 2,
		Tls = 4,
		Default = 0x10
	}

	public enum SslStrength
	{
		High = 4,
		Medium = 2,
		Low = 1,
		/// <summary>
		/// All is 7, which is High (4), Medium (2) and Low (1) together.
		/// </summary>
		All = 7
	}

	internal enum VerifyMode
	{
		SSL_VERIFY_NONE,
		SSL_VERIFY_PEER,
		SSL_VERIFY_FAIL_IF_NO_PEER_CERT,
		/// <summary>
		/// Values 1, 2 and 4 are separate bits. CLIENT_ONCE is set to 4 explicitly because
		/// auto-numbering would give it 3.
		/// </summary>
		SSL_VERIFY_CLIENT_ONCE = 4
	}
}
