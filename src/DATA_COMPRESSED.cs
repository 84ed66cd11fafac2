/*
 * Raw byte block, sized at construction, filled from the stream by load.
 */
using System.IO;
public class DATA_COMPRESSED : DATA_BASE
{
	public byte[] data;

	public DATA_COMPRESSED(int len)
	{
		this.data = new byte[len];
	}

	public override void load(Stream s)
	{
		s.Read(this.data, 0, this.data.Length);
	}
}
