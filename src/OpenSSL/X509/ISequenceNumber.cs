/*
 * Declares a source of numbers that Next returns one per call.
 */
namespace OpenSSL.X509
{
	public interface ISequenceNumber
	{
		int Next();
	}
}
