/*
 * Root of stream-loaded records; subclasses parse themselves and use dataman for lookups.
 */
using System.IO;
public abstract class DATA_BASE
{
	public DataMan dataman;

	public abstract void load(Stream s);
}
