/*
 * Reads two UI tables from XML. One is a per-gesture flag saying whether that UI event is sent to
 * the server. The other maps dialog paths to integer ids. ParseData fills both, and CanSendEvent
 * and GetIDByPath answer queries from them afterwards.
 */
using System.Collections.Generic;
using System.Xml;

public class UEUIEventConf : UEXmlConfigBase
{
    #region internal values

    /// <summary>
    /// Stays null when the document has no Dialogs element.
    /// </summary>
    public Dictionary<string, int> DlgConfDic;

    /// <summary>
    /// 需要发消息的事件配置（数组下标为UI事件类型，值为true表示需要发消息给服务器）
    /// </summary>
    public bool[] CanSendEvents;

    #endregion

    //解析
    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["Root"];

        //UIEvent 发送设置解析
        XmlNodeList nodeList = root.GetElementsByTagName("SendEventCmdSetting");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode xmlEvent = nodeList[0];
            // Indexed by the gesture enum value, with the attribute named after the enum member,
            // for example "Click". Slots for values below Click stay false.
            CanSendEvents = new bool[(int)UIManager.UIGestureType.Max];
            for (UIManager.UIGestureType eventType = UIManager.UIGestureType.Click;
                eventType < UIManager.UIGestureType.Max; ++eventType)
            {
                CanSendEvents[(int)eventType] = (xmlEvent as XmlElement).GetInt(eventType.ToString(), true) == 1;
            }
        }

        //Dialog资源加载阶段设置
        nodeList = root.GetElementsByTagName("Dialogs");
        if (nodeList != null && nodeList.Count > 0)
        {
            DlgConfDic = new Dictionary<string, int>();
            XmlNode xmlNode = nodeList[0];
            foreach (XmlElement child in xmlNode)
            {
                var path = child.GetStr("path", true);
                var id = child.GetInt("id", true);
                // A repeated path is logged and skipped, so the first id given for a path is kept.
                if (DlgConfDic.ContainsKey(path))
                {
                    BelraVex.UELogMan.LogError("DlgConfDic.ContainsKey(path) : " + path, BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }
                DlgConfDic.Add(path, id);
            }
        }
    }

    public bool CanSendEvent(UIManager.UIGestureType eventType)
    {
        int type = (int)eventType;
        // This check also covers a document without SendEventCmdSetting, where the array is null,
        // and values cast from outside the enum.
        if (CanSendEvents != null && type >= 0 && type < CanSendEvents.Length)
        {
            return CanSendEvents[type];
        }
        return false;
    }

    public int GetIDByPath(string path)
    {
        if (!string.IsNullOrEmpty(path) && DlgConfDic != null)
        {
            // Suffix match. The first key the enumeration reaches that ends the given path wins,
            // so with a key "Bag" the path "UI&Bag" matches it. With no match, or null or empty
            // input, the result is -1.
            var ie = DlgConfDic.GetEnumerator();
            while (ie.MoveNext())
            {
                var key = ie.Current.Key;
                if (!string.IsNullOrEmpty(key) && path.EndsWith(key))
                {
                    return ie.Current.Value;
                }
            }
        }
        return -1;
    }
}
