/*
 * Reads gem groups from the Root element: each child becomes a GemTypeInfo, and each of that
 * child's children becomes a GemComposeInfo. The names of both are passed through UEXmlConfigMan's
 * GetConfigText before they are stored. Results collect in typeList in document order.
 */
using System.Collections.Generic;
using System.Xml;

public class UEGemComposeConf : UEXmlConfigBase
{
    public struct GemComposeInfo
    {
        /// <summary>
        /// id 
        /// </summary>
        public uint id;
        /// <summary>
        /// icon
        /// </summary>
        public string icon;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 合成材料
        /// </summary>
        public uint matrrialGemId;
    }
    public struct GemTypeInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// icon
        /// </summary>
        public string icon;
        /// <summary>
        /// 宝石组
        /// </summary>
        public List<GemComposeInfo> Gems;

    }

    /// <summary>
    /// ParseData only appends to this list, so a second parse adds its groups after the earlier
    /// ones.
    /// </summary>
    public List<GemTypeInfo> typeList = new List<GemTypeInfo>();

    protected override void ParseData(XmlDocument document)
    {
        XmlElement pRootElement = document["Root"];
        // Every child of Root becomes one group whatever its tag, and each child is cast to
        // XmlElement.
        foreach (XmlElement element in pRootElement)
        {
            GemTypeInfo singletypeInfo;
            singletypeInfo = new GemTypeInfo();
            
            string textString = UEXmlTools.GetStr(element, "name");
            // The name attribute holds a text key resolved through GetConfigText, so the stored
            // name is the text that lookup returns.
            singletypeInfo.name = UEXmlConfigMan.GetInstance().GetConfigText(textString);
            singletypeInfo.icon = UEXmlTools.GetStr(element, "icon");
            singletypeInfo.Gems = new List<GemComposeInfo>();
            // Every child of the group, whatever its tag, is read as a gem entry.
            foreach (XmlElement gaugeel in element)
            {
                GemComposeInfo  composeInfo;
                composeInfo = new GemComposeInfo();
                composeInfo.id = UEXmlTools.GetUInt(gaugeel,"id");
                textString = UEXmlTools.GetStr(gaugeel, "name");
                composeInfo.name = UEXmlConfigMan.GetInstance().GetConfigText(textString);
                composeInfo.icon = UEXmlTools.GetStr(gaugeel, "icon");
                // The attribute is named materialGemId and is stored in matrrialGemId.
                composeInfo.matrrialGemId = UEXmlTools.GetUInt(gaugeel, "materialGemId");
                singletypeInfo.Gems.Add(composeInfo);
            }
            typeList.Add(singletypeInfo);
        }
    }


}
