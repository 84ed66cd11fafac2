/*
 * Builds the welfare activities from config tables at Init, keyed by activity id, and updates them
 * from server data. Each distinct table active_id gets one activity, and sign-in rows also create
 * their linked cumulative activity. The fixed seven-day activity and the charge-config activities
 * are added afterwards. Queries look activities up by id or by condition, and GetCurPushActivity
 * picks the one to pop up, remembering its last choice between calls. Init must run first, because
 * the lists it fills are read by the other methods.
 */
using System;
using System.Collections.Generic;
using LANRAREL;
using UnityEngine;

public class UEWelfareMan
{
    /// <summary>
    /// Period given to the slow-tick counter. Tick adds each delTime to the counter and runs the
    /// new-activity check once it reports full.
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 600000;

    //策划配置的活动，通过UIDataWelfareV2.active_id这个字段来区分是哪个活动，如果active_id这个字段为0，则默认为一般的每日活动
    private List<UIDataWelfare> mUIDataWelfares;
    private List<UIDataActivityAwardTempl> mActivityAwardTempl;
    private List<UIDataBatchAward> mBatchAward;
    //玩家可领取的所有活动，
    private Dictionary<int, UEWelfareActivity> mActivityDic = new Dictionary<int, UEWelfareActivity>();
    /// <summary>
    /// Snapshot of the dictionary's values, taken once at the end of InitActivitys. Most queries
    /// walk this list, so its order decides which activity is found first.
    /// </summary>
    private List<UEWelfareActivity> mActivityLst;

    /// <summary>
    /// Result list reused by GetNormalActivitysInDate.
    /// </summary>
    private List<UEWelfareActivity> mActivityLstInDate = new List<UEWelfareActivity>();
    /// <summary>
    /// Last activity returned by GetCurPushActivity. While it still meets its push condition, its
    /// priority is the bar the next choice must beat.
    /// </summary>
    private UEWelfareActivity mLastPushActivity = null;
    private List<UEWelfareActivity> mAllPushActivitys = new List<UEWelfareActivity>();
    private UECounter mSlowTickCounter;

    public UEWelfareMan()
    {
    }

    /// <summary>
    /// The tables are loaded before InitActivitys because template lookups read
    /// mActivityAwardTempl. The method reports success whatever the tables contain.
    /// </summary>
    public bool Init()
    {
        mUIDataWelfares = UIDataUtil.GetLstWelfare();
        mBatchAward = UIDataUtil.GetLstBatchAward();
        mActivityAwardTempl = UIDataUtil.GetLstActivityAwardTempl();

        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;
        
        InitActivitys();
        return true;
    }
    /// <summary>
    /// Common rows go first, so the special pass adds charge activities only for ids the table has
    /// not already claimed.
    /// </summary>
    private void InitActivitys()
    {
        mActivityDic.Clear();

        InitCommonActivity();
        InitSpecialActivity();

        mActivityLst = new List<UEWelfareActivity>(mActivityDic.Values);
    }

    private void InitCommonActivity()
    {
        if (mUIDataWelfares != null)
        {
            for (int i = 0; i < mUIDataWelfares.Count; i++)
            {
                if (null != mUIDataWelfares[i])
                {
                    // Only the first row for an active_id creates an activity. Later rows with the
                    // same id, including repeated rows with id 0, are logged and skipped.
                    if (!mActivityDic.ContainsKey(mUIDataWelfares[i].active_id))
                    {
                        //活动ID为0的算作一般的每日活动，每个活动活动模板不介入
                        if (mUIDataWelfares[i].active_id <= 0)
                        {
                            UEWelfareActivity act = new UEWelfareActivity();
                            act.Init(mUIDataWelfares[i], null);
                            mActivityDic.Add(mUIDataWelfares[i].active_id, act);
                        }
                        //如果不是一般的每日活动，则新增活动模板
                        else
                        {
                            UEWelfareActivity act = new UEWelfareActivity();
                            act.Init(mUIDataWelfares[i], GetActivityTemplByID(mUIDataWelfares[i].active_id));
                            mActivityDic.Add(mUIDataWelfares[i].active_id, act);

                            //判断一下是否为签到，签到存在累计签到，累计签到类型的活动为7，但是7并不在mui_welfare_mall_new_config.txt中配置
                            //因此使用76这个DataId，并且如果玩家没有签到76这个活动，就看不到这个累计签到的活动奖励，
                            //所以需要初始化活动7， 策划现有的功能无法将id为7的活动单独开出（id为7的活动在mui_welfare_mall_new_config.txt中必须要有配置，否则就会认为该活动不存在，影响累计签到的数据)
                            if (act.GetCondition() == UEWelfare.WelfareCondition.COND_SIGN_IN && null != act)
                            {
                                // GetParam2 of the sign-in activity gives the id of its linked
                                // cumulative activity. That activity is created with only a
                                // template and no table row, unless the id is already present.
                                int nextID = act.GetParam2();
                                if (!mActivityDic.ContainsKey(nextID))
                                {
                                    act = new UEWelfareActivity();
                                    act.Init(null, GetActivityTemplByID(nextID));
                                    mActivityDic.Add(nextID, act);
                                }
                            }
                        }
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("mUIDataWelfares[i].activeID > 0 && !mActivitys.ContainsKey(mUIDataWelfares[i].activeID), id == " + mUIDataWelfares[i].active_id);
                    }
                }
            }
        }

    }

