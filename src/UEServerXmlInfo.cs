/*
 * Parses nothing: its ParseData override is empty, so loading it leaves no data.
 */
using System.Xml;

public class UEServerXmlInfo : UEXmlConfigBase
{
	public UEServerXmlInfo()
	{
	}

	protected override void ParseData(XmlDocument document)
    {
    }
}
