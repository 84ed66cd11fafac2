/*
 * Reads three lists of local notifications from a NotifyMsgList document: fixed-date messages,
 * messages repeated at a daily time, and messages tied to first login. Each list is cleared and
 * refilled from the children of the first matching group element, so a parse replaces the earlier
 * entries. If the root is missing, parsing returns before anything is cleared and the old lists
 * stay as they were.
 */
using System.Xml;
/// <summary>
/// 说明：加载本地消息推送配置文件: LocalNotify.xml
/// </summary>

public class UELocalNotifyConf : UEXmlConfigBase
{
    public System.Collections.Generic.List<FixDateNotify> LstFixDateNotify = new System.Collections.Generic.List<FixDateNotify>();
    public System.Collections.Generic.List<DayRepeatNotify> LstDayRepeatNotify = new System.Collections.Generic.List<DayRepeatNotify>();
    public System.Collections.Generic.List<FirstLoginNotify> LstFirstLoginNotify = new System.Collections.Generic.List<FirstLoginNotify>();
    public UELocalNotifyConf()
	{
	}

    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["NotifyMsgList"];
        if (root == null)
            return;
        LstFixDateNotify.Clear();
        // Only the first FixDateNotify group in document order is read, and GetElementsByTagName
        // finds it at any depth below the root.
        XmlNodeList list = root.GetElementsByTagName("FixDateNotify");
        if ((list != null) && (list.Count > 0))
        {
            foreach (XmlElement element in System.Linq.Enumerable.OfType<XmlElement>(list[0]))
            {
                string strContent = UEXmlTools.GetStr(element, "content");
                string strDate = UEXmlTools.GetStr(element, "date");
                System.DateTime dtDate;
                // Entries whose date fails DateTime.TryParse, which uses the current culture, are
                // skipped silently instead of stopping the load.
                if (System.DateTime.TryParse(strDate, out dtDate))
                {
                    FixDateNotify notify = new FixDateNotify();
                    notify.Content = strContent;
                    notify.Date = dtDate;
                    LstFixDateNotify.Add(notify);
                }
            }
        }

        LstDayRepeatNotify.Clear();
        list = root.GetElementsByTagName("DayRepeatNotify");
        if ((list != null) && (list.Count > 0))
        {
            foreach (XmlElement element in System.Linq.Enumerable.OfType<XmlElement>(list[0]))
            {
                DayRepeatNotify notify = new DayRepeatNotify();
                notify.Content = UEXmlTools.GetStr(element, "content");
                string strDate = UEXmlTools.GetStr(element, "time");
                // Accepts H:M or H:M:S, so "21:30" gives 21, 30, 0 and "21:30:15" gives 21, 30,
                // 15. Any other number of parts skips the entry, and a non-numeric part makes
                // int.Parse throw.
                string[] arrTime = strDate.Split(':');
                if (arrTime.Length == 2)
                {
                    notify.Hour = int.Parse(arrTime[0]);
                    notify.Minute = int.Parse(arrTime[1]);
                    notify.Second = 0;
                }
                else if (arrTime.Length == 3)
                {
                    notify.Hour = int.Parse(arrTime[0]);
                    notify.Minute = int.Parse(arrTime[1]);
                    notify.Second = int.Parse(arrTime[2]);
                }
                else
                    continue;
                LstDayRepeatNotify.Add(notify);
            }
        }

        LstFirstLoginNotify.Clear();
        list = root.GetElementsByTagName("FirstLoginNotify");
        if ((list != null) && (list.Count > 0))
        {
            foreach (XmlElement element in System.Linq.Enumerable.OfType<XmlElement>(list[0]))
            {
                FirstLoginNotify notify = new FirstLoginNotify();
                notify.Content = UEXmlTools.GetStr(element, "content");
                // All three values go through int.Parse, so any non-numeric value stops the parse
                // with an exception.
                notify.DayBeginHour = int.Parse(UEXmlTools.GetStr(element, "dayBeginHour"));
                notify.DayBeginMinute = int.Parse(UEXmlTools.GetStr(element, "dayBeginMinute"));
                notify.OffsetSeconds = int.Parse(UEXmlTools.GetStr(element, "offsetSeconds"));
                LstFirstLoginNotify.Add(notify);
            }
        }
    }

    public class FixDateNotify
    {
        public string Content;
        public System.DateTime Date;
    }
    /// <summary>
    /// Holds a time of day split into parts, with Second set to 0 when the config gives only hours
    /// and minutes.
    /// </summary>
    public class DayRepeatNotify
    {
        public string Content;
        public int Hour;
        public int Minute;
        public int Second;
    }
    public class FirstLoginNotify
    {
        public string Content;
        public int DayBeginHour;
        public int DayBeginMinute;
        public int OffsetSeconds;
    }
}