    private void InitSpecialActivity()
    {
        //初始化7日签到
        UEWelfareActivity act = new UEWelfareActivity();
        // Dictionary.Add throws if id 6 already exists, so no table row may use active_id 6.
        act.Init(null, GetActivityTemplByID(6));    //7日签到的id是6， 这个6在UIDataWelfareV2表中读取，但是找不到id为6的活动，只能手动加进去
        mActivityDic.Add(6, act);

        if (UEGlobal.GetXmlConfigMan() != null)
        {
            UEChargeConf chargeConf = UEGlobal.GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
            if (chargeConf != null && chargeConf.data != null)
            {
                foreach (var data in chargeConf.data)
                {
                    if (data != null)
                    {
                        // Each charge entry adds an activity for its activityID only when that id
                        // is missing, so activities from table rows keep their row data. When the
                        // config manager or charge config is absent, no charge activities are
                        // added.
                        int nextID = data.activityID;
                        if (!mActivityDic.ContainsKey(nextID))
                        {
                            act = new UEWelfareActivity();
                            act.Init(null, GetActivityTemplByID(nextID));
                            mActivityDic.Add(nextID, act);
                        }
                    }
                }
            }
        }
    }

    public UEWelfareActivity GetSignInActivity()
    {
        return GetActivityByCondition(UEWelfare.WelfareCondition.COND_SIGN_IN);
    }

    public UEWelfareActivity GetAccSignInActivity()
    {
        return GetActivityByCondition(UEWelfare.WelfareCondition.COND_ACC_SIGN_IN);
    }
    public UEWelfareActivity GetSevenDayActivity()
    {
        return GetActivityByID(UEWelfare.UEWelfareDef.ACTIVITY_ID_SEVEN_DAYS);
    }
    // 连续登录即，累计有效时间的活动
    public UEWelfareActivity GetContiLoginActivity()
    {
        // Lookups by fixed id return null when that id was not created at Init.
        return GetActivityByID(2);
    }
    //等级礼包活动
    public UEWelfareActivity GetLevelGiftActivity()
    {
        return GetActivityByID(3);
    }
    //根据活动类型获取活动数据
    private UEWelfareActivity GetActivityByCondition(UEWelfare.WelfareCondition condition)
    {
        if (mActivityLst != null)
        {
            for (int i = 0; i < mActivityLst.Count; i++)
            {
                if (null != mActivityLst[i] &&
                    mActivityLst[i].GetCondition() == condition &&
                    mActivityLst[i].GetState() != UEWelfareActivity.ActivityState.OutofDate)//玩家在领取活动奖励时候判断时候是活动已经过了活动期限
                {
                    return mActivityLst[i];
                }
            }
        }
        return null;
    }

    //今日是否可签到
    public bool CanSignInToday()
    {
        // GetServDay(true) is used as one-based, so day 3 checks award index 2. The result is true
        // only when that slot is Ungeted.
        UEWelfareActivity signInActivity = GetSignInActivity();
        return signInActivity != null &&
            signInActivity.GetAwardStateByIndex(UETimeUtil.GetServDay(true) - 1) == UEWelfare.BatchAwardState.Ungeted;
    }

    public int GetNormalActivityCount()
    {
        // Counts table rows, not distinct activities, so rows that share an active_id are each
        // counted.
        return mUIDataWelfares != null ? mUIDataWelfares.Count : 0;
    }
    /// <summary>
    /// Walks the table rows in order and adds each row's activity unless it is out of date, so rows
    /// sharing an active_id add the same activity more than once. The same list object is cleared
    /// and returned on each call, so an earlier result changes when this runs again.
    /// </summary>
    public List<UEWelfareActivity> GetNormalActivitysInDate()
    {
        if (null != mActivityLstInDate)
        {
            mActivityLstInDate.Clear();
            if (mUIDataWelfares != null)
            {
                for (int i = 0; i < mUIDataWelfares.Count; i++)
                {
                    UEWelfareActivity activity;
                    if (mActivityDic.TryGetValue(mUIDataWelfares[i].active_id, out activity) &&
                        activity != null &&
                        activity.GetState() != UEWelfareActivity.ActivityState.OutofDate)//跳过过期活动
                    {                        
                        mActivityLstInDate.Add(activity);
                    }
                }
            }
            return mActivityLstInDate;
        }
        return null;
    }
    /// <summary>
    /// Returns the internal list itself, not a copy.
    /// </summary>
    public List<UEWelfareActivity> GetActivitys()
    {
        return mActivityLst;
    }


