namespace OpensslLibrary.X509
{
	public interface ISequenceNumber
	{
		int Next();
	}
}
