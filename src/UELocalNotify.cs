/*
 * Schedules device local notifications from the LocalNotify XML config: daily repeating reminders,
 * fixed-date reminders and reminders timed from a role's creation. A single shared instance comes
 * from Get. Role creation times are stored by AddRoleCreateTimeInfo and read by
 * AddFirstLoginNotify for the session's current character. RegistLocalNotifies does nothing unless
 * the district enables local notifications and server time has been synced, since every schedule
 * is built from server GMT time plus the game's time-zone bias in minutes.
 */
using System.Collections.Generic;
using System;

public class UELocalNotify
{
    public struct ROLE_CREATE_TIME
    {
        public string Name;
        public int CreateTime;
    }
    static UELocalNotify mInstance = null;
    Dictionary<long, ROLE_CREATE_TIME> mDictRoleCreateTime = new Dictionary<long, ROLE_CREATE_TIME>();

    public UELocalNotify()
    {

    }

    public static UELocalNotify Get()
    {
        if (null == mInstance)
        {
            mInstance = new UELocalNotify();
        }

        return mInstance;
    }

    public void ClearRoleTimeInfo()
    {
        mDictRoleCreateTime.Clear();
    }

    public void AddRoleCreateTimeInfo(long id, string name, int time)
    {
        // Only player ids with a non-empty name are stored, and the first entry for an id wins;
        // later calls for that id are ignored.
        if (!UENetDef.IsPlayerID(id) || string.IsNullOrEmpty(name))
        {
            return;
        }

        if (mDictRoleCreateTime.ContainsKey(id))
        { // 已经包含了
            return;
        }

        ROLE_CREATE_TIME crtime = new ROLE_CREATE_TIME();
        crtime.Name = name;
        crtime.CreateTime = time;

        mDictRoleCreateTime.Add(id, crtime);
    }

    public void ClearAllNotifies()
    {
        // Cancelling is gated by the same district switch, so with it off, notifications already
        // scheduled are left in place.
        if (!UEDistrictConf.IsEnableLocalNotify())
        {
            return;
        }

        UEPlatform.UEPlatformUtil.Get().CancelLocalNotify();
    }

    public void RegistLocalNotifies()
    {
        if (!UEDistrictConf.IsEnableLocalNotify())
        {
            return;
        }

        if (UEGlobal.GetGame() == null || !UEGlobal.GetGame().SyncedServerTime)
        {
            return;
        }

        UELocalNotifyConf LocalNotifyConf = UEXmlConfigMan.GetInstance().GetConfig<UELocalNotifyConf>(UEXmlConfigMan.ConfigType.LocalNotify);
        if (LocalNotifyConf == null)
        {
            return;
        }

        for (int i = 0; i < LocalNotifyConf.LstDayRepeatNotify.Count; i++)
        {
            AddDayRepeatNotify(LocalNotifyConf.LstDayRepeatNotify[i]);
        }

        for (int i = 0; i < LocalNotifyConf.LstFixDateNotify.Count; i++)
        {
            AddFixDateNotify(LocalNotifyConf.LstFixDateNotify[i]);
        }

        for (int i = 0; i < LocalNotifyConf.LstFirstLoginNotify.Count; i++)
        {
            AddFirstLoginNotify(LocalNotifyConf.LstFirstLoginNotify[i]);
        }
    }

    public void AddDayRepeatNotify(UELocalNotifyConf.DayRepeatNotify notify)
    {
        if (notify == null)
        {
            return;
        }

        DateTime Now = UETimeUtil.MakeTime(UEGlobal.GetGame().GetServGMTTime(), DateTimeKind.Utc);
        // Only the configured time of day matters; it sits on a placeholder date so adding the
        // bias can wrap past midnight, and the date part is then dropped. Hour 2 with a bias of
        // -480 minutes gives 18:00.
        DateTime notifytime = new DateTime(2000, 1, 1, notify.Hour, notify.Minute, notify.Second, DateTimeKind.Utc);
        TimeSpan zonebias = new TimeSpan(UEGlobal.GetGame().TimeZonebias * TimeSpan.TicksPerMinute);
        notifytime = notifytime + zonebias;	// 通告时间加上时区偏移时间
        DateTime maketime = new DateTime(Now.Year, Now.Month, Now.Day, notifytime.Hour, notifytime.Minute,
                                          notifytime.Second, DateTimeKind.Utc);

        // The shifted time is placed on today's server UTC date; if it is not later than now it
        // moves to tomorrow, e.g. 12:00 when server time is 13:00.
        if (maketime <= Now)
        { // 今天通告时间已经过了
            zonebias = new TimeSpan(TimeSpan.TicksPerDay);
            maketime = maketime + zonebias;	// 加一天
        }

        // The third argument is true here and false for the fixed-date and first-login
        // notifications.
        UEPlatform.UEPlatformUtil.Get().LocalNotify(notify.Content, maketime, true);
    }

