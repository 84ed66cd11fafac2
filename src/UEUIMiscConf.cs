/*
 * Builds the league boss list from attributes of the first LeagueBoss element. BossNum gives the
 * count, and attributes suffixed 0 to BossNum-1 describe each boss. Names and award text are
 * looked up in UEXmlConfigMan's text map, which LoadAll loads before any config.
 */
using System.Collections.Generic;
using System.Xml;

public class UEUIMiscConf : UEXmlConfigBase
{
    #region internal value

    /// <summary>
    /// Stays null when the document has no LeagueBoss element.
    /// </summary>
    public List<LeagueBossConf> LstLeagueBossConf;

    #endregion

    //解析
    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["Root"];

        XmlNodeList nodeList = root.GetElementsByTagName("LeagueBoss");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode xmlNode = nodeList[0];
            var leagueBossNum = (xmlNode as XmlElement).GetInt("BossNum", true);
            LstLeagueBossConf = new List<LeagueBossConf>();
            // A BossNum of zero or less gives an empty list. Entry i reads BossName i,
            // BossIconPath i and AwardDesc i.
            for (int i = 0; i < leagueBossNum; ++i)
            {
                var config = new LeagueBossConf();
                var bossNamePath = (xmlNode as XmlElement).GetStr("BossName" + i, true);
                config.bossName = UEXmlConfigMan.GetInstance().GetConfigText(bossNamePath);
                config.bossIconPath = (xmlNode as XmlElement).GetStr("BossIconPath" + i, true);

                var awardDescPath = (xmlNode as XmlElement).GetStr("AwardDesc" + i, true);
                config.awardDesc = UEXmlConfigMan.GetInstance().GetConfigText(awardDescPath);

                // 将\替换为&
                config.bossIconPath = config.bossIconPath.Replace("\\", "&");

                // Entries keep attribute index order, so list position i is boss i.
                LstLeagueBossConf.Add(config);
            }
        }
    }

    public class LeagueBossConf
    {
        /// <summary>
        /// 联赛Boss名字
        /// </summary>
        public string bossName;

        /// <summary>
        /// 联赛Boss头像路径
        /// </summary>
        public string bossIconPath;

        /// <summary>
        /// 奖励描述
        /// </summary>
        public string awardDesc;
    }
}
