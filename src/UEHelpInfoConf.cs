/*
 * Defines the guide-hint record and parses the guide-hint table into HelpInfos, keyed by hint id.
 * HelpInfoDef groups integer codes for rectangle sides, frame styles, hint kinds and close
 * triggers. ParseData walks the children of the first HelpHintList. For each one it reads the
 * child elements PopLimit, HintContentConf, CloseTypeConf, NextHelp and Operation. Most missing
 * elements or attributes are filled from the entry already stored under id 0, which serves as the
 * template of defaults. GetHelpInfo returns a parsed entry, or null after logging an error.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The constants sit in nested classes so that callers write names such as
/// HelpInfoDef.HintType.ARROW. Because they are const, they can also serve as switch case labels.
/// </summary>
public class HelpInfoDef
{
    public class Rect
    {
        public const int LEFT = 0;
        public const int TOP = 1;
        public const int RIGHT = 2;
        public const int BOTTOM = 3;
    }

    public class FrameType
    {
        public const int ALL = 0; 
        public const int LEFTUP_RIGHTDOWN = 1;
        public const int LEFTDOWN_RIGHTUP = 2;
        public const int NO = 3;
        public const int BUTTON_SURROUD_EEFECT = 4;
    }

    /// <summary>
    /// The hint codes jump from 3 to 9 and 10; the values 4 to 8 have no name here.
    /// </summary>
    public class HintType
    {
        public const int ARROW = 0;
        public const int PORTRAIT = 1;
        public const int MOVING = 2;
        public const int ATTACKING = 3;
        public const int NOHINT = 9;
        public const int OPENDLG = 10;
    }

    /// <summary>
    /// Close codes start at 1, so a value of 0 matches neither trigger.
    /// </summary>
    public class CloseType
    {
        public const int HINT_CLOSE_UIGESTURE = 1;                   //UI手势触发关闭
        public const int HINT_CLOSE_TIMEOUT = 2;                   //等待时间| 静止时间触发关闭
    }
}

/// <summary>
/// HelpInfo is a plain record filled by UEHelpInfoConf.ParseData. Its properties keep their type
/// defaults (0, false, null) wherever the parser assigns nothing, as with TrigTalk when Operation
/// is absent.
/// </summary>
public class HelpInfo
{
    /// <summary>
    /// 向导ID，与帮助INFOID一致
    /// </summary>
    public int HelpId { get; set; }
    /// <summary>
    /// 职业限制
    /// </summary>
    public int ReqProf { get; set; }
    /// <summary>
    /// 等级限制（起）
    /// </summary>
    public int ReqLvlMin { get; set; }
    /// <summary>
    /// 等级限制（止）
    /// </summary>
    public int ReqLvlMax { get; set; }
    /// <summary>
    /// 触发次数上限
    /// </summary>
    public int TrigTimesMax { get; set; }
    /// <summary>
    /// 延时出现相对计数
    /// </summary>
    public int DelayStartCnt { get; set; }
    /// <summary>
    /// 使用遮罩
    /// </summary>
    public bool UseCover { get; set; }
    /// <summary>
    /// 遮照类型
    /// </summary>
    public int CoverType { get; set; }
    /// <summary>
    /// 技能面板展开/清空
    /// </summary>
    public bool SkillUnFold { get; set; }
    /// <summary>
    /// 提示类型
    /// </summary>
    public int HintType { get; set; }
    /// <summary>
    /// 提示模型ID
    /// </summary>
    public int ModelID { get; set; }
    /// <summary>
    /// 提示模型名称ID
    /// </summary>
    public int ModelNameID { get; set; }
    /// <summary>
    /// 提示音频ID
    /// </summary>
    public int AudioID { get; set; }
    /// <summary>
    /// 提示框类型
    /// </summary>
    public int FrameType { get; set; }
    /// <summary>
    /// 提示内容
    /// </summary>
    public string HintText { get; set; }
    /// <summary>
    /// 对蓝点图片名字
    /// </summary>
    public string AlignImg { get; set; }

    /// <summary>
    /// 按钮对蓝点坐标
    /// </summary>
    public int CellID { get; set; }

    /// <summary>
    /// 对图片名字
    /// </summary>
    public string AlignDlg { get; set; }

    /// <summary>
    /// 对图片坐标
    /// </summary>
    public int[] AlignRect { get; set; }

    /// <summary>
    /// 物品对齐
    /// </summary>
    public int AlignItemId { get; set; }

    /// <summary>
    /// 技能栏对齐按钮
    /// </summary>
    public int SkillBtnId { get; set; }

    /// <summary>
    /// 副本对齐ID
    /// </summary>
    public int DungeonId { get; set; }

    /// <summary>
    /// 副本对齐按钮
    /// </summary>
    public int DungeonButton { get; set; }

    /// <summary>
    /// 关闭触发类型
    /// </summary>
    public int CloseType { get; set; }

    /// <summary>
    /// 时间等待计数
    /// </summary>
    public int TimeOutCnt { get; set; }

    /// <summary>
    /// 双击、长按、轻滑识别
    /// </summary>
    public int GestureType { get; set; }

    /// <summary>
    /// 点击次数识别
    /// </summary>
    public int ClickTime { get; set; }

    /// <summary>
    /// 识别图片名称
    /// </summary>
    public string TrigCloseImg { get; set; }

    /// <summary>
    /// 关闭图片对应的按钮ID
    /// </summary>
    public int TrigCell { get; set; }

    /// <summary>
    /// 识别物品ID
    /// </summary>
    public int TrigItemId { get; set; }

    /// <summary>
    /// 连续向导ID
    /// </summary>
    public int NextHelp { get; set; }

    /// <summary>
    /// 关闭后继续的操作
    /// </summary>
    public uint TrigTalk { get; set; }

}

/// <summary>
/// 向导信息表
/// </summary>
public class UEHelpInfoConf : UEXmlConfigBase
{
    /// <summary>
    /// 索引
    /// </summary>
    public Dictionary<int, HelpInfo> HelpInfos = new Dictionary<int,HelpInfo>();

    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="document"></param>
    protected override void ParseData(XmlDocument document)
    {
        // The root element must be named HelpHintConf; otherwise mainEle is null and the next call
        // throws.
        XmlElement mainEle = document["HelpHintConf"];

        // Only the first HelpHintList in the document is parsed; its direct children are the
        // entries.
        XmlNodeList hintListNodes = mainEle.GetElementsByTagName("HelpHintList");
        // Clearing before the loop means a reparse also has to reread the id 0 entry before any
        // entry that relies on it for defaults.
        HelpInfos.Clear();
        if (hintListNodes != null && hintListNodes.Count > 0)
        {
            XmlNode nodeList = hintListNodes[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // A fresh record per element; its default values survive only in fields that
                    // are neither read nor copied from entry 0.
                    HelpInfo info = new HelpInfo();
                    // HelpId is the dictionary key used by the Add below, so each id must be
                    // unique in the list.
                    info.HelpId = UEXmlTools.GetInt(element, "id", true);
                    // SelectSingleNode with a bare name returns the first direct child element
                    // named PopLimit, or null if there is none.
                    XmlElement popLimitEle = element.SelectSingleNode("PopLimit") as XmlElement;
                    if (popLimitEle != null)
                    {
                        // Each field follows one pattern: read the attribute, then overwrite it
                        // with entry 0's value if GetAttributeNode shows the attribute is absent.
                        // HelpInfos[0] throws KeyNotFoundException if id 0 is not stored yet. The
                        // entry with id 0 must therefore come before any entry that leaves values
                        // out, and must itself supply every value it would otherwise look up.
                        info.ReqProf = UEXmlTools.GetInt(popLimitEle, "profReq", false);
                        if (popLimitEle.GetAttributeNode("profReq") == null)
                        {
                            info.ReqProf = HelpInfos[0].ReqProf;
                        }
                        info.ReqLvlMin = UEXmlTools.GetInt(popLimitEle, "lvlReqMin", false);
                        if (popLimitEle.GetAttributeNode("lvlReqMin") == null)
                        {
                            info.ReqLvlMin = HelpInfos[0].ReqLvlMin;
                        }
                        info.ReqLvlMax = UEXmlTools.GetInt(popLimitEle, "lvlReqMax", false);
                        if (popLimitEle.GetAttributeNode("lvlReqMax") == null)
                        {
                            info.ReqLvlMax = HelpInfos[0].ReqLvlMax;
                        }
                        info.TrigTimesMax = UEXmlTools.GetInt(popLimitEle, "trigTimesMax", false);
                        if (popLimitEle.GetAttributeNode("trigTimesMax") == null)
                        {
                            info.TrigTimesMax = HelpInfos[0].TrigTimesMax;
                        }
                        info.DelayStartCnt = UEXmlTools.GetInt(popLimitEle, "delayStartCnt", false);
                        if (popLimitEle.GetAttributeNode("delayStartCnt") == null)
                        {
                            info.DelayStartCnt = HelpInfos[0].DelayStartCnt;
                        }
                        // UseCover has no fallback to entry 0 when PopLimit exists: it is true
                        // only when the value read equals 1.
                        info.UseCover = UEXmlTools.GetInt(popLimitEle, "useCover", false) == 1 ? true : false;
                        info.CoverType = UEXmlTools.GetInt(popLimitEle, "coverType", false);
                        if (popLimitEle.GetAttributeNode("coverType") == null)
                        {
                            info.CoverType = HelpInfos[0].CoverType;
                        }
                        // SkillUnFold works like UseCover: true only for 1, with no copy from
                        // entry 0 when PopLimit is present.
                        info.SkillUnFold = UEXmlTools.GetInt(popLimitEle, "skillunfold", false) == 1 ? true : false;
                    }
                    else
                    {
                        // When PopLimit is missing entirely, all eight limit values come from
                        // entry 0, including the two flags that get no fallback above.
                        info.ReqProf = HelpInfos[0].ReqProf;
                        info.ReqLvlMin = HelpInfos[0].ReqLvlMin;
                        info.ReqLvlMax = HelpInfos[0].ReqLvlMax;
                        info.TrigTimesMax = HelpInfos[0].TrigTimesMax;
                        info.DelayStartCnt = HelpInfos[0].DelayStartCnt;
                        info.UseCover = HelpInfos[0].UseCover;
                        info.CoverType = HelpInfos[0].CoverType;
                        info.SkillUnFold = HelpInfos[0].SkillUnFold;
                    }

                    XmlElement contentEle = element.SelectSingleNode("HintContentConf") as XmlElement;
                    if (contentEle != null)
                    {
                        info.HintType = UEXmlTools.GetInt(contentEle, "hintType", false);
                        if (contentEle.GetAttributeNode("hintType") == null)
                        {
                            info.HintType = HelpInfos[0].HintType;
                        }
                        info.ModelID = UEXmlTools.GetInt(contentEle, "modelID", false);
                        if (contentEle.GetAttributeNode("modelID") == null)
                        {
                            info.ModelID = HelpInfos[0].ModelID;
                        }
                        info.ModelNameID = UEXmlTools.GetInt(contentEle, "modelNameID", false);
                        if (contentEle.GetAttributeNode("modelNameID") == null)
                        {
                            info.ModelNameID = HelpInfos[0].ModelNameID;
                        }
                        info.AudioID = UEXmlTools.GetInt(contentEle, "audioID", false);
                        if (contentEle.GetAttributeNode("audioID") == null)
                        {
                            info.AudioID = HelpInfos[0].AudioID;
                        }
                        info.FrameType = UEXmlTools.GetInt(contentEle, "frame", false);
                        if (contentEle.GetAttributeNode("frame") == null)
                        {
                            info.FrameType = HelpInfos[0].FrameType;
                        }
                        // 提示文本处理
                        string textKey = string.Format("HELP_HINT_TEXT_{0}", info.HelpId);
                        // The hint text comes from the config text table rather than from the XML,
                        // under a key built from the id; HelpId 12 gives HELP_HINT_TEXT_12.
                        info.HintText = UEXmlConfigMan.GetInstance().GetConfigText( textKey );

                        // alignImg is a child element whose inner text is used, not an attribute.
                        // Its absence falls back to entry 0.
                        XmlNode alignImg = contentEle.SelectSingleNode("alignImg");
                        if (alignImg != null)
                        {
                            info.AlignImg = contentEle.SelectSingleNode("alignImg").InnerText;
                        }
                        else
                        {
                            info.AlignImg = HelpInfos[0].AlignImg;
                        }
                        info.CellID = UEXmlTools.GetInt(contentEle, "cellID", false);
                        if (contentEle.GetAttributeNode("cellID") == null)
                        {
                            info.CellID = HelpInfos[0].CellID;
                        }
                        // AlignDlg and AlignRect are read straight from the attributes, with no
                        // fallback to entry 0 when HintContentConf exists.
                        info.AlignDlg = UEXmlTools.GetStr(contentEle, "alignDlg", false);
                        info.AlignRect = UEXmlTools.GetIntArray(contentEle, "alignRect", false);
                        info.AlignItemId = UEXmlTools.GetInt(contentEle, "alignItem", false);
                        if (contentEle.GetAttributeNode("alignItem") == null)
                        {
                            info.AlignItemId = HelpInfos[0].AlignItemId;
                        }
                        info.SkillBtnId = UEXmlTools.GetInt(contentEle, "skillBtn", false);
                        if (contentEle.GetAttributeNode("skillBtn") == null)
                        {
                            info.SkillBtnId = HelpInfos[0].SkillBtnId;
                        }
                        info.DungeonId = UEXmlTools.GetInt(contentEle, "DungeonId", false);
                        if (contentEle.GetAttributeNode("DungeonId") == null)
                        {
                            info.DungeonId = HelpInfos[0].DungeonId;
                        }
                        info.DungeonButton = UEXmlTools.GetInt(contentEle, "DungeonButton", false);
                        if (contentEle.GetAttributeNode("DungeonButton") == null)
                        {
                            info.DungeonButton = HelpInfos[0].DungeonButton;
                        }
                    }
                    else
                    {
                        info.HintType = HelpInfos[0].HintType;
                        info.ModelID = HelpInfos[0].ModelID;
                        info.ModelNameID = HelpInfos[0].ModelNameID;
                        info.AudioID = HelpInfos[0].AudioID;
                        info.FrameType = HelpInfos[0].FrameType;
                        // Without HintContentConf, the entry reuses entry 0's text instead of
                        // looking up text under its own id.
                        info.HintText = HelpInfos[0].HintText;
                        info.AlignImg = HelpInfos[0].AlignImg;
                        info.CellID = HelpInfos[0].CellID;
                        info.AlignDlg = HelpInfos[0].AlignDlg;
                        // This copies the array reference, so both entries share one array, and
                        // changing an element through either one changes both.
                        info.AlignRect = HelpInfos[0].AlignRect;
                        info.AlignItemId = HelpInfos[0].AlignItemId;
                        info.SkillBtnId = HelpInfos[0].SkillBtnId;
                        info.DungeonId = HelpInfos[0].DungeonId;
                        info.DungeonButton = HelpInfos[0].DungeonButton;
                    }

                    XmlElement closeEle = element.SelectSingleNode("CloseTypeConf") as XmlElement;
                    if (closeEle != null)
                    {
                        // The close settings use the same fallback pattern as PopLimit: an absent
                        // attribute copies entry 0's value.
                        info.CloseType = UEXmlTools.GetInt(closeEle, "hintCloseType", false);
                        if (closeEle.GetAttributeNode("hintCloseType") == null)
                        {
                            info.CloseType = HelpInfos[0].CloseType;
                        }
                        info.TimeOutCnt = UEXmlTools.GetInt(closeEle, "timeOutCnt", false);
                        if (closeEle.GetAttributeNode("timeOutCnt") == null)
                        {
                            info.TimeOutCnt = HelpInfos[0].TimeOutCnt;
                        }
                        info.GestureType = UEXmlTools.GetInt(closeEle, "trigGesType", false);
                        if (closeEle.GetAttributeNode("trigGesType") == null)
                        {
                            info.GestureType = HelpInfos[0].GestureType;
                        }
                        info.ClickTime = UEXmlTools.GetInt(closeEle, "clickTime", false);
                        if (closeEle.GetAttributeNode("clickTime") == null)
                        {
                            info.ClickTime = HelpInfos[0].ClickTime;
                        }
                        // TrigCloseImg is read from trigObj with no fallback when CloseTypeConf
                        // exists; it is copied from entry 0 only when the whole element is
                        // missing.
                        info.TrigCloseImg = UEXmlTools.GetStr(closeEle, "trigObj", false);
                        info.TrigCell = UEXmlTools.GetInt(closeEle, "trigCellID", false);
                        if (closeEle.GetAttributeNode("trigCellID") == null)
                        {
                            info.TrigCell = HelpInfos[0].TrigCell;
                        }
                        info.TrigItemId = UEXmlTools.GetInt(closeEle, "trigItemId", false);
                        if (closeEle.GetAttributeNode("trigItemId") == null)
                        {
                            info.TrigItemId = HelpInfos[0].TrigItemId;
                        }
                    }
                    else
                    {
                        info.CloseType = HelpInfos[0].CloseType;
                        info.TimeOutCnt = HelpInfos[0].TimeOutCnt;
                        info.GestureType = HelpInfos[0].GestureType;
                        info.ClickTime = HelpInfos[0].ClickTime;
                        info.TrigCloseImg = HelpInfos[0].TrigCloseImg;
                        info.TrigCell = HelpInfos[0].TrigCell;
                        info.TrigItemId = HelpInfos[0].TrigItemId;
                    }
                    XmlElement nextHelpEle = element.SelectSingleNode("NextHelp") as XmlElement;
                    if (nextHelpEle != null)
                    {
                        //无default所以为真
                        info.NextHelp = UEXmlTools.GetInt(nextHelpEle, "nextHelp", true);
                    }
                    else
                    {
                        // Without a NextHelp element, the chain target is copied from entry 0.
                        info.NextHelp = HelpInfos[0].NextHelp;
                    }
                    // Dictionary.Add throws ArgumentException on a repeated id. Once id 0 is added
                    // here, it becomes the template for the entries that follow.
                    HelpInfos.Add(info.HelpId, info);

                    // Operation is read after the Add. Because info is a reference, the stored
                    // entry still receives TrigTalk. Without Operation, TrigTalk stays 0 and
                    // nothing is copied from entry 0.
                    XmlElement trigTalkEle = element.SelectSingleNode("Operation") as XmlElement;
                    if (trigTalkEle != null)
                    {
                        info.TrigTalk = UEXmlTools.GetUInt(trigTalkEle, "trigTalk", true);
                    }
                }
            }
        }
    }

    public HelpInfo GetHelpInfo(int helpId)
    {
        HelpInfo info = null;
        // TryGetValue sets info to null when the id is absent, which drives the check below.
        HelpInfos.TryGetValue(helpId, out info);
        if( info == null )
        {
            // A missing id is logged as an error and null is returned, so callers have to handle
            // null.
            BelraVex.UELogMan.LogError("couldn't get the help info, id = " + helpId, BelraVex.LoggerFile.LF_DEFAULT);
        }
        return info;
    }
}
