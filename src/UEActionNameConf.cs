using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Animation clip names of actions, keyed by the action's enum value. Under the ActionNameConfig
/// root, the PlayerNormalAct, NPCNormalAct, MatterNormalAct, ActFormat and WingAct sections each
/// hold Act elements: act, the member name of UEPlayerDef.PLAYER_ACTION, UENPCDef.NPC_ACTION,
/// UEMatterDef.MATTER_ACTION, UEPlayerDef.ACTION_FORMAT or UEPlayerDef.WING_ACTION, and name,
/// the clip name (for ActFormat a format string around {0}).
/// </summary>
public class UEActionNameConf : UEXmlConfigBase
{
    public Dictionary<int, string> DictPlayerNormalAct = new Dictionary<int, string>();
    public Dictionary<int, string> DictNPCNormalAct = new Dictionary<int, string>();
    public Dictionary<int, string> DictMatterNormalAct = new Dictionary<int, string>();
    public Dictionary<int, string> DictActFormat = new Dictionary<int, string>();
    public Dictionary<int, string> DictWingAct = new Dictionary<int, string>();

    public UEActionNameConf()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["ActionNameConfig"];
        ParseSection(root["PlayerNormalAct"], typeof(UEPlayerDef.PLAYER_ACTION), DictPlayerNormalAct);
        ParseSection(root["NPCNormalAct"], typeof(UENPCDef.NPC_ACTION), DictNPCNormalAct);
        ParseSection(root["MatterNormalAct"], typeof(UEMatterDef.MATTER_ACTION), DictMatterNormalAct);
        ParseSection(root["ActFormat"], typeof(UEPlayerDef.ACTION_FORMAT), DictActFormat);
        ParseSection(root["WingAct"], typeof(UEPlayerDef.WING_ACTION), DictWingAct);
    }

    /// <summary>
    /// A missing section leaves its table empty; an unknown action name throws, which fails the
    /// load.
    /// </summary>
    private void ParseSection(XmlElement section, Type actType, Dictionary<int, string> dict)
    {
        dict.Clear();
        if (section == null)
        {
            return;
        }

        foreach (XmlElement element in section)
        {
            int act = Convert.ToInt32(Enum.Parse(actType, UEXmlTools.GetStr(element, "act")));
            dict[act] = UEXmlTools.GetStr(element, "name");
        }
    }
}
