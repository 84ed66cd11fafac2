/*
 * Keeps the client-side lucky draw state and checks a draw request before sending it to the game
 * server. GetLotteryConf picks the config for each fund, and the preview, level, cost and icon
 * helpers all read from it. Two counters track free-draw cooldowns for the MONEY and CASH funds,
 * and Tick advances them. On_GSCmd_LuckyDrawResult resets those counters and the free-draw counts
 * from each reply, stores the drawn items and tells the lottery dialog to show them.
 * RequestLuckyDraw records the last fund and draw type, and RequestDrawAgain and GetAgainCost
 * reuse them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端抽奖逻辑 interface 和 data
/// </summary>
public class UELottery
{
    /// <summary>
    /// Picks which config and which payment path a draw uses. The int value is sent in CmdLuckyDraw
    /// and compared with cmd.fund_type in the result handler. COUNT has no case in GetLotteryConf.
    /// </summary>
    public enum FUND_TYPE
    {
        MONEY = 0,
        CASH = 1,
        JUSTICE = 2,
        HONOR = 3,
        COUNT = 4
    }

    /// <summary>
    /// ONE_TIME reads cost_one_time and checks pack room with 1,1,1. TEN_TIME reads cost_ten_time
    /// and checks with 3,3,3.
    /// </summary>
    public enum DRAW_TYPE
    {
        ONE_TIME = 0,
        TEN_TIME = 1
    }

    /// <summary>
    /// Negative cost_id values in a config that mean the price is paid in currency.
    /// RequestLuckyDraw treats a cost_id of zero or more as an item id to count in the pack.
    /// </summary>
    public enum COST_ID
    {
        CASH = -1,
        MONEY = -2
    }

    /// <summary>
    /// Pairs a servant with a count and the raw result item it came from. Instances are held in
    /// WaitShowServant.
    /// </summary>
    public class ServantAwardInfo
    {
        //服务器端 servant_item 结构，是服务器端默认属性初始化后的值
        public UEHostServant.ServantItem Servant;
        public int Count;
        //Item 中包含了passive_skill_level
        public UEGSS2CLuckyDrawResult.Item Item;
    }
    
    /// <summary>
    /// One chat line plus an optional linked item, posted to world chat by ShowResultChatInfo.
    /// </summary>
    public class LotteryResultChatInfo
    {
        public string Msg;
        public UEIvtrItem Item;
    }

    public List<ServantAwardInfo> WaitShowServant = new List<ServantAwardInfo>();

    /// <summary>
    /// Pending chat lines. ShowResultChatInfo posts and empties them, and ClearResultChatInfo drops
    /// them without posting.
    /// </summary>
    public List<LotteryResultChatInfo> ResultChatInfos = new List<LotteryResultChatInfo>();

    /// <summary>
    /// The setter takes seconds and stores the counter period in milliseconds, so 300 becomes
    /// 300000. It then resets the counter, which restarts the cooldown on every assignment.
    /// </summary>
    public int MoneyCoolTime
    {
        get { return mMoneyCoolTime; }
        set
        {
            mMoneyCoolTime = value;
            mMoneyCounter.period = (uint) (mMoneyCoolTime * 1000);
            mMoneyCounter.Reset(false);
        }
    }

    private int mMoneyCoolTime;

    /// <summary>
    /// Same as MoneyCoolTime, but drives the cash counter.
    /// </summary>
    public int CashCoolTime
    {
        get { return mCashCoolTime; }
        set
        {
            mCashCoolTime = value;
            mCashCounter.period = (uint) (mCashCoolTime * 1000);
            mCashCounter.Reset(false);
        }
    }

    private int mCashCoolTime;

    /// <summary>
    /// Free single draws left for MONEY, overwritten from free_single_draw_times on every money
    /// result.
    /// </summary>
    public ushort MoneyLeftTimes;

    /// <summary>
    /// Written by the result handler for every reply whose fund_type is not MONEY.
    /// </summary>
    public ushort CashLeftTimes;

    /// <summary>
    /// Items from the latest draw result, replaced on each reply. GetItemIndex searches this array.
    /// </summary>
    public UEGSS2CLuckyDrawResult.Item[] ResultItems;

    /// <summary>
    /// Set by RequestLuckyDraw only after every check passes, just before the command or the
    /// confirm box.
    /// </summary>
    private FUND_TYPE mLastDrawFundType;

    private DRAW_TYPE mLastDrawType;

    /// <summary>
    /// Returns null for COUNT or any unlisted value. Callers treat null as a missing config.
    /// </summary>
    public LOTTERY_CONFIG GetLotteryConf(FUND_TYPE fundType)
    {
        LOTTERY_CONFIG ret = null;
        switch (fundType)
        {
            case FUND_TYPE.MONEY:
                ret = UEDataUtil.GetMoneyLotteryConfig();
                break;
            case FUND_TYPE.CASH:
                ret = UEDataUtil.GetDiamondLotteryConfig();
                break;
            case FUND_TYPE.JUSTICE:
                ret = UEDataUtil.GetJusticeLotteryConfig();
                break;
            case FUND_TYPE.HONOR:
                ret = UEDataUtil.GetHonorLotteryConfig();
                break;
        }
        return ret;
    }

    //classic: 显示抽取奖励的列表
    //desc: 显示抽奖预览，抽出来的10个物品中只有前四个是被预览的
    public List<LOTTERY_CONFIG.Award> GetLotteryAwardShow(FUND_TYPE fundType, int num = 4)
    {
        // Takes the first num awards in config order. If the config has fewer than num awards, the
        // result is empty, not partial: num 4 with 3 awards gives 0 entries.
        List<LOTTERY_CONFIG.Award> ret = new List<LOTTERY_CONFIG.Award>();
        LOTTERY_CONFIG cfg = GetLotteryConf(fundType);
        if (cfg != null && cfg.awards != null && cfg.awards.Length >= num)
        {
            for (int i = 0; i < num; i++)
            {
                ret.Add(cfg.awards[i]);
            }
        }

        return ret;
    }

    public int GetRequireLevel(FUND_TYPE fundType)
    {
        // A missing config yields 0, so CheckPlayerLevel then passes any host player.
        LOTTERY_CONFIG cfg = GetLotteryConf(fundType);
        if (cfg != null)
        {
            return cfg.require_level;
        }

        return 0;
    }

    public bool CheckPlayerLevel(FUND_TYPE fundType)
    {
        // Returns false when there is no host player.
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level >= GetRequireLevel(fundType))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds deltaTime to both counters. Their periods are in milliseconds (seconds times 1000), so
    /// deltaTime has to be in milliseconds for cooldowns to end on time.
    /// </summary>
    public void Tick(uint deltaTime)
    {
        if (mMoneyCounter != null)
        {
            mMoneyCounter.IncCounter(deltaTime);
        }

        if (mCashCounter != null)
        {
            mCashCounter.IncCounter(deltaTime);
        }
    }

    public bool CanFreeLottery()
    {
        // JUSTICE and HONOR never count here. Only a money or cash free draw, together with that
        // fund's level requirement, makes this true.
        if (((IsMoneyFree() && CheckPlayerLevel(FUND_TYPE.MONEY)) || (IsCashFree() && CheckPlayerLevel(FUND_TYPE.CASH))))
        {
            return true;
        }

        return false;
    }

    public bool IsMoneyFree()
    {
        // Needs both a remaining free count and a finished cooldown.
        return ((MoneyLeftTimes > 0) && !IsMoneyCoolingDown());
    }

    public bool IsMoneyCoolingDown()
    {
        // While the counter is not yet full, the cooldown is still running.
        return !mMoneyCounter.IsFull();
    }

    public bool IsCashFree()
    {
        return ((CashLeftTimes > 0) && !IsCashCoolingDown());
    }

    public bool IsCashCoolingDown()
    {
        return !mCashCounter.IsFull();
    }

    public int GetMoneyLeftSecond()
    {
        // Divides the remaining milliseconds by 1000 with integer division, so the result rounds
        // down. Example: period 300000 and counter 120500 give 179500 / 1000 = 179. Returns 0 once
        // the cooldown has ended.
        return IsMoneyCoolingDown() ? (int) ((mMoneyCounter.period - mMoneyCounter.counter) / 1000) : 0;
    }

    public int GetCashLeftSecond()
    {
        // Cash version of GetMoneyLeftSecond, using the same rounding.
        return IsCashCoolingDown() ? (int) ((mCashCounter.period - mCashCounter.counter) / 1000) : 0;
    }

    /// <summary>
    /// 请求抽奖
    /// </summary>
    public bool RequestLuckyDraw(FUND_TYPE fundType, DRAW_TYPE drawType)
    {
        //背包满了，不可抽奖
        if (drawType == DRAW_TYPE.ONE_TIME)
        {
            // A missing pack set or too little room stops the draw before any cost is checked.
            if (UEGlobal.GetHostPackSet() == null || !UEGlobal.GetHostPackSet().CheckPackRoom(1, 1, 1, true))
            {
                return false;
            }
        }
        else
        {
            if (UEGlobal.GetHostPackSet() == null || !UEGlobal.GetHostPackSet().CheckPackRoom(3, 3, 3, true))
            {
                return false;
            }
        }

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return false;
        }

        // GetCost returns -1 when the config is missing. isCashPay becomes true only when real
        // cash will be charged, and it decides whether a confirm box can appear.
        int cost = GetCost(fundType, drawType);
        long cash = 0;
        bool isCashPay = false;

        //检测 pay condition 货币系统/非货币系统
        if (fundType == FUND_TYPE.MONEY)
        {
            // A free money single draw goes ahead even if the player cannot afford cost. Ten draws
            // always need the money.
            if (drawType == DRAW_TYPE.ONE_TIME)
            {
                if (!IsMoneyFree() && !hostTreasure.CheckMoney(cost))
                {
                    return false;
                }
            }
            else
            {
                if (!hostTreasure.CheckMoney(cost))
                {
                    return false;
                }
            }
        }
        else if (fundType == FUND_TYPE.CASH)
        {
            if (drawType == DRAW_TYPE.ONE_TIME)
            {
                // A free cash single draw skips the cash check and leaves isCashPay false, so no
                // confirm box is shown.
                if (!IsCashFree())
                {
                    if (!hostTreasure.CheckCash(cost, ref cash))
                    {
                        return false;
                    }

                    isCashPay = true;
                }
            }
            else
            {
                if (!hostTreasure.CheckCash(cost, ref cash))
                {
                    return false;
                }

                isCashPay = true;
            }
        }
        else if (fundType == FUND_TYPE.JUSTICE || fundType == FUND_TYPE.HONOR)
        {
            // JUSTICE and HONOR are priced through cost_id. A value of zero or more is an item
            // whose held count is compared with cost_one_time, whatever the draw type. -1 means
            // cash and -2 means money.
            LOTTERY_CONFIG cfg = GetLotteryConf(fundType);
            if (cfg == null)
            {
                return false;
            }

            if (cfg.cost_id >= 0)
            {
                int itemNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint) cfg.cost_id, true) : 0;
                if (itemNum < cfg.cost_one_time)
                {
                    // This branch shows its own notify before returning false.
                    UEGlobal.ShowNotify(UEGlobal.GetString("LOTTERY_LESS_ITEM"), DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
            else if (cfg.cost_id == (int) COST_ID.CASH)
            {
                if (!hostTreasure.CheckCash(cost, ref cash))
                {
                    return false;
                }

                isCashPay = true;
            }
            else if (cfg.cost_id == (int) COST_ID.MONEY)
            {
                if (!hostTreasure.CheckMoney(cost))
                {
                    return false;
                }
            }
        }

        //send GS command
        mLastDrawFundType = fundType;
        // Recorded before sending, so RequestDrawAgain and GetAgainCost repeat this draw even if
        // the player cancels the confirm box.
        mLastDrawType = drawType;

        // If the double-check switch is on, a cash payment opens an OK/Cancel box. Fund and draw
        // type travel as info1 and info2, and the command is sent only on OK. The method returns
        // true in both paths.
        if (isCashPay && UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            ///消息弹窗
            string msg = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_LOTTERY"), cost);
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
                                                                                  {
                                                                                      if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
                                                                                      {
                                                                                          UEC2SCmd.CmdLuckyDraw((int) info1, (int) info2);
                                                                                      }
                                                                                  }
                , (int) fundType, (int) drawType);
        }
        else
        {
            UEC2SCmd.CmdLuckyDraw((int) fundType, (int) drawType);
        }

        return true;
    }

    /// <summary>
    /// 再来一次抽奖
    /// </summary>
    public bool RequestDrawAgain()
    {
        // Calls through the global lottery instance and runs the full check again with the
        // recorded types.
        return UEGlobal.GetLottery().RequestLuckyDraw(mLastDrawFundType, mLastDrawType);
    }

    public FUND_TYPE GetLastFunType()
    {
        return mLastDrawFundType;
    }

    public DRAW_TYPE GetLastDrawType()
    {
        return mLastDrawType;
    }

    /// <summary>
    /// Cash and money have fixed icon names. Any other cost_id is cast to uint and used to create
    /// an item, whose icon is read. Returns null when there is no config or no item.
    /// </summary>
    public string GetCostItemIcon(FUND_TYPE fundType, DRAW_TYPE drawType)
    {
        LOTTERY_CONFIG conf = GetLotteryConf(fundType);
        if (conf != null)
        {
            if (conf.cost_id == (int) COST_ID.CASH)
            {
                return "common_ico_diamond_blue";
            }
            else if (conf.cost_id == (int) COST_ID.MONEY)
            {
                return "common_ico_gold";
            }
            else
            {
                UEIvtrItem item = UEIvtrItem.CreateItem((uint) conf.cost_id);
                if (item != null)
                {
                    return item.GetIconName();
                }
            }
        }

        return null;
    }

    public int GetCost(FUND_TYPE fundType, DRAW_TYPE drawType)
    {
        // -1 means the config is missing.
        LOTTERY_CONFIG conf = GetLotteryConf(fundType);
        if (conf != null)
        {
            if (drawType == DRAW_TYPE.ONE_TIME)
            {
                return conf.cost_one_time;
            }
            else
            {
                return conf.cost_ten_time;
            }
        }

        return -1;
    }

    public int GetAgainCost()
    {
        return GetCost(mLastDrawFundType, mLastDrawType);
    }

    public void On_GSCmd_LuckyDrawResult(UEGSS2CLuckyDrawResult cmd)
    {
        // next_free_timestamp goes straight into the cool time setter, which treats it as seconds
        // and restarts the counter. Any fund_type other than MONEY updates the cash state.
        if (cmd.fund_type == (int) FUND_TYPE.MONEY)
        {
            MoneyCoolTime = cmd.next_free_timestamp;
            MoneyLeftTimes = cmd.free_single_draw_times;
        }
        else
        {
            CashCoolTime = cmd.next_free_timestamp;
            CashLeftTimes = cmd.free_single_draw_times;
        }

        // Stored before the dialog is told to show, so the dialog can read the new items.
        ResultItems = cmd.items;

        DlgLottery dlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlg != null)
        {
            dlg.ShowLotteryResult();
        }
    }

    public int GetMoneyFreeMaxTimes()
    {
        // Daily free count from the special config, or -1 when that config is absent.
        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg != null)
        {
            return (int) cfg.free_lottery_perday;
        }

        return -1;
    }

    public int GetItemIndex(UEGSS2CLuckyDrawResult.Item award)
    {
        // Matches count, id and index together and returns the first matching position. Returns -1
        // for a null award, no results or no match.
        if (award == null)
        {
            return -1;
        }

        if (ResultItems != null)
        {
            for (int i = 0; i < ResultItems.Length; i++)
            {
                if (award.count == ResultItems[i].count && award.id == ResultItems[i].id && award.index == ResultItems[i].index)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    public void ShowResultChatInfo()
    {
        // Posts each pending line to the world channel in order, with its item attached, then
        // empties the list so no line is posted twice.
        for (int i = 0; i < ResultChatInfos.Count; i++)
        {
            UEGlobal.AddChatMessage(ResultChatInfos[i].Msg, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, ResultChatInfos[i].Item);
        }

        ResultChatInfos.Clear();
    }

    public void ClearResultChatInfo()
    {
        ResultChatInfos.Clear();
    }

    /// <summary>
    /// Both counters are created with the object, so the cool time setters and cooldown checks use
    /// them directly.
    /// </summary>
    protected UECounter mMoneyCounter = new UECounter();

    protected UECounter mCashCounter = new UECounter();

    public enum ResultType
    {
        IvtrItem,
        Servant,
        Money,
        BindCash,
    }
}
