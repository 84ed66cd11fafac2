/*
 * Indexes each child of the Links root by its id attribute, and returns the raw XmlElement for a
 * link id, or null if the id is unknown.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BelraVex;

public class UELinkOperateConfig : UEXmlConfigBase
{
	private Dictionary<int,XmlElement> linkMap = new Dictionary<int, XmlElement>();
    public UELinkOperateConfig()
	{
	}

    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["Links"];
        int lLinkID = -1;
        foreach (XmlElement lLinkElem in root)
        {
            lLinkID = UEXmlTools.GetInt(lLinkElem, "id");
            // A repeated id is logged and then overwrites the earlier element, so the last one
            // wins. linkMap is never cleared, so a second parse keeps ids the new document lacks.
            if (linkMap.ContainsKey(lLinkID))
            {
                UELogMan.LogError("LinkOperate.xml id不能重复 " + lLinkID);
            }
            linkMap[lLinkID] = lLinkElem;
        }
    }
	
	public XmlElement GetLinkInfoById(int linkId) {
	    XmlElement linkInfo;
		linkMap.TryGetValue(linkId, out linkInfo);
		return linkInfo;
	}
}
