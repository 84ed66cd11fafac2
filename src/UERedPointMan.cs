/*
 * Collects every red-point indicator into one list and, at most once per TICK_INTERVAL, turns
 * their results into show/hide calls on dialog buttons. The constructor first registers the types
 * keyed by RedPointNewType, copies them into the shared list, and then appends the remaining point
 * objects. Each Tick rebuilds a per-button state table from scratch. Every point reports its
 * buttons, whether it should show, and its RedPointType. SetBtns merges these per button, and
 * every collected button then gets exactly one ShowRedPoint call. ShowNewRedPoint lets outside
 * code flip a keyed point directly.
 */
using System.Collections.Generic;

/// <summary>
/// 红点管理器
/// </summary>
public class UERedPointMan
{

    /// <summary>
    /// 红点更新间隔ms
    /// </summary>
    public const uint TICK_INTERVAL = 800;


    /// <summary>
    /// Keys for mNewPointDic; AddNewRedPoints registers each value exactly once, and
    /// ShowNewRedPoint looks them up.
    /// </summary>
    public enum RedPointNewType
    {
        Title = 0,//称号系统
        LeagueApply=1,//工会处理
        Activity = 2,//主界面中活动系统小红点
        FeederTask = 3,//委托任务
        Welfare=4,//主界面福利中心红点
        Battle=5,//军团战
        ChaosWar=6,//混沌战场
        Sacrifice=7,//献祭
        RandomShop=8,//随机商店
    }


    //红点列表
    private List<UERedPointBase> mPoints = null;
    //按钮的状态
    private class BtnState
    {
        public bool isShow = false;//是否显示
        public DlgButton.RedPointType redPointType = DlgButton.RedPointType.Red;//红点类型
    }
    //按钮列表
    private Dictionary<DlgButton, BtnState> mBtnDic = null;
    //上次刷新时间
    private uint mLastTickTime = 0;
    //新的红点
    private Dictionary<RedPointNewType, UERedPointNewBase> mNewPointDic = null;

    //构造函数
    public UERedPointMan()
    {
        // Both collections must exist before the Add helpers run; AddOtherRedPoints returns
        // without adding anything while mPoints is null.
        mBtnDic = new Dictionary<DlgButton, BtnState>();
        mPoints = new List<UERedPointBase>();

        //新红点添加
        mNewPointDic = new Dictionary<RedPointNewType, UERedPointNewBase>();
        // The keyed points are registered first and then copied into mPoints, so Tick polls them
        // like any other point. Registering the same key twice would make Dictionary.Add throw
        // ArgumentException.
        AddNewRedPoints();
        foreach (var item in mNewPointDic)
        {
            mPoints.Add(item.Value);
        }

       

       

        //旧系统
        AddOtherRedPoints();
    }

    /// <summary>
    /// Each entry here is also a UERedPointBase, since the constructor stores it in mPoints.
    /// </summary>
    void AddNewRedPoints()
    {
        //称号系统
        mNewPointDic.Add(RedPointNewType.Title, new UERedPointTitle());
        //工会审核
        mNewPointDic.Add(RedPointNewType.LeagueApply, new UERedPointNewLeagueApply());
        //活动
        mNewPointDic.Add(RedPointNewType.Activity, new UERedPointNewActivity());
        //委托任务
        mNewPointDic.Add(RedPointNewType.FeederTask, new UERedPointNewFeederTask());
        mNewPointDic.Add(RedPointNewType.Welfare, new UERedPointNewWelfare());
        //军团战
        mNewPointDic.Add(RedPointNewType.Battle, new UERedPointNewBattle());
        //混沌战场
        mNewPointDic.Add(RedPointNewType.ChaosWar, new UERedPointNewChaosWar());
        //献祭
        mNewPointDic.Add(RedPointNewType.Sacrifice, new UERedPointNewSacrifice());

        //随机商店
        mNewPointDic.Add(RedPointNewType.RandomShop, new UERedPointNewRandomShop());
    }