    public void AddFixDateNotify(UELocalNotifyConf.FixDateNotify notify, bool dayrepeat = false)
    {
        if (notify == null)
        {
            return;
        }

        DateTime Now = UETimeUtil.MakeTime(UEGlobal.GetGame().GetServGMTTime(), DateTimeKind.Utc);
        TimeSpan zonebias = new TimeSpan(UEGlobal.GetGame().TimeZonebias * TimeSpan.TicksPerMinute);
        // The configured date is shifted by the same bias; if the result is not later than server
        // time, nothing is scheduled.
        DateTime maketime = notify.Date + zonebias;

        if (maketime <= Now)
        { // 指定通告时间已经过了
            return;
        }

        UEPlatform.UEPlatformUtil.Get().LocalNotify(notify.Content, maketime, false);
    }

    public void AddFirstLoginNotify(UELocalNotifyConf.FirstLoginNotify notify)
    {
        BelraVex.UELogMan.LogMsg("AddFirstLoginNotify Called!", BelraVex.LoggerFile.LF_DEFAULT);
        if (notify == null)
        {
            BelraVex.UELogMan.LogMsg("AddFirstLoginNotify notify is null!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        // Without a session, or with character id 0, nothing is scheduled.
        long currid = UEGlobal.GetSession() != null ? UEGlobal.GetSession().CharacterID : 0;

        if (currid == 0)
        {
            BelraVex.UELogMan.LogMsg("AddFirstLoginNotify currole is null!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        Dictionary<long, ROLE_CREATE_TIME>.Enumerator iter = mDictRoleCreateTime.GetEnumerator();
        while (iter.MoveNext())
        {
            // Only the entry for the current character is used; all others are skipped.
            if (currid != iter.Current.Key)
            {
                continue;
            }

            string name = iter.Current.Value.Name;
            DateTime createtime = UETimeUtil.MakeTime(iter.Current.Value.CreateTime, DateTimeKind.Utc);
            BelraVex.UELogMan.LogMsg(string.Format("CurRoleCreateInfo id:{0} utc_date:{1}", currid, createtime.ToString()), BelraVex.LoggerFile.LF_DEFAULT);
            DateTime dayBegintime = new DateTime(2000, 1, 1, notify.DayBeginHour, notify.DayBeginMinute, 0, DateTimeKind.Utc);
            TimeSpan zonebias = new TimeSpan(UEGlobal.GetGame().TimeZonebias * TimeSpan.TicksPerMinute);
            dayBegintime = dayBegintime + zonebias;	// 加上时区偏移时间

            // The bias-shifted day-begin time is placed on the creation date and moved a day if
            // that lands before creation. Created at 10:30 with day begin 05:00 gives the next
            // day's 05:00, and an offset of 3600 seconds then yields 06:00.
            DateTime maketime = new DateTime(createtime.Year, createtime.Month, createtime.Day, dayBegintime.Hour, dayBegintime.Minute, dayBegintime.Second, DateTimeKind.Utc);
            if (maketime < createtime) // 大于创建账号时间的一天
            {
                zonebias = new TimeSpan(TimeSpan.TicksPerDay);
                maketime = maketime + zonebias;
            }

            // 加上通告时间
            zonebias = new TimeSpan(notify.OffsetSeconds * TimeSpan.TicksPerSecond);
            DateTime notifytime = maketime + zonebias;
            BelraVex.UELogMan.LogMsg(string.Format("CurRoleNotify utc_date:{0}", notifytime.ToString()), BelraVex.LoggerFile.LF_DEFAULT);
            // Times already past on the device's UTC clock are skipped.
            if (notifytime < DateTime.UtcNow)
            {
                continue;
            }

            // The role name fills the {0} slot of the configured content.
            UEPlatform.UEPlatformUtil.Get().LocalNotify(string.Format(notify.Content, name), notifytime, false);
        }	// while
    }
};
