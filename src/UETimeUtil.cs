/*
 * Converts between Unix-epoch second counts and DateTime values, reads server time through
 * UEGlobal.GetGame(), and decides whether two timestamps fall in the same day, week or month. The
 * startFrom5 flag moves the day boundary by ONE_DAY_START_TIME hours. The date getters do this by
 * subtracting those hours in GetServLocalTime. The period tests do it by passing an offset in
 * seconds to GetDayStartTime, GetWeekStartTime or GetMonthStartTime. Those helpers turn a
 * timestamp into local time with MakeTime, step back to the start of the period and forward by the
 * offset. Two timestamps share a period when their starts are equal. With no game present, the
 * server-time getters return 0, false or DateTime.MinValue.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// Time Util
/// </summary>
public class UETimeUtil {

    public UETimeUtil() {
    }
    /// <summary>
    /// Set when the class's statics are initialised, so GetMilliSecond counts local elapsed time
    /// from about then, not from the epoch.
    /// </summary>
    private static System.DateTime _startTime = new System.DateTime(System.DateTime.Now.Ticks);
    /// <summary>
    /// 获取本地运行毫秒数
    /// </summary>
    /// <returns></returns>
    public static uint GetMilliSecond() {
        return (uint)(System.DateTime.Now - _startTime).TotalMilliseconds;
    }
    /// <summary>
    /// Measured in hours: GetServLocalTime subtracts it with AddHours, and the period tests
    /// multiply it by 3600 to get seconds.
    /// </summary>
    static int ONE_DAY_START_TIME = 5; //每天的起始时间是凌晨5点

    /// <summary>
    /// 获取系统时间
    /// 返回time_t格式
    /// </summary>
    public static int GetTime() {
        //获取1970年起的秒数
        DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Whole seconds since 1970-01-01 UTC. The fraction is dropped by the int cast.
        return (int)(DateTime.UtcNow - dt1970).TotalSeconds;
    }

    /// <summary>
    /// 获取本地服务器时间，返回string 小数点后10位
    /// </summary>
    /// <returns></returns>
    public static string GetServerTimeInTen() {

        // GetTime returns whole seconds, so the "f10" format only appends ten decimal places to
        // that integer.
        return GetTime(GetServDateTime()).ToString("f10");
        

    }

    /// <summary>
    /// 按时间通用格式获取
    /// 返回time_t格式
    /// </summary>
    public static int GetTime(DateTime dt) {

        //获取1970年起的秒数
        DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, dt.Kind);

        // DateTime subtraction ignores Kind. For a Local dt the result therefore counts wall-clock
        // seconds rather than UTC seconds.
        return (int)(dt - dt1970).TotalSeconds;
    }

    /// <summary>
    /// 按time_t格式创建DateTime
    /// </summary>
    public static DateTime MakeTime(int time, 
                                    System.DateTimeKind kind = DateTimeKind.Unspecified) {
        DateTime dt1970;
        // Utc and Unspecified add the seconds to an epoch of that kind. Local instead converts the
        // UTC instant.
        if( DateTimeKind.Utc == kind )
        {
            dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
        else if (DateTimeKind.Local == kind)
        {
            // The instant itself is converted, so the offset in force at that instant gives the local
            // wall time, which the day, week and month boundaries below depend on.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(time * TimeSpan.TicksPerSecond).ToLocalTime();
        }
        else
        {
            dt1970 = new DateTime(1970, 1, 1, 0, 0, 0);
        }

        //添加时间
        TimeSpan ts = new TimeSpan(time * TimeSpan.TicksPerSecond);

        return dt1970 + ts;
    }

        //获取服务器今日已经过的秒数
    public static int GetTodayPassSeconds(bool startFrom5 = false)
    {
        if (UEGlobal.GetGame() != null)
        {
            // Uses the game's server local time, shifted through GetTotalSecondsInDay when
            // startFrom5 is set.
            return UETimeUtil.GetTotalSecondsInDay(UEGlobal.GetGame().GetServLocalTime(), startFrom5);
        }
        else
        {
            // 在读取游戏前 调用此方法会出错（因为m_lServTimeStart甚至Game不存在。这样不如直接返回0.
            return 0;
        }

    }

	//par.  value= 
	//		10:20:00
	// return 要求返回该时间从今天零点起已经经过的秒数
	public static int GetTotalSecondsInDay(DateTime dataTime, bool startFrom5 = false)
	{
		 long ret = 0;
        // With startFrom5 the hour is counted from 05:00 and wraps before it. For example,
        // 03:10:00 gives hour (3-5+24)%24 = 22, so the result is 22*3600+600 = 79800, while
        // 07:00:00 gives 7200.
        int hour = startFrom5 ? (dataTime.Hour-ONE_DAY_START_TIME+24)%24 : dataTime.Hour;
		 ret = hour * 3600;
		ret += dataTime.Minute * 60;
		ret += dataTime.Second;
		
		return (int)ret;
	}
	
	//获取一天的时间有多少秒
  	public static int GetOneDayTotalSeconds()
	{
		return 60 * 60 * 24;
	}

 	//获取当前月共有多少天
	public static int GetServDaysInMonth(bool startFrom5 = false)
	{	
		// Year and month are both read from the shifted time. With startFrom5, the early hours of
		// the 1st still count toward the previous month.
		return DateTime.DaysInMonth(UETimeUtil.GetServYear(startFrom5), UETimeUtil.GetServMonth(startFrom5));
	}
	
	public static DateTime GetServFirstDayInMonth(bool startFrom5 = false)
	{
		// Built at midnight with Kind Unspecified, ignoring the 05:00 shift apart from the choice
		// of month.
		return new DateTime(UETimeUtil.GetServYear(startFrom5), UETimeUtil.GetServMonth(startFrom5), 1);
	}
	
  	//获取今天是一个月中的那一天(服务器时间 自定义的一天的开始时间)
	public static int GetServDay(bool startFrom5 = false)
	{
        DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Day;
	}
	
	public static DateTime GetServDateTime()
	{
		
		if (UEGlobal.GetGame() != null)
		{
			return UEGlobal.GetGame().GetServLocalTime();	
		}
		else
		{
			// 在读取游戏前 调用此方法会出错（因为m_lServTimeStart甚至Game不存在。这样不如直接返回一个空值
			return System.DateTime.MinValue;	
		}
		
	}
	
	
	//获取服务器本地月
	public static int GetServMonth(bool startFrom5 = false)
	{
		DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Month;
	}
	
 	//获取服务器本地年
	public static int GetServYear(bool startFrom5 = false)
	{
		DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Year;
	}
	
	//获取今天是星期多少
	public static int GetServWeekDay(bool startFrom5 = false)
	{
		// DayOfWeek numbers Sunday as 0, so it is remapped to give Monday=1 through Sunday=7.
		if (UETimeUtil.GetServLocalTime(startFrom5).DayOfWeek == DayOfWeek.Sunday)
			return 7;
		return (int)UETimeUtil.GetServLocalTime(startFrom5).DayOfWeek;
	}
	
	//获取服务器本地小时
	public static int GetServHour(bool startFrom5 = false)
	{
		DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Hour;
	}
	
	//获取服务器本地分钟
	public static int GetServMinute(bool startFrom5 = false)
	{	
		DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Minute;
	}
	
	//获取服务器本地秒
	public static int GetServSecond(bool startFrom5 = false)
	{
		DateTime dataTime = UETimeUtil.GetServLocalTime(startFrom5);
		return dataTime.Second;
	}
	
	//获取星期时间对应的秒数
	public static int GetWeekdayTotalSeconds(WEEKDAY_TIME weekDayTime)
	{
		return weekDayTime.hour * 3600 + weekDayTime.minute * 60 + weekDayTime.second;
	}
	//获取的当前时区的时间
	public static System.DateTime GetServLocalTime(bool startFrom5 = false)
	{
		// Stays DateTime.MinValue when there is no game, and every getter built on this then reads
		// from that value.
		System.DateTime dataTime = System.DateTime.MinValue;
		if (UEGlobal.GetGame() != null)
		{
			DateTime t = UEGlobal.GetGame().GetServLocalTime();
			if( startFrom5 )
			{
				// Moving the clock back five hours makes times before 05:00 fall on the previous
				// date.
				dataTime = t.AddHours(-ONE_DAY_START_TIME);
			}
			else
			{
				dataTime = t;	
			}
		}
        
		return dataTime;
	}
	
	//判断2个时间戳是否在一天之内
	public static bool InSameDay(int timeStamp1, int timeStamp2, bool startFrom5 = false)
	{
        int day_begin_time = 0;
        if (startFrom5)
        {
            // The offset is given in seconds from local midnight, for example 18000 for 05:00.
            day_begin_time = ONE_DAY_START_TIME * 3600;
        }

        DateTime t1 = GetDayStartTime(timeStamp1, day_begin_time);
        DateTime t2 = GetDayStartTime(timeStamp2, day_begin_time);
        return t1.Equals(t2);
	}
	
	//判断时间戳属否在今天
	public static bool IsSameDayWithNow(int timeStamp, bool startFrom5 = false)
	{
        if (UEGlobal.GetGame() != null)
        {
            int nowTimeStamp = UEGlobal.GetGame().GetServGMTTime();
            return InSameDay(timeStamp, nowTimeStamp, startFrom5);
        }
        return false;
    }

    /// <summary>
    /// The result is the local time at which the timestamp's day began. For example, with
    /// day_begin_time 18000, 03:00 gives sec 10800, which is below the offset, so the date moves
    /// back a day, midnight is reached and 05:00 of the previous day is returned. 06:00 instead
    /// yields 05:00 of the same day.
    /// </summary>
    public static DateTime GetDayStartTime(int timestamp, int day_begin_time)
    {
        
        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);
        
        int sec = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        if (sec < day_begin_time)
        {
            dt = dt.AddDays(-1);
        }

        dt = dt.AddSeconds(0 - sec);
        dt = dt.AddSeconds(day_begin_time);

        return dt;
    }


    //判断2个时间戳是否在一周之内
    public static bool InSameWeek(int timeStamp1, int timeStamp2, bool startFrom5 = false)
    {
        // Week seconds count from Sunday 00:00, so an offset of one day starts the week on Monday.
        // For example, Sunday 10:00 gives sec 36000 < 86400, so it steps back seven days and then
        // forward to the Monday six days before.
        int week_begin_time = 3600 * 24;
        if (startFrom5)
        {
            week_begin_time += ONE_DAY_START_TIME * 3600;
        }

        DateTime t1 = GetWeekStartTime(timeStamp1, week_begin_time);
        DateTime t2 = GetWeekStartTime(timeStamp2, week_begin_time);
        return t1.Equals(t2);
    }

    public static DateTime GetWeekStartTime(int timestamp, int week_begin_time)
    {

        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);

        // Seconds since the start of the local Sunday that opens this DayOfWeek cycle.
        int sec = (int)dt.DayOfWeek * 3600 * 24 + dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        if (sec < week_begin_time)
        {
            dt = dt.AddDays(-7);
        }

        dt = dt.AddSeconds(0 - sec);
        dt = dt.AddSeconds(week_begin_time);

        return dt;
    }

    //判断2个时间戳是否在一个月之内
    public static bool InSameMonth(int timeStamp1, int timeStamp2, bool startFrom5 = false)
    {
        int month_begin_time = 0;
        if (startFrom5)
        {
            month_begin_time += ONE_DAY_START_TIME * 3600;
        }

        DateTime t1 = GetMonthStartTime(timeStamp1, month_begin_time);
        DateTime t2 = GetMonthStartTime(timeStamp2, month_begin_time);
        return t1.Equals(t2);
    }

    public static DateTime GetMonthStartTime(int timestamp, int month_begin_time)
    {

        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);

        // Seconds since 00:00 on the 1st. Only the 1st can fall below a sub-day offset. For
        // example, March 1 03:00 with 18000 moves to February and returns February 1 05:00.
        int sec = (dt.Day - 1) * 3600 * 24 + dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        if (sec < month_begin_time)
        {
            // AddMonths is applied before subtracting sec, so the day-of-month arithmetic lands on
            // the 1st of the earlier month.
            dt = dt.AddMonths(-1);
        }

        dt = dt.AddSeconds(0 - sec);
        dt = dt.AddSeconds(month_begin_time);

        return dt;
    }
}