    /// <summary>
    /// Unkeyed points are only reachable through mPoints; no outside call can address them
    /// individually.
    /// </summary>
    void AddOtherRedPoints()
    {
        if (mPoints == null)
        {
            return;
        }

        //免费转动
        mPoints.Add(new UERedPointFreeLottery());

        //符文
        mPoints.Add(new UERedPointSkillRune());

        //技能-仆从激活
        mPoints.Add(new UERedPointActiveServant());

        //皮肤解锁
        mPoints.Add(new UERedPointUnlockSkin());

        //时装皮肤解锁
        mPoints.Add(new UERedPointUnlockFashion());

        //闪烁效果解锁-幻境
        mPoints.Add(new UERedPointUnlockFlash());

        //成就
        mPoints.Add(new UERedPointFinishedAchievement());

        //被动技能
        mPoints.Add(new UERedPointSkillPassive());

        //装备合成
        mPoints.Add(new UERedPointEquipCompose());

        //装备强化
        mPoints.Add(new UERedPointReinforce());

        //仆从技能激活
        mPoints.Add(new UERedPointServantSkillActive());

        //签到
        mPoints.Add(new UERedPointSignIn());

        //坐骑
        mPoints.Add(new UeRedPointMount());

        //委托任务
        mPoints.Add(new UERedPointFeederTaskGetAward());

        //竞技
        mPoints.Add(new UERedPointArena3V3());

        //竞技场离线
        mPoints.Add(new UERedPointAreanOffLineSettlement());
        //帮派活动
        mPoints.Add(new UERedPointLeagueActivity());

        //七日任务
        mPoints.Add(new UERedPointSevenDays());

        //福利中心其他红点检测
        mPoints.Add(new UERedPointWelfareOther());

        //拍卖行
        mPoints.Add(new UERedPointAuctionSell());

        //冒险，摄政王，钻石升级
        mPoints.Add(new UERedPointUpgradeAdventrueGold());

        //冒险，摄政王，普通升级
        mPoints.Add(new UERedPointUpgradeAdventrueNormal());

        //坐骑
        mPoints.Add(new UERedPointMountUpgrade());

        //翅膀
        mPoints.Add(new UERedPointWingUpgrade());

        //翅膀
        mPoints.Add(new UERedPointWing());

        //限时活动.
        mPoints.Add(new UERedPointTimeLimtiActivity());

        //每日任务
        mPoints.Add(new UERedPointDailyTask());

        //VIP礼包
        mPoints.Add(new UERedPointVipGift());

        //Unlocked缚灵格
        mPoints.Add(new UERedPointServantSummonSlot());

        //装备宝石
        mPoints.Add(new UERedPointGemInlay());

        //仆从升级
        mPoints.Add(new UERedPointServantUpgradeLevel());

        //技能洗练
        mPoints.Add(new UERedPointSkillBlood());

        //献祭
        mPoints.Add(new UERedPointSacrifice());

        //军团每周任务
        mPoints.Add(new UERedPointWeeklyTask());
    }

    /// <summary>
    /// 每帧刷新
    /// </summary>
    /// <param name="deltime"></param>
    public void Tick(uint deltime)
    {

        // mLastTickTime starts at 0, so the first pass runs once the clock passes 800. With last =
        // 1000, a call at 1800 gives 800 ≤ 800 and is skipped, while a call at 1801 runs.
        if (UETimeUtil.GetMilliSecond() - mLastTickTime <= TICK_INTERVAL)
        {
            return;
        }
        mLastTickTime = UETimeUtil.GetMilliSecond();

        //building.
        if (mPoints != null)
        {
            // The table is rebuilt every pass. A button that no point reports this time gets no
            // ShowRedPoint call and keeps whatever it last displayed.
            mBtnDic.Clear();
            for (int i = 0; i < mPoints.Count; i++)
            {
                if (mPoints[i] == null)
                {
                    continue;
                }
                List<DlgButton> btns = mPoints[i].GetRedPointBtns();
                // Points with no buttons are skipped before CanShow is evaluated, so their
                // condition checks cost nothing.
                if (btns == null || btns.Count <= 0)
                {
                    continue;
                }
                // The same button can be reported by many points, for example a main-menu button;
                // SetBtns decides the combined state.
                SetBtns(btns, mPoints[i].CanShow(), mPoints[i].GetRedPointType());
            }
            //set.
            foreach (var item in mBtnDic)
            {
                // Only after all points are merged is each button updated once, so its final look
                // never flickers between points within a pass.
                if (item.Key != null)
                {
                    item.Key.ShowRedPoint(item.Value.isShow, item.Value.redPointType);
                }
            }
        }
    }

    /// <summary>
    /// Merge rule: the first point that names a button sets its state, even when hidden. A later
    /// hidden point changes nothing. A later shown point turns the button on, and among shown
    /// points the greater RedPointType value wins. If any point shows, the result is shown with the
    /// maximum type among showing points, whatever the order; if none shows, the first reporter's
    /// type is kept.
    /// </summary>
    private void SetBtns(List<DlgButton> btns, bool isShow, DlgButton.RedPointType type)
    {
        for (int i = 0; i < btns.Count; i++)
        {
            if (btns[i] == null)
            {
                continue;
            }

            BtnState state;
            //exist.
            if (mBtnDic.TryGetValue(btns[i], out state))
            {
                // A hiding point never clears a state another point has set to shown.
                if (isShow)
                {
                    //if old was show.
                    if (state.isShow)
                    {
                        //change if the level is lower.
                        if (type > state.redPointType)
                        {
                            // Both points want the button on, so the greater enum value wins.
                            state.redPointType = type;
                        }
                    }
                    else
                    {
                        // The previous reporter hid the button, so its type is discarded in favour
                        // of this showing point's type.
                        state.redPointType = type;
                    }
                    state.isShow = true;
                }
            }
            else
            {
                // The first sighting records this point's values as given, including isShow =
                // false.
                state = new BtnState();
                state.isShow = isShow;
                state.redPointType = type;
                mBtnDic.Add(btns[i], state);
            }
        }
    }

    /// <summary>
    /// 控制各个类型的红点是否需要显示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isShow"></param>
    public void ShowNewRedPoint(RedPointNewType type, bool isShow)
    {
        UERedPointNewBase value;
        // A type with no registered entry is silently ignored.
        if (mNewPointDic != null && mNewPointDic.TryGetValue(type, out value))
        {
            value.ShowRedPoint(isShow);
        }
    }

}
