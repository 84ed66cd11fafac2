/*
 * Loads the guide-event table from XML and answers which guide hint a game event should show.
 * ParseData first replaces every store through InitDic, then fills each one from the first element
 * with the matching tag name. Each entry maps an event key (a level, task, item, talk or event id)
 * to a helpHintID. Buff events go into a list of BuffPair triples instead, because they match on
 * two values. GetEventHelpID picks the store by event type and returns the mapped hint id, or -1.
 * ParseData must run before GetEventHelpID, since the stores stay null until InitDic creates them.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 向导事件表
/// </summary>
public class UEHelpEventConf : UEXmlConfigBase
{
    /// <summary>
    /// 已达等级
    /// </summary>
    private Dictionary<int, int> mDictReachLevel;

    /// <summary>
    /// 已领任务
    /// </summary>
    private Dictionary<int, int> mDictTaskAccept;

    /// <summary>
    /// 已交任务
    /// </summary>
    private Dictionary<int, int> mDictTaskFinish;

    /// <summary>
    /// 已获取道具
    /// </summary>
    private Dictionary<int, int> mDictGainSpecItem;

    /// <summary>
    /// 已使用道具
    /// </summary>
    private Dictionary<int, int> mDictUseSpecItem;

    /// <summary>
    /// 已装备道具
    /// </summary>
    private Dictionary<int, int> mDictEquipSpecItem;

    /// <summary>
    /// 完成对白
    /// </summary>
    private Dictionary<int, int> mDictFinishSpecTalk;

    /// <summary>
    /// 无参数事件
    /// </summary>
    private Dictionary<int, int> mDictNoParam;

    /// <summary>
    /// 获得游戏BUFF
    /// </summary>
    private List<BuffPair> mListBuffLevel;

    /// <summary>
    /// 开始对白
    /// </summary>
    private Dictionary<int, int> mDictStartSpecTalk;

    /// <summary>
    /// 初始化数据区
    /// </summary>
    private void InitDic()
    {
        // InitDic builds new collections on every call, so a reparse drops the old objects instead
        // of refilling them; the Clear calls in ParseData then run on collections that are already
        // empty.
        mDictReachLevel = new Dictionary<int, int>();
        mDictTaskAccept = new Dictionary<int, int>();
        mDictTaskFinish = new Dictionary<int, int>();
        mDictGainSpecItem = new Dictionary<int, int>();
        mDictUseSpecItem = new Dictionary<int, int>();
        mDictEquipSpecItem = new Dictionary<int, int>();
        mDictFinishSpecTalk = new Dictionary<int, int>();
        mDictNoParam = new Dictionary<int, int>();
        mListBuffLevel = new List<BuffPair>();
        mDictStartSpecTalk = new Dictionary<int, int>();
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="document"></param>
    protected override void ParseData(XmlDocument document)
    {
        // This has to come before every section below: the fields are null until here, so the
        // Clear and Add calls would throw NullReferenceException.
        this.InitDic();

        // The document indexer returns the first child element named HelpEventConf. If the root
        // has another name, mainEle is null and the next call throws.
        XmlElement mainEle = document["HelpEventConf"];

        // GetElementsByTagName searches all descendants, and only the first NoParamList found is
        // read; a later element with the same tag is ignored. A section missing from the file
        // leaves its store empty.
        XmlNodeList list = mainEle.GetElementsByTagName("NoParamList");
        mDictNoParam.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // The foreach casts each child node to XmlElement, so every child of the list
                    // node must be an element; a comment or text node inside the list would throw
                    // InvalidCastException.
                    int id = UEXmlTools.GetInt(element, "eventID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    // Dictionary.Add throws ArgumentException on a repeated key. Each eventID may
                    // appear only once per section, and parsing stops at the first repeat.
                    this.mDictNoParam.Add(id, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("ReachLevelList");
        mDictReachLevel.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // This store is keyed by the level reached rather than by an id.
                    // GetEventHelpID treats the event parameter as that level.
                    int level = UEXmlTools.GetInt(element, "level", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictReachLevel.Add(level, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("TaskAcceptList");
        mDictTaskAccept.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // The accept and finish sections read the same taskID attribute but fill
                    // separate stores, so one task can show one hint on accept and another on
                    // finish.
                    int id = UEXmlTools.GetInt(element, "taskID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictTaskAccept.Add(id, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("TaskFinishList");
        mDictTaskFinish.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    int id = UEXmlTools.GetInt(element, "taskID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictTaskFinish.Add(id, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("GainSpecItemList");
        mDictGainSpecItem.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // The gain, use and equip sections all key on itemID but keep separate stores,
                    // so the same item can map to three different hints.
                    int itemID = UEXmlTools.GetInt(element, "itemID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictGainSpecItem.Add(itemID, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("UseSpecItemList");
        mDictUseSpecItem.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    int itemID = UEXmlTools.GetInt(element, "itemID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictUseSpecItem.Add(itemID, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("EquipSpecItemList");
        mDictEquipSpecItem.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    int itemID = UEXmlTools.GetInt(element, "itemID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictEquipSpecItem.Add(itemID, helpid);
                }
            }
        }

        list = mainEle.GetElementsByTagName("FinishSpecTalkList");
        mDictFinishSpecTalk.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    // Talk ids are stored twice over: here for finished talks, and in the
                    // StartSpecTalk store for started ones.
                    int talkID = UEXmlTools.GetInt(element, "talkID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictFinishSpecTalk.Add(talkID, helpid);
                }
            }
        }

        // Buff entries go into a list, not a dictionary, because a match needs both buffID and
        // level. Repeated pairs are therefore accepted here instead of throwing.
        list = mainEle.GetElementsByTagName("BuffToSpecLevel");
        mListBuffLevel.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    int buffID = UEXmlTools.GetInt(element, "buffID", true);
                    int level = UEXmlTools.GetInt(element, "level", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);

                    // The constructor takes buffID, level and helpid in that order, and
                    // GetEventHelpID reads them back as buffID, level and helphintID.
                    BuffPair bp = new BuffPair(buffID, level, helpid);
                    this.mListBuffLevel.Add(bp);
                }
            }
        }

        // This tag is StartSpecTalk, without the List suffix the other sections use.
        list = mainEle.GetElementsByTagName("StartSpecTalk");
        mDictStartSpecTalk.Clear();
        if (list != null && list.Count > 0)
        {
            XmlNode nodeList = list[0];
            if (nodeList != null)
            {
                //逐个Item解析
                foreach (XmlElement element in nodeList)
                {
                    int talkID = UEXmlTools.GetInt(element, "talkID", true);
                    int helpid = UEXmlTools.GetInt(element, "helpHintID", true);
                    this.mDictStartSpecTalk.Add(talkID, helpid);
                }
            }
        }
    }

    /// <summary>
    /// 获取事件对应的引导ID，参数依次为事件类型、事件参数、附加参数
    /// </summary>
    public int GetEventHelpID(int evttype, int evtparam, int extraParam)
    {
        // -1 is returned for an unknown event type, or for a key with no entry in its store.
        int hintID = -1;
        bool hasKey = false;

        switch (evttype)
        {
            // Case labels must be compile-time constants, so each HelpEventType member used here
            // has to be a const.
            case HelpEventType.REACH_LEVEL:
                int level;
                // In each dictionary case, the out variable receives the hint id, whatever its
                // local name. For example, evtparam 10 finds the entry parsed from level="10" and
                // returns its helpHintID.
                hasKey = mDictReachLevel.TryGetValue(evtparam, out level);
                if (hasKey)
                {
                    hintID = level;
                }
                break;

            case HelpEventType.ACCEPT_TASK:
                int task;
                hasKey = mDictTaskAccept.TryGetValue(evtparam, out task);
                if (hasKey)
                {
                    hintID = task;
                }
                break;

            case HelpEventType.FINISH_TASK:
                int task1;
                hasKey = mDictTaskFinish.TryGetValue(evtparam, out task1);
                if (hasKey)
                {
                    hintID = task1;
                }
                break;

            case HelpEventType.GAIN_SPEC_ITEM:
                int item;
                hasKey = mDictGainSpecItem.TryGetValue(evtparam, out item);
                if (hasKey)
                {
                    hintID = item;
                }
                break;

            case HelpEventType.USE_SPEC_ITEM:
                int item2;
                hasKey = mDictUseSpecItem.TryGetValue(evtparam, out item2);
                if (hasKey)
                {
                    hintID = item2;
                }
                break;

            case HelpEventType.EQUIP_SPEC_ITEM:
                int item3;
                hasKey = mDictEquipSpecItem.TryGetValue(evtparam, out item3);
                if (hasKey)
                {
                    hintID = item3;
                }
                break;

            case HelpEventType.FINISH_SPEC_TALK:
                int talk;
                hasKey = mDictFinishSpecTalk.TryGetValue(evtparam, out talk);
                if (hasKey)
                {
                    hintID = talk;
                }
                break;
            // NO_PARAM still looks up evtparam, which here has to carry the eventID stored from
            // NoParamList.
            case HelpEventType.NO_PARAM:
                int noparam;
                hasKey = this.mDictNoParam.TryGetValue(evtparam, out noparam);
                if (hasKey)
                {
                    hintID = noparam;
                }
                break;
            case HelpEventType.BUFF_TO_SPEC_LEVEL:
                // This is a linear scan with no break, so when several entries share buffID and
                // level, the last one in file order wins. Entries (5, 2, 100) and (5, 2, 101),
                // queried with evtparam 5 and extraParam 2, give 101.
                for (int i = 0; i < mListBuffLevel.Count; i++)
                {
                    // Only this case reads extraParam; all other event types ignore it.
                    if (mListBuffLevel[i].buffID == evtparam && mListBuffLevel[i].level == extraParam)
                    {
                        hintID = mListBuffLevel[i].helphintID;
                    }
                }
                break;
            case HelpEventType.START_SPEC_TALK:
                int startspectalk;
                hasKey = mDictStartSpecTalk.TryGetValue(evtparam, out startspectalk);
                if (hasKey)
                {
                    hintID = startspectalk;
                }
                break;
				
            // An unrecognised type leaves hintID at -1.
            default:
                break;
        }
        return hintID;
    }
}
