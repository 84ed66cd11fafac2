/*
 * Collects the id attribute of each child of the first MountConf element under the Minions root
 * into a public list.
 */
using System.Collections.Generic;
using System.Xml;
public class UEMountConf : UEXmlConfigBase
{
    public List<int> LstMountConf = new List<int>();
    public UEMountConf()
	{
	}

    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["Minions"];
        if (root == null)
            return;
        XmlNodeList list = root.GetElementsByTagName("MountConf");
        if ((list != null) && (list.Count > 0))
        {
            foreach (XmlElement element in list[0])
            {
                int id = UEXmlTools.GetInt(element, "id");
                // The list is never cleared, so parsing again appends the same ids a second time.
                LstMountConf.Add(id);
            }
        }
    }
}
