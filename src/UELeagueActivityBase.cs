/*
 * Abstract base for league activities. Subclasses supply the weekly start and end times, the
 * related task, the id and the dialog names. The base keeps the activity type, the accumulated
 * task experience, a list of info entries and the time window worked out from the start and end
 * times. Callers read progress, remaining seconds and the info entries through the public getters.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

//基础活动,每一种活动都有单独的类
public abstract class UELeagueActivityBase
{
    protected UELeagueActivityMan.LeagueActivityType mType;
    protected long mTaskExp = 0;
    protected uint mAddedTickTime = 0;
    protected int mTotalSeconds;
    protected int mEndTimeSeconds;

    protected List<ActivityInfoBase> mInfos = new List<ActivityInfoBase>();

    public UELeagueActivityBase(UELeagueActivityMan.LeagueActivityType type)
    {
        mType = type;
        // GetEndTime and GetStartTime are abstract and called from this constructor, so the
        // subclass overrides run before the subclass constructor body; they must not depend on
        // fields that body sets. mTotalSeconds is the end minus the start in weekday seconds.
        mTotalSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetEndTime()) - UETimeUtil.GetWeekdayTotalSeconds(GetStartTime());
        mEndTimeSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetEndTime());
    }

    public abstract void SetCmd(UEGSCmd gsCmd);
    public abstract uint GetRelateTaskID();
    protected abstract WEEKDAY_TIME GetEndTime();
    protected abstract WEEKDAY_TIME GetStartTime();

    public virtual List<ActivityInfoBase> GetActivityInfos()
    {
        return mInfos;
    }

    public UELeagueActivityMan.LeagueActivityType GetActivityType()
    {
        return mType;
    }

    public long GetRalateTaskExp()
    {
        return mTaskExp;
    }

    public float GetRalateTaskProgress()
    {
        if (UEGlobal.GetHostTaskMan() != null && UEGlobal.GetTaskMan() != null)
        {
            UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(GetRelateTaskID());
            if (task != null && task.maxFinishCount != 0)
            {
                // Divides the completed count by maxFinishCount; for example, 3 of 5 gives 0.6.
                // The result is 0 when either manager or the task template is missing, or when the
                // maximum is 0.
                return UEGlobal.GetHostTaskMan().GetTaskCompleteCount(GetRelateTaskID()) / (float)task.maxFinishCount;
            }
        }

        return 0f;
    }

    public abstract long GetSelfID();
    public abstract string GetDlgName();
    public abstract string GetPushDlgName();

    public virtual int GetLeftSecond()
    {
        // The result goes negative once the seconds passed today exceed mEndTimeSeconds.
        return (mEndTimeSeconds - UETimeUtil.GetTodayPassSeconds(false));
    }

    public virtual int GetTotalSeconds()
    {
        return mTotalSeconds;
    }

    public void AddTaskExp(long exp, bool reset)
    {
        if (reset)
        {
            mTaskExp = 0;
        }

        // With reset set, the total restarts from this exp; otherwise exp is added to the running
        // total.
        mTaskExp += exp;
    }

    public virtual void Tick(uint deltime)
    {
        mAddedTickTime += deltime;
        //现在以秒为单位切换
        if (mAddedTickTime > 1000)
        {
            // The accumulator is set to 0 rather than reduced by 1000 once it passes 1000 ms; for
            // example, 1016 becomes 0.
            mAddedTickTime = 0;
        }
    }

    protected virtual int GetShowMaxCount()
    {
        // int.MaxValue means there is no cap on how many entries are shown.
        return int.MaxValue;
    }

    public abstract class ActivityInfoBase
    {
        public abstract string GetName();
        public abstract long GetID();
        public abstract int GetValue();

        protected UELeagueActivityBase mLeagueActivity;

        protected ActivityInfoBase() { }

        public UELeagueActivityBase GetActivity()
        {
            return mLeagueActivity;
        }
    }
}
