/*
 * Holds the state of one buff on a unit: its id, level, timing, a countdown counter, its type,
 * icon and priority. UI helpers read the counter to give a remaining fraction and a fade flag.
 * CopyBuffInfo gives the copy its own counter object, so ticking one buff's timer does not move
 * the other's. CanBuffDisplay checks a level-show config to decide whether the buff gets shown.
 */
using UnityEngine;

public class BuffInfo
{
    public enum BUFF_TYPE
    {
        BUFF = 0,
        DEBUFF = 1,
        CONTROL = 2,
    }

    public int id;
    public int level;
    public int endTime;// 结束时间
    public int persistTime;   //持续时间
    public long sender; //施加者
    public UECounter buffCounter;//BUFF持续时间计时器
    public BUFF_TYPE BuffType;
    public uint icon_id;
    public uint priority;
    public bool IsNew { get; set; }
    public int playedAttID = -1;

    public string Desc = string.Empty;

    /// <summary>
    /// Does not copy IsNew or playedAttID. When info has no counter, this instance keeps whatever
    /// buffCounter it already had instead of clearing it.
    /// </summary>
    public void CopyBuffInfo(BuffInfo info)
    {
        if (info == null)
            return;

        id = info.id;
        level = info.level;
        endTime = info.endTime;
        persistTime = info.persistTime;
        sender = info.sender;

        if (info.buffCounter != null)
        {
            buffCounter = new UECounter();

            buffCounter.period = info.buffCounter.period;
            buffCounter.counter = info.buffCounter.counter;
            buffCounter.pause = info.buffCounter.pause;
        }

        BuffType = info.BuffType;

        Desc = info.Desc;
        icon_id = info.icon_id;
        priority = info.priority;
    }

    public void SetBuffInShow()
    {
        IsNew = false;
    }

    /// <summary>
    /// 显示透明度
    /// </summary>
    /// <returns></returns>
    public bool IsShowAlpha()
    {
        // A missing counter or a zero period means the buff is untimed, so it never fades.
        if (buffCounter == null)
        {
            return false;
        }
        if (buffCounter.period == 0)
        {
            return false;
        }
        // True once the counter is at or below 3000. For example, counter 2500 with period 10000
        // gives true, and counter 4000 gives false.
        return (float)buffCounter.counter <= 3000;
    }

    /// <summary>
    /// 获取比例
    /// </summary>
    /// <returns></returns>
    public float GetPercent()
    {
        if (buffCounter == null)
        {
            return 0;
        }
        if (buffCounter.period == 0)
        {
            return 0;
        }
        // The counter divided by the period, for example 2500 / 10000 = 0.25. The guards above
        // return 0 for an untimed buff.
        return (float)buffCounter.counter / buffCounter.period;
    }

    public string GetIconFile()
    {
        return UIUtility.GetIconName(icon_id);
    }

	public override string ToString ()
	{
		return "buff = " + this.id +"," + this.Desc;
	}

    /// <summary>
    /// Returns false when the config is absent, when this buff id has any entry in the level-show
    /// config, or when icon_id is 1. Otherwise it returns true.
    /// </summary>
    public bool CanBuffDisplay()
    {
        UEBuffLevelShowConfig buffLevelShowConfig = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);
        if (buffLevelShowConfig == null)
            return false;

        BuffLevelShowInfo buffLevelShowInfo = buffLevelShowConfig.GetBuffLevelShowInfo(id);
        if (buffLevelShowInfo != null)
            return false;
        if (icon_id == 1)
            return false;
        return true;
    }
}
