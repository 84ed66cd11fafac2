/// <summary>
/// Decides whether the page notice pops up, using a flag and a timestamp kept in the saved game
/// config. A new server day resets the flag to true, while on the same day the stored flag stands.
/// </summary>
public class UEPageNoticeUtil
{
    public static bool IsAlwaysPopPageNotice()
    {
        if (UEGlobal.GetGame() == null)
            return false;
        int servStamp;
        bool tempCanShow = GetCanShowPageNotice(out servStamp);
        int currtime = UEGlobal.GetGame().GetCurServStampTime();
        bool inSameDay = UETimeUtil.InSameDay(servStamp, currtime, true);
        BelraVex.UELogMan.LogMsg("IsAlwaysPopPageNotice: lasthide time: " + servStamp + " currtime: " + currtime);
        // Example: if the notice was hidden yesterday with the flag false, today this returns true
        // and saves true with today's stamp. If it was hidden earlier today, the stored false is
        // returned.
        if(!inSameDay)  //如果不是同一天，重置页面能否显示的状态
            SetCanShowPageNotice(true);

        //  同一天的时间取决于直到之前页面有没有显示过
        return inSameDay ? tempCanShow : true;
    }

    public static void SetCanShowPageNotice(bool isAlways)
    {
        UEGame game = UEGlobal.GetGame();
        UEConfig config = UEGlobal.GetConfig();
        if (game == null || config == null)
            return;
        // Every set also stamps the current server time and saves, which starts a new day window
        // for IsAlwaysPopPageNotice.
        config.GameSet.CanShowPageNotice = isAlways;
        config.GameSet.LastShowPageNoticeTime = game.GetCurServStampTime();
        config.SaveGameConfigs(true);
    }

    public static bool GetCanShowPageNotice(out int servStamp)
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null)
        {
            servStamp = 0;
            return false;
        }
        servStamp = config.GameSet.LastShowPageNoticeTime;
        return config.GameSet.CanShowPageNotice;
    }
}
