/*
 * Drives the lottery panel. On init it wires the six draw buttons to UELottery.RequestLuckyDraw,
 * each with its own fund type and draw count, and fills two preview grids with the first ShowNum
 * awards of the JUSTICE and HONOR fund types. It also starts loading the listed UI effects with
 * the draw buttons disabled, and re-enables them once AddEffectCallback has counted a load for
 * every entry. Each Tick re-reads the free-draw and cooldown state from the lottery object to
 * toggle containers, red points and countdown labels, and hides a "limit reached" tip once its
 * counter fires. ShowLotteryResult hides the 2D widgets, plays the prize effect and opens
 * DlgLotteryResult after ShowResultDlgTime seconds; ShowAll(true) brings the panel back and resets
 * the 3D effect roots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DlgLottery : Dlg3DPanel
{
    // Drawcall合并需要控制的2D panel
    public GameObject[] Dlg2DWidgets;

    public UILabel CoolTimeMoney;
    public UILabel CoolTimeCash;

    public UILabel LeftTimes;   // 剩余免费次数

    // 水晶 招募
    public DlgButton MoneyOneDrawBtn;
    public UILabel MoneyOneDrawCost;    // 1次招募消耗
    public DlgButton MoneyTenDrawBtn;
    public UILabel MoneyTenDrawCost;    // 10次招募消耗

    // 元宝招募
    public DlgButton DiamondOneDrawBtn;
    public UILabel DiamondOneDrawCost;   // 1次招募消耗
    public DlgButton DiamondTenDrawBtn;
    public UILabel DiamondTenDrawCost;   // 10次招募消耗

    // 正义招募
    public DlgButton JusticeOneBtn;
    public UILabel JusticeOneCost;       // 单次招募消耗

    public GameObject JusticeTip;        // 次数达到上限不能招募提示

    // 荣耀招募
    public DlgButton HonorOneBtn;
    public UILabel HonorOneCost;         // 单次招募消耗

    public GameObject HonorTip;          // 次数达到上限不能招募提示


    // 态容器
    public DlgContainer MoneyFreeRoot;      // 水晶免费招募动态容器
    public DlgContainer MoneyNotFreeRoot;   // 水晶非免费招募动态容器

    public DlgContainer CashFreeRoot;       // 元宝免费招募动态容器
    public DlgContainer CashNotFreeRoot;    // 元宝非免费招募动态容器

    /// <summary>
    /// Shown by Tick when the money cooldown is not running or no free times are left; the NotOver
    /// root gets the opposite value.
    /// </summary>
    public DlgContainer MoneyFreeOverRoot;      // 免费cooldown结束动态容器
    public DlgContainer MoneyFreeNotOverRoot;   // 免费cooldown没结束动态容器

    // 特效容器
    public DlgContainer NormalEffectRoot;
    /// <summary>
    /// Each root below is paired with a path in OnInit; a root left null is skipped when effects
    /// are loaded.
    /// </summary>
    public Transform EffectRootNormal;          // 普通投注效果特效根节点
    public Transform EffectRootBall;            // 球特效根节点
    public Transform EffectRootPrize;           // 出奖特效根节点
    public Transform EffectRootBtnMoneyOne;     // 水晶免费招募次数招募按钮特效根节点
    public Transform EffectRootBtnMoneyTen;     // 水晶10次招募按钮特效根节点
    public Transform EffectRootBtnCashOne;      // 元宝招募按钮特效根节点
    public Transform EffectRootBtnCashTen;      // 元宝10次招募按钮特效根节点
    public Transform EffectRootBtnMoneyOneFree;      // 水晶免费招募时间招募按钮特效根节点
    public Transform EffectRootBtnCashOneFree; // 元宝免费招募特效根节点

    /// <summary>
    /// Each grid gets ShowNum cells, and its create and select callbacks index into the award list
    /// for the matching fund type.
    /// </summary>
    public DlgGridView JusticeGirdView;         // 正义招募抽奖预览
    public DlgGridView HonorGirdView;           // 荣耀招募抽奖预览

    // 动态加载容器所用
    public string EffectPathNormal = "Effect&UI&Prefabs&UI_10LianChou_FaZhen";
    public string EffectPathNormal1 = "Effect&UI&Prefabs&UI_10LianChou_BeiJing";
    public string EffectPathBall = "Effect&UI&Prefabs&UI_10LianChou_Qiu";
    public string EffectPathPrize = "Effect&UI&Prefabs&UI_10LianChou_Qiu";
    /// <summary>
    /// Delay used by the ShowResultDlg coroutine before DlgLotteryResult is opened.
    /// </summary>
    public float ShowResultDlgTime = 3.0f;     // 过多少秒后显示结果dlg
    public float BallDisapperTime = 1.0f;       // 球消失时间
    /// <summary>
    /// Pairs an effect resource path with the node it is attached under, so OnInit can load all
    /// effects in one loop.
    /// </summary>
    struct EffectInfo
    {
        public Transform node;

        public string path;

        public EffectInfo(string path, Transform node)
        {
            this.node = node;
            this.path = path;
        }
    }

    //  按钮特效
    public string EffectPathBtnNormal = "Effect&UI&Prefabs&UI_10LianChou_AnNiu_2";
    /// <summary>
    /// The free-style button effect is used for both cash buttons and the cash free button; the
    /// normal style goes to the three money buttons.
    /// </summary>
    public string EffectPathBtnFree = "Effect&UI&Prefabs&UI_10LianChou_AnNiu_1";

    /// <summary>
    /// Incremented by AddEffectCallback; the draw buttons come back on only when it equals
    /// mEffectInfos.Count.
    /// </summary>
    private int mAddEffectCount = 0;
    private List<EffectInfo> mEffectInfos;
    // 抽奖预览显示个数
    public int ShowNum = 4;

    // 客户端与服务器约定的写死的跳转到fundLottery的linkId
    public int MINIONLINK = 150;

    /// <summary>
    /// While true, Tick advances mJusticeCount and hides JusticeTip once the counter reports its
    /// period has passed.
    /// </summary>
    private bool mShowJusticeTip = false;
    private UECounter mJusticeCount;

    private bool mShowHonorTip = false;
    private UECounter mHonorCount;

    /// <summary>
    /// Last cash cooldown value written to CoolTimeCash; it starts at -1 so the first Tick formats
    /// the label unless the seconds value is also -1.
    /// </summary>
    int mCacheTime = -1;

    /// <summary>
    /// Sets up grids and button callbacks, loads effects the first time only, hides both tips with
    /// fresh counters, then fills costs and shows the panel.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (JusticeGirdView != null)
        {
            // The grid calls OnCreateJusticeItem per cell with its index, so UpdateView fills the
            // preview immediately.
            JusticeGirdView.Init(ShowNum, OnCreateJusticeItem, OnSelectJusticeItem);
            JusticeGirdView.UpdateView();
        }
        if (HonorGirdView != null)
        {
            HonorGirdView.Init(ShowNum, OnCreateHonorItem, OnSelectHonorItem);
            HonorGirdView.UpdateView();
        }

        // 注册事件
        if (MoneyOneDrawBtn != null)
        {
            // Each button is wired only if assigned, so a layout can leave out any draw type.
            MoneyOneDrawBtn.SetOnClickCallback(MoneyOneDrawBtnOnClick);
        }
        if (MoneyTenDrawBtn != null)
        {
            MoneyTenDrawBtn.SetOnClickCallback(MoneyTenDrawBtnOnClick);
        }
        if (DiamondOneDrawBtn != null)
        {
            DiamondOneDrawBtn.SetOnClickCallback(DiamondOneDrawBtnOnClick);
        }
        if (DiamondTenDrawBtn != null)
        {
            DiamondTenDrawBtn.SetOnClickCallback(DiamondTenDrawBtnOnClick);
        }
        if (JusticeOneBtn != null)
        {
            JusticeOneBtn.SetOnClickCallback(JusticeOneDrawBtnOnClick);
        }
        if (HonorOneBtn != null)
        {
            HonorOneBtn.SetOnClickCallback(HonorOneDrawBtnOnClick);
        }

        // 加载动态容器
        if (mEffectInfos == null || mEffectInfos.Count == 0)
        {
            // Built only when the list is empty: on a later OnInit with a filled list no effects
            // are reloaded and the buttons keep their current enabled state.
            mEffectInfos = new List<EffectInfo>();
            // Both normal-root effects go under EffectRootNormal, background path first and then
            // the circle path.
            mEffectInfos.Add(new EffectInfo(EffectPathNormal1, EffectRootNormal));
            mEffectInfos.Add(new EffectInfo(EffectPathNormal, EffectRootNormal));
            mEffectInfos.Add(new EffectInfo(EffectPathBall, EffectRootBall));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnNormal, EffectRootBtnMoneyOne));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnNormal, EffectRootBtnMoneyTen));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnFree, EffectRootBtnCashOne));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnFree, EffectRootBtnCashTen));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnNormal, EffectRootBtnMoneyOneFree));
            mEffectInfos.Add(new EffectInfo(EffectPathBtnFree, EffectRootBtnCashOneFree));

            // Buttons stay disabled, and the effect container and Justice/Honor buttons hidden,
            // until every effect load has called back.
            EnbaleAllBtns(false);
            // Reset before the loop so callbacks from this round of loads start counting at zero.
            mAddEffectCount = 0;
            for (int i = 0; i < mEffectInfos.Count; ++i)
            {
                if (mEffectInfos[i].node != null)
                {
                    UEGlobal.AddUIEffect(mEffectInfos[i].path, mEffectInfos[i].node, AddEffectCallback);
                }
            }
        }

        if (JusticeTip != null)
        {
            JusticeTip.SetActive(false);
        }
        mShowJusticeTip = false;
        mJusticeCount = new UECounter();
        // Tick feeds IncCounter elapsed milliseconds, so this period is in milliseconds and the
        // tip stays up for about five seconds.
        mJusticeCount.period = 5000;

        if (HonorTip != null)
        {
            HonorTip.SetActive(false);
        }
        mShowHonorTip = false;
        mHonorCount = new UECounter();
        mHonorCount.period = 5000;

        // UpdateView writes the cost labels, and ShowAll(true) activates the 2D widgets and resets
        // the prize and ball roots.
        UpdateView();
        ShowAll(true);
    }

    /// <summary>
    /// Fills one Justice preview cell from the award list for that fund type; items show their
    /// count label only when more than one is given, and servants show their stone item with the
    /// level hidden and quality 5.
    /// </summary>
    private void OnCreateJusticeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            UELottery lottery = UEGlobal.GetLottery();
            if (lottery != null)
            {
                List<LOTTERY_CONFIG.Award> awards = lottery.GetLotteryAwardShow(UELottery.FUND_TYPE.JUSTICE, ShowNum);
                // The list must hold at least ShowNum entries; with fewer, every cell is left
                // unfilled rather than filled partly.
                if (awards != null && awards.Count >= ShowNum && awards[index] != null)
                {
                    if (awards[index].type == Award.AwardItem)
                    {
                        item.SetItem(awards[index].tid);
                        if (item._countLabel != null)
                        {
                            item._countLabel.gameObject.SetActive(awards[index].num > 1);
                            item._countLabel.text = awards[index].num.ToString();
                        }
                    }
                    else if (awards[index].type == Award.AwardServant)
                    {
                        DATA_TYPE dataType;
                        // The award tid is looked up as a servant config; if the lookup fails the
                        // cell keeps no item icon but still hides the level and sets quality 5.
                        SERVANT_CONFIG servant_conf = UEGlobal.GetDataMan().GetData(awards[index].tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SERVANT_CONFIG;
                        if (servant_conf != null)
                        {
                            item.SetItem(servant_conf.stone_id);
                        }
                        if (item._levelSp != null)
                        {
                            item._levelSp.gameObject.SetActive(false);
                        }
                        item.ShowFakeQuality(5);    // 随从显示为红色
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-fetches the same award list as the create callback, so the index maps to the same award:
    /// items open the hover for the item set on the cell, and servants follow MINIONLINK with the
    /// servant tid.
    /// </summary>
    public void OnSelectJusticeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            UELottery lottery = UEGlobal.GetLottery();
            if (lottery != null)
            {
                List<LOTTERY_CONFIG.Award> awards = lottery.GetLotteryAwardShow(UELottery.FUND_TYPE.JUSTICE, ShowNum);
                if (awards != null && awards.Count >= ShowNum && awards[index] != null)
                {
                    if (awards[index].type == Award.AwardItem)
                    {
                        UIUtility.ShowIvtrItemHover(item.IvtrItem, DlgEquipHover.From.Other);
                    }
                    else if (awards[index].type == Award.AwardServant)
                    {
                        UEGlobal.GetLinkOperateMan().LinkOperate(MINIONLINK, awards[index].tid.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as the Justice cell fill but for the HONOR fund type; here the level sprite and quality
    /// 5 are applied only when the servant config is found.
    /// </summary>
    private void OnCreateHonorItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            UELottery lottery = UEGlobal.GetLottery();
            if (lottery != null)
            {
                List<LOTTERY_CONFIG.Award> awards = lottery.GetLotteryAwardShow(UELottery.FUND_TYPE.HONOR, ShowNum);
                if (awards != null && awards.Count >= ShowNum && awards[index] != null)
                {
                    if (awards[index].type == Award.AwardItem)
                    {
                        item.SetItem(awards[index].tid);
                        if (item._countLabel != null)
                        {
                            item._countLabel.text = awards[index].num.ToString();
                            item._countLabel.gameObject.SetActive(awards[index].num > 1);
                        }
                    }
                    else if (awards[index].type == Award.AwardServant)
                    {
                        DATA_TYPE dataType;
                        SERVANT_CONFIG servant_conf = UEGlobal.GetDataMan().GetData(awards[index].tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SERVANT_CONFIG;
                        if (servant_conf != null)
                        {
                            item.SetItem(servant_conf.stone_id);
                            if (item._levelSp != null)
                            {
                                item._levelSp.gameObject.SetActive(false);
                            }
                            item.ShowFakeQuality(5);    // 随从显示为红色
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors OnSelectJusticeItem using the HONOR award list.
    /// </summary>
    public void OnSelectHonorItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            UELottery lottery = UEGlobal.GetLottery();
            if (lottery != null)
            {
                List<LOTTERY_CONFIG.Award> awards = lottery.GetLotteryAwardShow(UELottery.FUND_TYPE.HONOR, ShowNum);
                if (awards != null && awards.Count >= ShowNum && awards[index] != null)
                {
                    if (awards[index].type == Award.AwardItem)
                    {
                        UIUtility.ShowIvtrItemHover(item.IvtrItem, DlgEquipHover.From.Other);
                    }
                    else if (awards[index].type == Award.AwardServant)
                    {
                        UEGlobal.GetLinkOperateMan().LinkOperate(MINIONLINK, awards[index].tid.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called once per finished effect load; for example, with nine entries the ninth call enables
    /// all buttons.
    /// </summary>
    private void AddEffectCallback(UIEffect effect)
    {
        ++mAddEffectCount;
        if (mEffectInfos != null && mAddEffectCount == mEffectInfos.Count)
        {
            EnbaleAllBtns(true);
        }
    }

    /// <summary>
    /// The four currency buttons are enabled or disabled, while the effect container and the
    /// Justice and Honor buttons are shown or hidden instead.
    /// </summary>
    public void EnbaleAllBtns(bool isEnable)
    {
        if (MoneyOneDrawBtn != null)
        {
            MoneyOneDrawBtn.SetEnable(isEnable);
        }
        if (MoneyTenDrawBtn != null)
        {
            MoneyTenDrawBtn.SetEnable(isEnable);
        }
        if (DiamondOneDrawBtn != null)
        {
            DiamondOneDrawBtn.SetEnable(isEnable);
        }
        if (DiamondTenDrawBtn != null)
        {
            DiamondTenDrawBtn.SetEnable(isEnable);
        }
        if (NormalEffectRoot != null)
        {
            NormalEffectRoot.Show(isEnable);
        }
        if (JusticeOneBtn != null)
        {
            JusticeOneBtn.Show(isEnable);
        }
        if (HonorOneBtn != null)
        {
            HonorOneBtn.Show(isEnable);
        }
    }

    /// <summary>
    /// Does nothing without a lottery object; otherwise shows free times as a progress of
    /// MoneyLeftTimes against the free maximum and writes each cost from GetCost for its fund and
    /// draw type.
    /// </summary>
    public void UpdateView()
    {
        if (UEGlobal.GetLottery() == null)
        {
            return;
        }

        if (LeftTimes != null)
        {
            LeftTimes.text = UIUtility.GetProgressText(UEGlobal.GetLottery().MoneyLeftTimes, UEGlobal.GetLottery().GetMoneyFreeMaxTimes());
        }

        // Uses Unity's object-to-bool test, which is false for a null or destroyed label.
        if (MoneyOneDrawCost)
        {
            MoneyOneDrawCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.ONE_TIME).ToString();
        }
        if (MoneyTenDrawCost != null)
        {
            MoneyTenDrawCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.TEN_TIME).ToString();
        }
        if (DiamondOneDrawCost != null)
        {
            DiamondOneDrawCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.ONE_TIME).ToString();
        }
        if (DiamondTenDrawCost != null)
        {
            DiamondTenDrawCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.TEN_TIME).ToString();
        }
        if (JusticeOneCost != null)
        {
            JusticeOneCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.JUSTICE, UELottery.DRAW_TYPE.ONE_TIME).ToString();
        }
        if (HonorOneCost != null)
        {
            HonorOneCost.text = UEGlobal.GetLottery().GetCost(UELottery.FUND_TYPE.HONOR, UELottery.DRAW_TYPE.ONE_TIME).ToString();
        }
    }

    /// <summary>
    /// The four currency handlers ignore the result of RequestLuckyDraw; only Justice and Honor
    /// react to a refused request.
    /// </summary>
    private void MoneyOneDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.ONE_TIME);
        }
    }

    private void MoneyTenDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.TEN_TIME);
        }
    }

    private void DiamondOneDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.ONE_TIME);
        }
    }

    private void DiamondTenDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.TEN_TIME);
        }
    }

    private void JusticeOneDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            // A false return makes the Justice tip show and restarts its counter, so a repeated
            // refusal extends the tip to a full period again.
            if (!UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.JUSTICE, UELottery.DRAW_TYPE.ONE_TIME))
            {
                mShowJusticeTip = true;
                mJusticeCount.Reset(false);
                // Only one tip is visible at a time: the Honor tip is hidden first, and both tips
                // must be assigned for either to be toggled.
                if (JusticeTip != null && HonorTip != null)
                {
                    HonorTip.SetActive(false);
                    JusticeTip.SetActive(true);
                }
            }
        }
    }

    private void HonorOneDrawBtnOnClick()
    {
        if (UEGlobal.GetLottery() != null)
        {
            // Mirrors the Justice handler: a refused Honor draw shows the Honor tip and hides the
            // Justice tip.
            if (!UEGlobal.GetLottery().RequestLuckyDraw(UELottery.FUND_TYPE.HONOR, UELottery.DRAW_TYPE.ONE_TIME))
            {
                mShowHonorTip = true;
                mHonorCount.Reset(false);
                if (HonorTip != null && JusticeTip != null)
                {
                    JusticeTip.SetActive(false);
                    HonorTip.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame and re-reads lottery state rather than caching it, so containers, red
    /// points and countdowns follow the lottery object within one frame.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (UEGlobal.GetLottery() == null)
        {
            return;
        }

        if (MoneyFreeRoot != null)
        {
            MoneyFreeRoot.Show(UEGlobal.GetLottery().IsMoneyFree());
        }
        if (MoneyNotFreeRoot != null)
        {
            MoneyNotFreeRoot.Show(!UEGlobal.GetLottery().IsMoneyFree());
        }

        if (MoneyOneDrawBtn != null)
        {
            // A yellow red point marks the one-draw button whenever a free draw is available for
            // that currency.
            MoneyOneDrawBtn.ShowRedPoint(UEGlobal.GetLottery().IsMoneyFree(), DlgButton.RedPointType.Yellow);
        }

        if (DiamondOneDrawBtn != null)
        {
            DiamondOneDrawBtn.ShowRedPoint(UEGlobal.GetLottery().IsCashFree(), DlgButton.RedPointType.Yellow);
        }

        // cooldown状态容器
        bool isMoneyFreeCoolingDown = !UEGlobal.GetLottery().IsMoneyCoolingDown() || UEGlobal.GetLottery().MoneyLeftTimes <= 0;
        // For example, with MoneyLeftTimes at 0 the Over root shows even while the cooldown runs;
        // NotOver shows only while cooling down with free times left.
        MoneyFreeOverRoot.Show(isMoneyFreeCoolingDown);
        MoneyFreeNotOverRoot.Show(!isMoneyFreeCoolingDown);

        // cooldown Time
        if (CoolTimeMoney != null)
        {
            // The label is hidden when no seconds remain; the money text is rebuilt every Tick.
            CoolTimeMoney.gameObject.SetActive(true);
            int leftSecond = UEGlobal.GetLottery().GetMoneyLeftSecond();
            CoolTimeMoney.gameObject.SetActive(leftSecond > 0);
            CoolTimeMoney.text = string.Format(UEGlobal.GetString("LOTTERY_COOL_TIME"), UIUtility.TimeToString(leftSecond));
        }

        bool isCashFreeCoolingDown = UEGlobal.GetLottery().IsCashCoolingDown();
        if (CoolTimeCash != null)
        {
            CoolTimeCash.gameObject.SetActive(true);
            int leftSecond = UEGlobal.GetLottery().GetCashLeftSecond();
            CoolTimeCash.gameObject.SetActive(leftSecond > 0);
            // Formats the cash countdown only when the second value changes, so at 60 fps the
            // string is rebuilt about once a second instead of every frame.
            if (leftSecond != mCacheTime)
            {
                CoolTimeCash.text = string.Format(UEGlobal.GetString("LOTTERY_COOL_TIME"), UIUtility.TimeToString(leftSecond));
                mCacheTime = leftSecond;
            }
        }

        if (CashFreeRoot != null)
        {
            CashFreeRoot.Show(UEGlobal.GetLottery().IsCashFree());
        }
        if (CashNotFreeRoot != null)
        {
            CashNotFreeRoot.Show(!UEGlobal.GetLottery().IsCashFree());
        }

        // Converts the frame time to whole milliseconds for the tip counters; for example, 0.0166
        // s becomes 16 ms.
        uint deltaMS = (uint)(Time.deltaTime * 1000);
        if (mShowHonorTip && HonorTip != null)
        {
            // When the counter reports its period has passed, the tip is hidden and the flag
            // cleared so no more time is counted.
            bool ret = mHonorCount.IncCounter(deltaMS);
            if (ret)
            {
                mShowHonorTip = false;
                HonorTip.SetActive(false);
            }
        }

        if (mShowJusticeTip && JusticeTip != null)
        {
            bool ret = mJusticeCount.IncCounter(deltaMS);
            if (ret)
            {
                mShowJusticeTip = false;
                JusticeTip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called to present a draw result: clears old prize effects, refreshes costs, hides the 2D
    /// widgets, plays the prize effect, then opens the result dialog after a delay.
    /// </summary>
    public void ShowLotteryResult()
    {
        Reset3DState();
        UpdateView();
        // Passing false skips Reset3DState inside ShowAll, so the ball root re-activated just
        // above is deactivated explicitly below.
        ShowAll(false);
        ShowResultEffect();
        // 方便再次增加特效
        EffectRootBall.gameObject.SetActive(false);

        // Any result dialog still open is closed before the delayed open starts.
        UEGlobal.GetUIMan().CloseDialog<DlgLotteryResult>();
        StartCoroutine(ShowResultDlg());

        // Plays tween group 9 on this panel alongside the result effect.
        UEUITools.PlayTween(gameObject, 9, true);
    }

    void ShowResultEffect()
    {
        // Loaded without a callback, so it does not count toward mAddEffectCount; Reset3DState
        // destroys it on the next reset.
        UEGlobal.AddUIEffect(EffectPathPrize, EffectRootPrize);
    }

    /// <summary>
    /// Waits ShowResultDlgTime seconds in game time before opening the result dialog.
    /// </summary>
    IEnumerator ShowResultDlg()
    {
        yield return new WaitForSeconds(ShowResultDlgTime);
        UEGlobal.GetUIMan().OpenDialog<DlgLotteryResult>(false);
    }


    /// <summary>
    /// Shows or hides every 2D widget; only showing also resets the 3D roots, which
    /// DlgLotteryResult relies on when its back button returns here.
    /// </summary>
    public void ShowAll(bool isShow)
    {
        for (int i = 0; i < Dlg2DWidgets.Length; ++i)
        {
            Dlg2DWidgets[i].SetActive(isShow);
        }

        if (isShow)
        {
            Reset3DState();
        }
    }

    // 重置再次进来时3D表现的状态
    public void Reset3DState()
    {
        // Destroys the prize effects from earlier draws so they don't pile up, and re-activates
        // the ball root that ShowLotteryResult turned off.
        if (EffectRootPrize != null)
        {
            UEMonoTools.DestroyAllChildren(EffectRootPrize.gameObject);
        }
        if (EffectRootBall != null)
        {
            EffectRootBall.gameObject.SetActive(true);
        }
    }
}