    //UIDataActivityAwardTempl的配置和UIDataWelfareV2的配置数量上是错位的(目前UIDataWelfareV2有39条记录, 但是UIDataActivityAwardTempl只有21条记录)，
    //如果id <= 0,表示是策划关于日常签到的配置，这个时候策划在UIDataActivityAwardTempl表中没有提供id，需按代码中逻辑(如果是在特定时间签到，userdata中有CONDITION_NOLIMIT_HOUR的参数，否则按照常用时间段策划表中的时间计算)去查找模板
    private UIDataActivityAwardTempl GetActivityTemplByID(int id)
    {
        // Ids of 0 and below have no template and return null. Otherwise a linear search returns
        // the first template with a matching id.
        if(id <= 0)
        {
            return null;
        }

        for (int i = 0; i < mActivityAwardTempl.Count; i++)
        {
            if (mActivityAwardTempl[i] != null && mActivityAwardTempl[i].id == id)
            {
                return mActivityAwardTempl[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search that returns the first batch award with this id, or null.
    /// </summary>
    public UIDataBatchAward GetUIDataBatchAwardByID(int id)
    {
        for (int i = 0; i < mBatchAward.Count; ++i)
        {
            if (null != mBatchAward[i] && mBatchAward[i].id == id)
                return mBatchAward[i];
        }
        return null;
    }

    public UEWelfareActivity GetActivityByID(int activityID)
    {
        UEWelfareActivity activity;
        mActivityDic.TryGetValue(activityID, out activity);
        return activity;
    }
    //活动的数据
    //对应到C#代码中则是WelfareActivityData，其中包括了活动的ID(对应到WelfareActivityData的id字段)和福利ID(对应到WelfareActivityData的groupAward字段)
    //对应到配置表中则是UIDataWelfareV2表中，其中活动ID为active_id，福利ID为award_active_id
    //可以看到，实际的工作中，福利ID表示的是大活动的子项，例如根据一个活动“偷菜”，下面有三个子项，这三个子项有福利ID
    //但除此之外，策划还会在以活动为单位配置另外的奖励信息，以进步一把奖励玩家
    public void OnReceiveServerData(bool loadAll, UEWelfareActivity.ServerDataInfo[] infos, bool isFromGS)
    {
        //如果为玩家拉取信息时
        if (loadAll)
        {
            // A full load rebuilds the data for every activity fed by the same source. Each one is
            // cleared first and then given the first info whose tid matches its id. For example, a
            // full GS load carrying tids 2 and 3 leaves a GS-fed activity 5 with null data.
            // Activities fed by the other source are not touched.
            if (null != mActivityLst)
            {
                for (int i = 0; i < mActivityLst.Count; i++)
                {
                    if (mActivityLst[i].IsServerDataFormGS() == isFromGS)
                    {
                        mActivityLst[i].SetServerData(null);
                        for (int j = 0; j < infos.Length; j++)
                        {
                            if (null != mActivityLst[i] && null != infos[j] && mActivityLst[i].GetID() == infos[j].tid)
                            {
                                mActivityLst[i].SetServerData(infos[j]);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // A partial load updates only the listed activities. An info for an activity fed by
            // the other source is skipped silently, while an unknown tid is logged.
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i] != null)
                {
                    UEWelfareActivity activity = GetActivityByID((int)infos[i].tid);
                    if (activity != null)
                    {
                        if (activity.IsServerDataFormGS() == isFromGS)
                        {
                            activity.SetServerData(infos[i]);
                        }
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("activity == null, id == " + infos[i].tid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Candidates must be table activities that meet the push condition, with a priority above 0,
    /// or above the last pushed activity's priority if that one still qualifies. Ties at the
    /// highest priority are kept. Example: the last pushed activity at 2 still qualifies and
    /// candidates sit at 3, 5 and 5, so the two 5s remain and one is chosen at random. If no
    /// candidate beats 2, the last pushed activity is returned again.
    /// </summary>
    public UEWelfareActivity GetCurPushActivity()
    {
        UEWelfareActivity activityRes = null;
        mAllPushActivitys.Clear();
        if (mUIDataWelfares != null)
        {
            int nMinPriority = 0;
            if (null != mLastPushActivity && mLastPushActivity.MeetPushCondition())
            {
                nMinPriority = mLastPushActivity.GetPushPriority();
                mAllPushActivitys.Add(mLastPushActivity);
            }
            int nMaxPriority = -1;
            for (int i = 0; i < mUIDataWelfares.Count; i++)
            {
                UEWelfareActivity tmpAct;
                if (mActivityDic.TryGetValue(mUIDataWelfares[i].active_id, out tmpAct) &&
                    null != tmpAct &&
                    tmpAct.GetPushPriority() > nMinPriority &&
                    tmpAct.MeetPushCondition())
                {
                    if (tmpAct.GetPushPriority() > nMaxPriority)
                    {
                        // mAllPushActivitys is cleared at the start of each call, keeping only a
                        // still-qualifying last pushed activity, and again whenever a higher
                        // priority is found.
                        mAllPushActivitys.Clear();
                        mAllPushActivitys.Add(tmpAct);
                        nMaxPriority = tmpAct.GetPushPriority();
                    }
                    else if (tmpAct.GetPushPriority() == nMaxPriority)
                    {
                        mAllPushActivitys.Add(tmpAct);
                    }
                }
            }
        }
        //如果有两个规则相同，按照优先级，随机弹出窗口
        if (null != mAllPushActivitys && mAllPushActivitys.Count > 0)
        {
            if (mAllPushActivitys.Count == 1 && null != mAllPushActivitys[0])
            {
                activityRes = mAllPushActivitys[0];
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so the index always
                // falls inside the list.
                int tmpIndex = UnityEngine.Random.Range(0, mAllPushActivitys.Count);
                if (tmpIndex >= 0 && tmpIndex < mAllPushActivitys.Count && null != mAllPushActivitys[tmpIndex])
                {
                    activityRes = mAllPushActivitys[tmpIndex];
                }
            }
        }
        // Stored even when null, so a null result drops the bar back to 0 on the next call.
        mLastPushActivity = activityRes;
        return activityRes;
    }

    /// <summary>
    /// Does nothing until Init has created the counter.
    /// </summary>
    public void Tick(uint delTime)
    {
        if(null != mSlowTickCounter)
        {
            mSlowTickCounter.IncCounter(delTime);
            if(mSlowTickCounter.IsFull())
            {
                // The counter is reset before the check, so the next check comes one full period
                // later whether or not the red point was shown.
                mSlowTickCounter.Reset(false);

                if(CheckNewActivity())
                {
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, true);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any activity reports a new mark.
    /// </summary>
    private bool CheckNewActivity()
    {
        if (null != mActivityLst)
        {
            for (int i = 0; i < mActivityLst.Count; i++)
            {
                if (null != mActivityLst[i] && mActivityLst[i].CheckNewMark())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any activity other than the seven-day one and the two sign-in kinds has an award
    /// waiting to be claimed.
    /// </summary>
    public bool CheckYellowActivity()
    {
        if (null != mActivityLst)
        {
            for (int i = 0; i < mActivityLst.Count; i++)
            {
                if (null != mActivityLst[i])
                {
                    //有些活动不存在领取奖励一说（比如7日签到和签到等），因此这些活动不在此函数的计算之内
                    if (mActivityLst[i].GetID() == UEWelfare.UEWelfareDef.ACTIVITY_ID_SEVEN_DAYS || mActivityLst[i].GetCondition() == UEWelfare.WelfareCondition.COND_SIGN_IN || mActivityLst[i].GetCondition() == UEWelfare.WelfareCondition.COND_ACC_SIGN_IN)
                    {
                        continue;
                    }

                    if (mActivityLst[i].HasUngetedAward()) //有可领取的奖励
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any activity other than the two sign-in kinds is time limited; unlike the check
    /// above, the seven-day activity is included.
    /// </summary>
    public bool CheckTimeLimitActivity()
    {
        if (null != mActivityLst)
        {
            for (int i = 0; i < mActivityLst.Count; i++)
            {
                if (null != mActivityLst[i])
                {
                    //有些活动不存在领取奖励一说（比如7日签到和签到等),this activity has no limit.
                    if (mActivityLst[i].GetCondition() == UEWelfare.WelfareCondition.COND_SIGN_IN || mActivityLst[i].GetCondition() == UEWelfare.WelfareCondition.COND_ACC_SIGN_IN )
                    {
                        continue;
                    }
                    if (mActivityLst[i].IsTimeLimit())
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
