/*
 * Runs a panel where the player buys vital points, using a free task, a pack item or cash, shows
 * the coins and gained amounts, and animates the gain with flying sprites. OnInit wires the
 * buttons, builds a pool of 80 sprite copies and picks the current mode. Each accepted click sends
 * a buy request and disables its button. SetVital takes the new purchase count, appends a history
 * row, launches the sprite animation and rebuilds the UI with UpdateUI. Tick re-enables buttons
 * once the cooldown has passed, and about every 500 ms it calls UpUIForTick, which uses cashState
 * so that effects are not restarted while the mode stays the same.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Panel whose click handlers, Tick and the two UI builders all share mTimesUsed, mConfTimes,
/// mLastClick, mData and cashState. UpdateUI or UpUIForTick must run before a diamond click,
/// because OnDiamondClick reads the mCashCost value they store.
/// </summary>
public class DlgStrengthPoint : DlgPanel
{
    #region 常量
    // 最大充值钻石次数的配置说明
    public const int CONF_TIMES_MAX = 20;
    // 充值动作发动间隔
    public const float COOLDOWN_TIME = 0.5f;

    /// <summary>
    /// One slot per pooled sprite, kept in mSpritesActiveTimeLst at the same index as in
    /// mSpritesLst.
    /// </summary>
    public struct ActiveSpriteData
    {
        /// <summary>
        /// Time.realtimeSinceStartup when SimulateVitalDrop last launched this sprite, or 0 after
        /// OnInit.
        /// </summary>
        public float time;
        public int index;
    }

    /// <summary>
    /// Size of the flying-sprite pool. SimulateVitalDrop scans exactly this many entries and
    /// shortens the wait of active sprites once more than 50 are in flight.
    /// </summary>
    public const int SpritesMaxNum = 80;
    /// <summary>
    /// The mode UpUIForTick last built. A refresh in the same mode skips clearing and re-adding
    /// effects.
    /// </summary>
    public enum CASHSTATE_TYPE
    {
        /// <summary>
        /// Initial value, different from every state UpUIForTick assigns, so its first pass always
        /// builds the effects.
        /// </summary>
        STAR,
        FREE,
        USINGITEM,
        USINGCASH,
        USINGBINDCASH,
        /// <summary>
        /// Set when the purchase count has reached the VIP maximum.
        /// </summary>
        OFF,
    }

    /// <summary>
    /// Paths 1 and 3 are added by the click handlers when a purchase is sent: path 3 for item or
    /// bind cash, path 1 for cash. Paths 2 and 4 are added while a mode is displayed: path 4 for
    /// bind cash, path 2 for free, item and cash.
    /// </summary>
    const string mEffectPath1 = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    const string mEffectPath2 = "Effect&UI&Prefabs&UI_DianJin_Jin_XunHuan";
    const string mEffectPath3 = "Effect&UI&Prefabs&UI_DianJin_Lan_BaoGuang";
    const string mEffectPath4 = "Effect&UI&Prefabs&UI_DianJin_Lan_XunHuan";

    /// <summary>
    /// One history row shown by the scroll view. SetVital copies it from mData when a purchase
    /// lands.
    /// </summary>
    public struct StrengthData
    {
        /// <summary>
        /// Cost of the purchase: the item count for item mode, the cash price for the two cash
        /// modes, 0 when free.
        /// </summary>
        public long Num;
        public short type;//0,free,1,item,2,binddiamond,3,diamond
        /// <summary>
        /// Vital gained. SetVital replaces it with the delta it receives.
        /// </summary>
        public int NumGet;
    }


    /// <summary>
    /// Blue names are chosen when BindCash &gt; 0 or Cash == 0, gold names when only Cash is
    /// positive.
    /// </summary>
    const string DiamondIconG = "common_ico_diamond_gold";
    const string DiamondIconBl = "common_ico_diamond_blue";
    const string ItemDiamondIconG = "Item_Diamond_Gold";
    const string ItemDiamondIconBl = "Item_Diamond_Blue";

    /// <summary>
    /// Item counted in the normal pack. Item mode is chosen when the count is at least
    /// vital_item_num[mConfTimes].
    /// </summary>
    const int ITEMID = 1655;
    #endregion

    #region 变量

    public UILabel DiamondLabel1;
    public UILabel DiamondLabel2;
    public UILabel GoldLabel;
    public UILabel StrengthLabel;
    public UILabel DailyTaskLabel;
    /// <summary>
    /// Destination object of every flying sprite, passed to each UIPara as EndObj.
    /// </summary>
    public UISprite Sprite;
    public DlgButton DiamondBtn;
    public DlgButton BindDimandBtn;
    public DlgButton GoldBtn;
    public DlgButton StrengthBtn;
    public DlgButton DailyTaskBtn;

    public UILabel VitalLabel;
    public UISprite VitalCenterSprite;
    public UILabel VitalLabel1;
    /// <summary>
    /// Hidden at init and handed to each flying sprite as MoneyLabel1.
    /// </summary>
    public UILabel Label1;

    public DlgButton FreeBtn;
    public DlgButton ItemBtn;
    public DlgButton MiddleDiamondBtn;
    /// <summary>
    /// History rows, one appended per purchase in SetVital. The scroll view is re-initialised with
    /// its count, and OnCreateScrollCell indexes into it.
    /// </summary>
    public List<StrengthData> CellData = new List<StrengthData>();
    /// <summary>
    /// Pool of SpritesMaxNum sprite copies. A sprite counts as in flight while its GameObject is
    /// active.
    /// </summary>
    private List<GameObject> mSpritesLst = new List<GameObject>();
    /// <summary>
    /// Parallel to mSpritesLst: entry i always describes sprite i.
    /// </summary>
    private List<ActiveSpriteData> mSpritesActiveTimeLst = new List<ActiveSpriteData>();
    public GameObject ItemObj;
    public UILabel ItemNumLabel;
    public GameObject DiamondObj;
    public UISprite DiamondIcon;
    public UILabel DiamondNumLabel;
    public GameObject FreeTip;
    public GameObject ItemTip;
    public GameObject DiamondTip;
    public GameObject cutline1;
    public GameObject cutline2;
    /// <summary>
    /// Parent of the current UI effect. Callers clear its children before adding another effect so
    /// that only one plays.
    /// </summary>
    public GameObject EffectNode;
    public GameObject FreeObj;
    public GameObject NotFreeObj;
    public UISprite TweenSprite1;
    public UISprite TweenSprite2;
    /// <summary>
    /// Hint shown only while a visible buy button is enabled and mTouchCount is still 0.
    /// </summary>
    public GameObject TouchTipObj;
    public UISprite TipsGoldDownSprite;

    public DlgScrollView ScrollView;
    public DlgStrengthPointCell[] Cells;

    /// <summary>
    /// Purchases already used. It starts from treasure.VitalBuyTimes and is replaced by SetVital.
    /// Reaching the VIP level's max_vital_buy_times switches the UI to the capped state.
    /// </summary>
    private int mTimesUsed;
    /// <summary>
    /// VIP info. It may be null after OnInit, and Tick fetches it again until it is available.
    /// </summary>
    private UEHostVip mInfo;
    /// <summary>
    /// Time of the last accepted click. It drives both the click cooldown and Tick's re-enable
    /// check.
    /// </summary>
    private float mLastClick = 0f;
    private Vector3 mCritStartPosition = Vector3.zero;
    private GameObject mSpritesRoot;
    private long mNowMoney;
    /// <summary>
    /// Row for the currently displayed mode, rebuilt by UpdateUI and UpUIForTick and copied into
    /// CellData by SetVital.
    /// </summary>
    private StrengthData mData = new StrengthData();

    long mCostGold = 0;
    int mCostItemNum = 0;
    /// <summary>
    /// Last purchase path clicked: 0 free, 1 item, 2 cash.
    /// </summary>
    int mNowClick = 0;
    private long mStrenthNum = 0;
    /// <summary>
    /// Set by every buy handler, even when the cooldown rejects the click. Cleared at the end of
    /// SetVital.
    /// </summary>
    private bool mInOpt = false;
    /// <summary>
    /// Millisecond counter fed by Tick. Tick resets it once it passes 500, well before the 10000
    /// period set in OnInit.
    /// </summary>
    UECounter mCntFreshInfo = null;
    /// <summary>
    /// mTimesUsed clamped to 0..CONF_TIMES_MAX-1. It is recomputed before each config lookup.
    /// </summary>
    private int mConfTimes = 0;
    /// <summary>
    /// Accepted clicks since the panel opened. The touch hint is shown only while this is 0.
    /// </summary>
    private int mTouchCount = 0;
    /// <summary>
    /// Cash price of the next purchase, stored when a UI builder reaches the cash branch.
    /// OnDiamondClick checks funds against it and shows it in the confirm text.
    /// </summary>
    private long mCashCost = 0;
    #endregion

    /// <summary>
    /// Vital value shown, seeded with CurVital at the end of OnInit and increased by
    /// SetStrengthNum.
    /// </summary>
    public long StrengthNum = 0;
    public CASHSTATE_TYPE cashState = CASHSTATE_TYPE.STAR;

    /// <summary>
    /// True when task 185 or 186 is active, which puts the panel in free mode. SetVital clears it
    /// after any purchase.
    /// </summary>
    public bool Free { get; set; }
    public DlgStrengthPoint()
    {
        Free = false;
    }
    /// <summary>
    /// Wires every button, fills the coin labels, builds the sprite pool, derives mConfTimes and
    /// then chooses the free, item or cash layout. Several early returns near the end leave the
    /// layout and StrengthNum unset when the task manager, daily task data or configs are missing.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // The counter is reset here so that Tick's first refresh comes about 500 ms after opening.
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = 10000;
        mCntFreshInfo.Reset(false);

        // mInfo stays null if the VIP info is not ready yet. Tick retries, but UpdateUI
        // dereferences it.
        if (UEGlobal.GetVipInfo() != null)
        {
            mInfo = UEGlobal.GetVipInfo();
        }

        if (MiddleDiamondBtn != null)
        {
            MiddleDiamondBtn.SetOnClickCallback(OnDiamondClick);
        }

        if (ItemBtn != null)
        {
            ItemBtn.SetOnClickCallback(OnItemBtnClick);
        }

        if (FreeBtn != null)
        {
            FreeBtn.SetOnClickCallback(OnFreeBtnClick);
        }

        if (GoldBtn != null)
        {
            GoldBtn.SetOnClickCallback(OnGoldClick);
        }

        if (StrengthBtn != null)
        {
            StrengthBtn.SetOnClickCallback(OnVitalClick);
        }
        if (DailyTaskBtn != null)
        {
            DailyTaskBtn.SetOnClickCallback(this.OnDailyTaskClick);
        }


        if (DiamondBtn != null)
        {
            DiamondBtn.SetOnClickCallback(this.OnGetDiamondClick);
        }
        if (BindDimandBtn != null)
        {
            BindDimandBtn.SetOnClickCallback(this.OnHelpClick);
        }

        // Initial coin and vital labels. UpdateUI and UpUIForTick later refresh only the two cash
        // labels.
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            if (DiamondLabel1 != null)
            {
                DiamondLabel1.text = treasure.GetCashStr();
            }

            if (DiamondLabel2 != null)
            {
                DiamondLabel2.text = treasure.GetBindCashStr();
            }

            if (GoldLabel != null)
            {
                GoldLabel.text = treasure.GetMoneyStr();
            }

            if (StrengthLabel != null)
            {
                StrengthLabel.text = treasure.GetVitalStr(false);
            }
        }
        RefreshDailyTaskState();
        if (VitalLabel1 != null)
        {
            VitalLabel1.text = string.Empty;
        }

        if (Label1 != null)
        {
            Label1.gameObject.SetActive(false);
        }


        // Container for the flying sprites, placed on the cash button so they start from it.
        // MiddleDiamondBtn is used here without a null check, so it must be assigned.
        mSpritesRoot = UEMonoTools.NewGameObject("SpritesRoot");
        mSpritesRoot.transform.parent = this.transform;
        mSpritesRoot.transform.position = MiddleDiamondBtn.gameObject.transform.position;
        mSpritesRoot.transform.localScale = new Vector3(1f, 1f, 1f);

        if (ScrollView != null)
        {
            // CellData is normally empty at this point, so the list starts with whatever rows the
            // field already holds.
            ScrollView.Init(CellData.Count, this.OnCreateScrollCell);
            ScrollView.UpdateView();
        }

        // Each copy gets a collider sized to its atlas sprite, a DlgButton and a UIPara naming its
        // start, end and ground objects and its pool index. It then starts inactive.
        for (int i = 0; i < SpritesMaxNum; ++i)
        {
            UISprite spr = UEMonoTools.Instantiate(VitalCenterSprite) as UISprite;
            spr.transform.parent = mSpritesRoot.transform;
            spr.transform.localPosition = Vector3.zero;
            spr.transform.localScale = new Vector3(1, 1, 1);
            mSpritesLst.Add(spr.gameObject);

            BoxCollider bc = spr.gameObject.AddComponent<BoxCollider>();
            bc.size = new Vector3(spr.GetAtlasSprite().width, spr.GetAtlasSprite().height, 0);
            spr.gameObject.AddComponent<DlgButton>();
            UIPara Para = spr.gameObject.AddComponent<UIPara>();

            Para.StartObj = MiddleDiamondBtn.gameObject;
            Para.EndObj = Sprite.gameObject;
            Para.Ground = cutline2.gameObject;
            Para.NumLabel = StrengthLabel;
            Para.Index = i;
            Para.MoneyLabel1 = Label1;
            Para.SpriteRoot = mSpritesRoot;

            // Slot i of the time list is created together with sprite i, keeping both lists the
            // same length.
            ActiveSpriteData data = new ActiveSpriteData();
            data.index = i;
            data.time = 0.0f;
            mSpritesActiveTimeLst.Add(data);

            spr.gameObject.SetActive(false);

        }

        // For example, VitalBuyTimes 23 gives mConfTimes 19, while 7 gives 7.
        if (treasure != null)
        {
            mTimesUsed = treasure.VitalBuyTimes;
            if (mTimesUsed >= CONF_TIMES_MAX)
            {
                mConfTimes = CONF_TIMES_MAX - 1;
            }
            else
            {
                mConfTimes = mTimesUsed;
            }
        }

        if (UEGlobal.GetHostTaskMan() == null)
            return;
        var lst = UEGlobal.GetHostTaskMan().GetDailyTaskData();
        if (lst == null)
            return;

        // Either of these active tasks makes the purchase free.
        if (UEGlobal.GetHostTaskMan().GetActiveTaskByID(185) != null ||
            UEGlobal.GetHostTaskMan().GetActiveTaskByID(186) != null)
            Free = true;
        // UpdateUI builds the layout. UpUIForTick then records cashState, so later ticks in the
        // same mode leave the effects alone.
        UpdateUI();
        UpUIForTick();
        // The tip shown follows the same priority as the layout: free first, then item when enough
        // are held, otherwise cash. The cash tip shows the blue icon while BindCash is positive.
        int haveItemNum = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(ITEMID);
        var dataConf = UEDataUtil.GetVitalBuyConfig();
        if (dataConf == null) return;

        var vipConf = UEDataUtil.GetVipConfig();
        if (vipConf == null) return;
        if (Free)
        {
            FreeTip.SetActive(true);
            ItemTip.SetActive(false);
            DiamondTip.SetActive(false);
        }
        else if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
        {
            FreeTip.SetActive(false);
            ItemTip.SetActive(true);
            DiamondTip.SetActive(false);
        }
        else
        {
            FreeTip.SetActive(false);
            ItemTip.SetActive(false);
            DiamondTip.SetActive(true);
            if (TipsGoldDownSprite != null)
            {
                if (treasure.BindCash > 0)
                {
                    TipsGoldDownSprite.spriteName = ItemDiamondIconBl;
                }
                else
                {
                    TipsGoldDownSprite.spriteName = ItemDiamondIconG;
                }
            }

        }
        // The treasure is dereferenced here without a check, so it must exist once this point is
        // reached.
        StrengthNum = treasure.CurVital;
    }
    /// <summary>
    /// GetDailyTaskCompleteResult fills the text through the ref argument. Without a task manager
    /// the label is set to an empty string.
    /// </summary>
    public void RefreshDailyTaskState()
    {
        if (DailyTaskLabel != null)
        {
            string info = string.Empty;
            UEHostTask host = UEGlobal.GetHostTaskMan();
            if (host != null)
                host.GetDailyTaskCompleteResult(ref info);
            DailyTaskLabel.text = info;

        }
    }

    /// <summary>
    /// Free purchases have no cooldown gate. The click reports task 185 if it is active, otherwise
    /// 186, with argument 1, and stamps mLastClick so that Tick keeps the button disabled for the
    /// cooldown.
    /// </summary>
    public void OnFreeBtnClick()
    {

        mInOpt = true;
        mLastClick = BelraVex.BelraVexRoot.RealTime.RealTime;
        if (FreeBtn != null)
            FreeBtn.SetEnable(false, true);
        if (UEGlobal.GetHostTaskMan() != null && UEGlobal.GetHostTaskMan().GetActiveTaskByID(185) != null)
            UEC2SCmd.UEGSC2STaskNotify(1, 185);
        else if (UEGlobal.GetHostTaskMan() != null && UEGlobal.GetHostTaskMan().GetActiveTaskByID(186) != null)
            UEC2SCmd.UEGSC2STaskNotify(1, 186);

        if (TouchTipObj != null && TouchTipObj.activeSelf)
        {
            TouchTipObj.SetActive(false);
        }
        mTouchCount++;

        mNowClick = 0;
    }

    /// <summary>
    /// Within the cooldown, only mInOpt is set. Otherwise the current effect is replaced by path 3,
    /// an item purchase is requested with CmdBuyVital(true), and the button stays disabled until
    /// Tick re-enables it.
    /// </summary>
    public void OnItemBtnClick()
    {
        mInOpt = true;
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME)
        {
            UEMonoTools.DestroyAllChildren(EffectNode, false);
            UEGlobal.AddUIEffect(mEffectPath3, EffectNode.transform);
            UEC2SCmd.CmdBuyVital(true);
            mLastClick = BelraVex.BelraVexRoot.RealTime.RealTime;
            if (ItemBtn != null)
            {
                ItemBtn.SetEnable(false, true);
            }

            if (TouchTipObj != null && TouchTipObj.activeSelf)
            {
                TouchTipObj.SetActive(false);
            }
            mTouchCount++;
            mNowClick = 1;
        }
    }

    /// <summary>
    /// Checks funds before buying with cash, then asks for confirmation if the function switch
    /// requires it.
    /// </summary>
    public void OnDiamondClick()
    {
        VITAL_BUY_CONFIG conf_dia = UEDataUtil.GetVitalBuyConfig();
        if (conf_dia == null) return;

        VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
        if (vipConf == null) return;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();

        if (treasure == null)
            return;

        // The funds check runs only when the cooldown has passed and the cap is not reached.
        // Otherwise the click falls through, and DoVitalBuy's own cooldown gate decides.
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME &&
                mTimesUsed != vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
        {

            if (mTimesUsed >= CONF_TIMES_MAX)
            {
                mConfTimes = CONF_TIMES_MAX - 1;
            }
            else
            {
                mConfTimes = mTimesUsed;
            }
            int price = conf_dia.vital_cash_price[mConfTimes];
            long offset = 0;
            // The check uses the stored mCashCost from the last UI build. A failed check ends the
            // click before any request is sent.
            if (!treasure.CheckCash(mCashCost, ref offset, true, true))
            {
                return;
            }
        }


        // With double-check on, the purchase waits for OK in the message box. Cancel does nothing.
        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            string title = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_STRENGPOINT"), mCashCost);
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, title, string.Empty,
                (whickBtn, info1, info2, info3) =>
                {
                    if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                    {
                        DoVitalBuy();
                    }
                });
        }
        else
        {
            DoVitalBuy();
        }
    }

    /// <summary>
    /// Sends the cash purchase request. The cooldown is tested again here because the confirmation
    /// box can be answered at any later time.
    /// </summary>
    private void DoVitalBuy()
    {
        mInOpt = true;
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME)
        {
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();

            if (treasure == null)
                return;

            // Because || is evaluated first, having neither cash nor bind cash also takes the blue
            // effect.
            if (treasure.BindCash > 0 || treasure.Cash == 0)//binddiamond,这种情况需要显示绑钻消耗
            {
                UEGlobal.AddUIEffect(mEffectPath3, EffectNode.transform);
            }
            else if (treasure.Cash > 0)
            {
                UEGlobal.AddUIEffect(mEffectPath1, EffectNode.transform);
            }

            // false selects the cash path, unlike the item click, which passes true.
            UEC2SCmd.CmdBuyVital(false);
            mLastClick = BelraVex.BelraVexRoot.RealTime.RealTime;
            if (MiddleDiamondBtn != null)
            {
                MiddleDiamondBtn.SetEnable(false, true);
            }
            mNowClick = 2;

            if (TouchTipObj != null && TouchTipObj.activeSelf)
            {
                TouchTipObj.SetActive(false);
            }
            mTouchCount++;
        }
    }

    /// <summary>
    /// Per-frame update. It refreshes the UI about every 500 ms and re-enables the visible buy
    /// button once the cooldown has passed and the cap is not reached.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        UEHostPlayer me = UEGlobal.GetHostPlayer();
        if (me == null)
            return;
        VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
        if (vipConf == null) return;
        if (mInfo == null)
            mInfo = UEGlobal.GetVipInfo();
        if (mInfo == null) return;
        // Frame time in whole milliseconds, truncated: a 0.0167 s frame adds 16, so at that rate
        // the refresh fires on about the 32nd frame (512 > 500).
        int delta = (int)(Time.deltaTime * 1000);
        mCntFreshInfo.IncCounter((uint)delta);
        if (mCntFreshInfo.counter > 500)
        {
            UpUIForTick();
            mCntFreshInfo.Reset(false);
        }


        // Only the first active button among free, item and cash is re-enabled. FreeBtn, ItemBtn
        // and MiddleDiamondBtn are all dereferenced, so they must be assigned.
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME &&
           mTimesUsed != vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
        {
            if (FreeBtn.gameObject.activeSelf)
            {
                FreeBtn.SetEnable(true, true);
            }
            else if (ItemBtn.gameObject.activeSelf)
            {
                ItemBtn.SetEnable(true, true);
            }
            else if (MiddleDiamondBtn.gameObject.activeSelf)
            {
                UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                VITAL_BUY_CONFIG conf_dia = UEDataUtil.GetVitalBuyConfig();
                if (conf_dia == null) return;
                if (mTimesUsed >= CONF_TIMES_MAX)
                {
                    mConfTimes = CONF_TIMES_MAX - 1;
                }
                else
                {
                    mConfTimes = mTimesUsed;
                }
                // The cash button comes back only if the total cash, as GetTotalCash(true) reports
                // it, covers the price for mConfTimes. Otherwise it stays disabled from the click.
                if (treasure != null && treasure.GetTotalCash(true) >= conf_dia.vital_cash_price[mConfTimes])
                {
                    MiddleDiamondBtn.SetEnable(true, true);
                }
            }
        }

    }

    public void OnGoldClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);

    }

    public void OnVitalClick()
    {
    }

    public void OnDailyTaskClick()
    {
        // The map cannot be opened inside an instance, so the player gets an error notice instead.
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().OpenDialog<DlgMap>(false);
    }

    /// <summary>
    /// Shows only the free button and free layout, hides the remaining-count label and adds the
    /// looping path 2 effect. Callers clear EffectNode first.
    /// </summary>
    public void FreeSet()
    {
        ItemBtn.gameObject.SetActive(false);
        MiddleDiamondBtn.gameObject.SetActive(false);
        FreeBtn.gameObject.SetActive(true);
        NotFreeObj.SetActive(false);
        FreeObj.SetActive(true);
        UEGlobal.AddUIEffect(mEffectPath2, EffectNode.transform);

        VitalLabel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Fully rebuilds the layout for the current mode on every call, unlike UpUIForTick, which
    /// skips effect work when cashState is unchanged. SetVital calls it after each purchase.
    /// </summary>
    public void UpdateUI()
    {
        // A fresh row, so a type or Num from the previous mode cannot carry over.
        mData = new StrengthData();
        if (EffectNode != null)
        {
            UEMonoTools.DestroyAllChildren(EffectNode, false);
        }
        if (Free)
        {
            FreeSet();
            mData.type = 0;
            mData.Num = 0;
            // Fixed gain for the free row. SetVital replaces NumGet with the actual delta anyway.
            mData.NumGet = 10;
        }
        else
        {
            FreeBtn.gameObject.SetActive(false);
            FreeObj.SetActive(false);
            NotFreeObj.SetActive(true);
            VitalLabel.gameObject.SetActive(true);

            int haveItemNum = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(ITEMID);
            UEHostPlayer me = UEGlobal.GetHostPlayer();
            if (me == null)
                return;
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure == null)
                return;
            if (DiamondLabel1 != null)
            {
                DiamondLabel1.text = treasure.GetCashStr();
            }

            if (DiamondLabel2 != null)
            {
                DiamondLabel2.text = treasure.GetBindCashStr();
            }

            VITAL_BUY_CONFIG dataConf = UEDataUtil.GetVitalBuyConfig();
            if (dataConf == null) return;
            LEVEL_VITAL_MAX_CONFIG vitalMax = UEDataUtil.GetVitalMaxConfig();
            if (dataConf == null) return;

            VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
            if (vipConf == null) return;
            if (VitalLabel1 != null)
            {
                VitalLabel1.text = dataConf.vital_add_each_time.ToString();
            }

            // Gain per purchase, taken from the config. It is also shown in VitalLabel1.
            mData.NumGet = dataConf.vital_add_each_time;

            if (mTimesUsed >= CONF_TIMES_MAX)
            {
                mConfTimes = CONF_TIMES_MAX - 1;
            }
            else
            {
                mConfTimes = mTimesUsed;
            }

            // Item mode wins whenever the pack holds enough items for this purchase. Otherwise the
            // cash button and cash layout are shown.
            if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
            {
                mData.type = 1;
                mData.Num = dataConf.vital_item_num[mConfTimes];
                ItemBtn.gameObject.SetActive(true);
                MiddleDiamondBtn.gameObject.SetActive(false);
                ItemObj.SetActive(true);
                DiamondObj.SetActive(false);

            }
            else
            {
                ItemBtn.gameObject.SetActive(false);
                MiddleDiamondBtn.gameObject.SetActive(true);
                ItemObj.SetActive(false);
                DiamondObj.SetActive(true);
            }

            // Capped state: the purchase count equals the VIP level's maximum.
            if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times && MiddleDiamondBtn != null)//当前次数到达了当前能使用的最大次数
            {
                mCostGold = vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times;
                if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
                {
                    // Only the button that is visible in the chosen mode is disabled.
                    ItemBtn.SetEnable(false, true);
                }
                else
                {
                    MiddleDiamondBtn.SetEnable(false, true);
                }

                if (VitalLabel != null)
                {
                    // Prompt naming the next VIP level. When VipLevel equals CONF_TIMES_MAX, the
                    // top-VIP text is shown instead.
                    string vip_max = string.Format(UEGlobal.GetString("STRENGTHPOINT_VIP"), mInfo.VipLevel + 1);
                    if (mInfo.VipLevel == CONF_TIMES_MAX)
                    {
                        VitalLabel.text = UEGlobal.GetString("STRENGTHPOINT_VIP_MAX");
                    }
                    else
                    {
                        VitalLabel.text = UIUtility.FormatVipText(vip_max);
                    }
                }

                if (DiamondNumLabel != null)
                {
                    // Shows the price of the last allowed purchase. For example, a maximum of 10
                    // reads vital_cash_price[9].
                    DiamondNumLabel.text = dataConf.vital_cash_price[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                }

                // Since && binds tighter than ||, the null checks guard only the Cash == 0 case. A
                // positive BindCash alone selects the blue icon and type 2.
                if (treasure.BindCash > 0 || treasure.Cash == 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                {
                    mData.type = 2;
                    DiamondIcon.spriteName = DiamondIconBl;
                    MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;
                }
                else if (treasure.Cash > 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                {
                    mData.type = 3;
                    DiamondIcon.spriteName = DiamondIconG;
                    MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;
                }
            }
            else
            {

                // Remaining purchases, computed as maximum minus used. For example, 10 minus 3
                // shows 7.
                if (VitalLabel != null)
                {
                    VitalLabel.text = string.Format(UEGlobal.GetString("STRENGTHPOINT_NORMAL"),
                        (vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - mTimesUsed));
                }

                // Item mode: adds the looping path 2 effect and shows the item count required for
                // this purchase.
                if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
                {
                    UEGlobal.AddUIEffect(mEffectPath2, EffectNode.transform);

                    if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
                    {
                        if (ItemNumLabel != null)
                        {
                            ItemNumLabel.text = dataConf.vital_item_num[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                        }
                    }
                    else
                    {
                        if (ItemNumLabel != null)
                        {
                            ItemNumLabel.text = dataConf.vital_item_num[mConfTimes].ToString();
                        }
                    }
                }
                else
                {
                    // Cash mode records the price as the row's cost. Its type is 2 for bind cash
                    // and 3 for cash, chosen as in the capped branch.
                    mData.Num = dataConf.vital_cash_price[mConfTimes];
                    if (treasure.BindCash > 0 || treasure.Cash == 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 2;
                        DiamondIcon.spriteName = DiamondIconBl;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;
                    }
                    else if (treasure.Cash > 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 3;
                        DiamondIcon.spriteName = DiamondIconG;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;
                    }

                    if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                        }
                    }
                    else
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[mConfTimes].ToString();
                        }
                    }
                    if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                        }
                    }
                    else
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[mConfTimes].ToString();
                        }
                    }

                    // Stores the price for OnDiamondClick. A looping effect is added only if the
                    // funds check passes, so an unaffordable price leaves EffectNode empty after
                    // the clear at the start.
                    long offset = 0;
                    mCashCost = dataConf.vital_cash_price[mConfTimes];
                    if (treasure.CheckCash(mCashCost, ref offset, true))
                    {
                        if (treasure.BindCash > 0 || treasure.Cash == 0)
                        {
                            UEGlobal.AddUIEffect(mEffectPath4, EffectNode.transform);
                        }
                        else if (treasure.Cash > 0)
                        {
                            UEGlobal.AddUIEffect(mEffectPath2, EffectNode.transform);
                        }
                    }
                }
            }
        }

        // The touch hint appears only before the first accepted click, and only while some visible
        // buy button is enabled.
        if ((MiddleDiamondBtn.gameObject.activeSelf && MiddleDiamondBtn.IsEnable()) ||
            (ItemBtn.gameObject.activeSelf && ItemBtn.IsEnable()) ||
            (FreeBtn.gameObject.activeSelf && FreeBtn.IsEnable()))
        {
            if (mTouchCount == 0)
            {
                TouchTipObj.SetActive(true);
            }
            else
            {
                TouchTipObj.SetActive(false);
            }
        }
        else
        {
            TouchTipObj.SetActive(false);
        }
    }


    /// <summary>
    /// Refresh called from Tick and once from OnInit. Visibility, cash labels and mData are
    /// reapplied on every call, but effect rebuilds and the capped-state work run only when
    /// cashState differs from the mode found, after which cashState is updated.
    /// </summary>
    public void UpUIForTick()
    {
        // In free mode, every pass after the first leaves mData at its defaults (type 0, Num 0,
        // NumGet 0). The type still matches free, and SetVital supplies the gain.
        mData = new StrengthData();
        if (Free)
        {
            // Free mode is built once, then left untouched while Free stays true.
            if (cashState != CASHSTATE_TYPE.FREE)
            {
                if (EffectNode != null)
                {
                    UEMonoTools.DestroyAllChildren(EffectNode, false);
                }
                FreeSet();
                mData.type = 0;
                mData.Num = 0;
                mData.NumGet = 10;
                cashState = CASHSTATE_TYPE.FREE;
            }
        }
        else
        {
            FreeBtn.gameObject.SetActive(false);
            FreeObj.SetActive(false);
            NotFreeObj.SetActive(true);
            VitalLabel.gameObject.SetActive(true);

            int haveItemNum = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(ITEMID);
            UEHostPlayer me = UEGlobal.GetHostPlayer();
            if (me == null)
                return;
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure == null)
                return;
            if (DiamondLabel1 != null)
            {
                DiamondLabel1.text = treasure.GetCashStr();
            }

            if (DiamondLabel2 != null)
            {
                DiamondLabel2.text = treasure.GetBindCashStr();
            }

            VITAL_BUY_CONFIG dataConf = UEDataUtil.GetVitalBuyConfig();
            if (dataConf == null) return;
            LEVEL_VITAL_MAX_CONFIG vitalMax = UEDataUtil.GetVitalMaxConfig();
            if (dataConf == null) return;

            VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
            if (vipConf == null) return;
            if (VitalLabel1 != null)
            {
                VitalLabel1.text = dataConf.vital_add_each_time.ToString();
            }

            mData.NumGet = dataConf.vital_add_each_time;

            if (mTimesUsed >= CONF_TIMES_MAX)
            {
                mConfTimes = CONF_TIMES_MAX - 1;
            }
            else
            {
                mConfTimes = mTimesUsed;
            }

            if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
            {
                mData.type = 1;
                mData.Num = dataConf.vital_item_num[mConfTimes];
                ItemBtn.gameObject.SetActive(true);
                MiddleDiamondBtn.gameObject.SetActive(false);
                ItemObj.SetActive(true);
                DiamondObj.SetActive(false);
            }
            else
            {
                ItemBtn.gameObject.SetActive(false);
                MiddleDiamondBtn.gameObject.SetActive(true);
                ItemObj.SetActive(false);
                DiamondObj.SetActive(true);
            }

            // The capped layout is applied once on entering OFF and then skipped on later ticks.
            if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times && MiddleDiamondBtn != null)//当前次数到达了当前能使用的最大次数
            {
                if (cashState != CASHSTATE_TYPE.OFF)
                {
                    mCostGold = vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times;
                    if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
                    {
                        ItemBtn.SetEnable(false, true);
                    }
                    else
                    {
                        MiddleDiamondBtn.SetEnable(false, true);
                    }

                    if (VitalLabel != null)
                    {
                        string vip_max = string.Format(UEGlobal.GetString("STRENGTHPOINT_VIP"), mInfo.VipLevel + 1);
                        if (mInfo.VipLevel == CONF_TIMES_MAX)
                        {
                            VitalLabel.text = UEGlobal.GetString("STRENGTHPOINT_VIP_MAX");
                        }
                        else
                        {
                            VitalLabel.text = UIUtility.FormatVipText(vip_max);
                        }
                    }

                    if (DiamondNumLabel != null)
                    {
                        DiamondNumLabel.text = dataConf.vital_cash_price[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                    }

                    if (treasure.BindCash > 0 || treasure.Cash == 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 2;
                        DiamondIcon.spriteName = DiamondIconBl;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;
                    }
                    else if (treasure.Cash > 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 3;
                        DiamondIcon.spriteName = DiamondIconG;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;
                    }
                    cashState = CASHSTATE_TYPE.OFF;
                }
            }
            else
            {

                if (VitalLabel != null)
                {
                    VitalLabel.text = string.Format(UEGlobal.GetString("STRENGTHPOINT_NORMAL"),
                        (vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - mTimesUsed));
                }

                if (haveItemNum >= dataConf.vital_item_num[mConfTimes])
                {
                    // The item effect and the item count label are rebuilt only when entering item
                    // mode.
                    if (cashState != CASHSTATE_TYPE.USINGITEM)
                    {
                        if (EffectNode != null)
                        {
                            UEMonoTools.DestroyAllChildren(EffectNode, false);
                        }
                        UEGlobal.AddUIEffect(mEffectPath2, EffectNode.transform);

                        if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
                        {
                            if (ItemNumLabel != null)
                            {
                                ItemNumLabel.text = dataConf.vital_item_num[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                            }
                        }
                        else
                        {
                            if (ItemNumLabel != null)
                            {
                                ItemNumLabel.text = dataConf.vital_item_num[mConfTimes].ToString();
                            }
                        }
                        cashState = CASHSTATE_TYPE.USINGITEM;
                    }
                }
                else
                {
                    mData.Num = dataConf.vital_cash_price[mConfTimes];
                    if (treasure.BindCash > 0 || treasure.Cash == 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 2;
                        DiamondIcon.spriteName = DiamondIconBl;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;
                    }
                    else if (treasure.Cash > 0 && MiddleDiamondBtn != null && DiamondIcon != null)
                    {
                        mData.type = 3;
                        DiamondIcon.spriteName = DiamondIconG;
                        MiddleDiamondBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;
                    }

                    if (mTimesUsed == vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times)
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[vipConf.level_conf[mInfo.VipLevel].max_vital_buy_times - 1].ToString();
                        }
                    }
                    else
                    {
                        if (DiamondNumLabel != null)
                        {
                            DiamondNumLabel.text = dataConf.vital_cash_price[mConfTimes].ToString();
                        }
                    }

                    // The funds check picks bind cash or cash, and each of those two states
                    // rebuilds its effect only once on entry.
                    long offset = 0;
                    mCashCost = dataConf.vital_cash_price[mConfTimes];
                    if (treasure.CheckCash(dataConf.vital_cash_price[mConfTimes], ref offset, true))
                    {
                        if (treasure.BindCash > 0 || treasure.Cash == 0)
                        {
                            if (cashState != CASHSTATE_TYPE.USINGBINDCASH)
                            {
                                if (EffectNode != null)
                                {
                                    UEMonoTools.DestroyAllChildren(EffectNode, false);
                                }
                                UEGlobal.AddUIEffect(mEffectPath4, EffectNode.transform);
                                cashState = CASHSTATE_TYPE.USINGBINDCASH;
                            }
                        }
                        else if (treasure.Cash > 0)
                        {
                            if (cashState != CASHSTATE_TYPE.USINGCASH)
                            {
                                if (EffectNode != null)
                                {
                                    UEMonoTools.DestroyAllChildren(EffectNode, false);
                                }
                                UEGlobal.AddUIEffect(mEffectPath2, EffectNode.transform);


                                cashState = CASHSTATE_TYPE.USINGCASH;
                            }
                        }
                    }
                    else
                    {
                        // Unaffordable: effects are cleared, but cashState is left as it was.
                        if (cashState != CASHSTATE_TYPE.OFF)
                        {
                            if (EffectNode != null)
                            {
                                UEMonoTools.DestroyAllChildren(EffectNode, false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a vital update. Only free, item and cash increase reasons count as purchases. For
    /// them it updates the purchase count, hides the tips, appends a history row, starts the sprite
    /// animation and rebuilds the layout.
    /// </summary>
    public void SetVital(int vital, short times, int delta, byte reason)
    {
        UEHostTreasure dia = UEGlobal.GetHostTreasure();
        if (dia == null)
            return;

        if (reason != (UInt32)PktUpdateVital.DType.INC_BY_FREE &&
            reason != (UInt32)PktUpdateVital.DType.INC_BY_ITEM &&
            reason != (UInt32)PktUpdateVital.DType.INC_BY_CASH)
        {//非回复诗集，掉落体力
            // Other reasons only refresh the vital label and leave the purchase state unchanged.
            if (StrengthLabel != null)
            {
                StrengthLabel.text = dia.GetVitalStr(false);
            }
            return;
        }

        // The new purchase count feeds mConfTimes and the cap test in the UpdateUI call below.
        mTimesUsed = times;

        if (FreeTip.activeSelf)
        {
            FreeTip.SetActive(false);
        }
        if (ItemTip.activeSelf)
        {
            ItemTip.SetActive(false);
        }
        if (DiamondTip.activeSelf)
        {
            DiamondTip.SetActive(false);
        }

        // StrengthData is a struct, so this is a copy. Setting NumGet here does not change mData.
        StrengthData newVitalData = mData;
        newVitalData.NumGet = delta;
        CellData.Add(newVitalData);

        // The scroll view is re-initialised with the new count and scrolled to the newest row.
        if (ScrollView != null)
        {
            ScrollView.Init(CellData.Count, this.OnCreateScrollCell);
            ScrollView.UpdateView();
            ScrollView.ScrollToBottom(false);
        }
        // The base is CurVital minus the gain. For example, CurVital 120 with delta 20 gives 100.
        StartCoroutine(SimulateVitalDrop(dia.CurVital - newVitalData.NumGet, newVitalData, reason));
        // Cleared before UpdateUI so that the rebuilt layout leaves free mode after any purchase.
        Free = false;
        UpdateUI();
        mInOpt = false;
    }

    /// <summary>
    /// Scroll view callback. It fills the cell for row index from CellData and does nothing if the
    /// cell lacks a DlgStrengthPointCell.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        var temp = item.GetComponent<DlgStrengthPointCell>();
        if (temp != null)
        {
            temp.Init(index, CellData[index]);
        }
    }

    /// <summary>
    /// Launches the flying sprites for one purchase. All work happens before the single yield, so
    /// it completes in the frame the coroutine starts.
    /// </summary>
    public IEnumerator SimulateVitalDrop(int vitalBase, StrengthData data, byte reason)
    {
        List<int> indexList = new List<int>();
        int nActiveNum = 0;
        for (int i = 0; i < DlgStrengthPoint.SpritesMaxNum; ++i)
        {
            if (mSpritesLst[i].activeSelf)
            {
                indexList.Add(i);
                ++nActiveNum;
            }
        }

        // Cash purchases also show the two tween sprites and play tween group 4 on this panel.
        if (reason == (UInt32)PktUpdateVital.DType.INC_BY_CASH)
        {
            if (TweenSprite1 != null && TweenSprite2 != null)
            {
                TweenSprite1.gameObject.SetActive(true);
                TweenSprite2.gameObject.SetActive(true);
            }
            UEUITools.PlayTween(gameObject, 4, true, false);
        }

        // When more than 50 sprites are still in flight, their waits are shortened to free slots
        // sooner.
        if (nActiveNum > 50)
            FreeSprites(indexList);

        mStrenthNum = vitalBase;
        int curSpriteNum = 0;
        // Cash purchases launch 25 sprites, others 5.
        if (reason == (UInt32)PktUpdateVital.DType.INC_BY_CASH)
        {
            curSpriteNum = 25;
        }
        else
        {
            curSpriteNum = 5;
        }

        for (int i = 0; i < curSpriteNum; ++i)
        {
            // Each sprite takes the first inactive slot. With all 80 active, the inner loop finds
            // none and that sprite is simply not launched.
            for (int j = 0; j < DlgStrengthPoint.SpritesMaxNum; ++j)
            {
                if (!mSpritesLst[j].activeSelf)
                {
                    mSpritesLst[j].SetActive(true);
                    ActiveSpriteData tempdata = new ActiveSpriteData();
                    tempdata.index = j;

                    tempdata.time = Time.realtimeSinceStartup;
                    mSpritesActiveTimeLst[j] = tempdata;
                    UIPara para = mSpritesLst[j].GetComponent<UIPara>();

                    if (para != null)
                    {
                        para.SpritesLst = mSpritesLst;
                        // Integer division splits the gain per sprite. For example, 23 over 5
                        // sprites gives 4 each, and the remainder of 3 is not given to any sprite.
                        // A gain of 20 over 25 sprites gives 0 each.
                        para.MoneyEachTime = (int)((long)data.NumGet / curSpriteNum);
                        para.MoneyGet = data.NumGet / curSpriteNum;
                        para.SwitchSecondDrop = false;
                        para.TipType = (int)UE_BASE_TYPE.MONEYTYPE.Strength;
                        para.MoneyBase = vitalBase;
                    }
                    break;
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Calls ReduceWaitTime on the UIPara of each listed pool index.
    /// </summary>
    public void FreeSprites(List<int> lst)
    {
        for (int i = 0; i < lst.Count; ++i)
        {
            UIPara para = mSpritesLst[lst[i]].GetComponent<UIPara>();
            if (para != null)
            {
                para.ReduceWaitTime();
            }
        }
    }

    /// <summary>
    /// Adds num to StrengthNum even when no label is shown, then displays value/max. The max is
    /// max_vital[Level - 1] (Level 30 reads slot 29). It is 0 when the level is outside the table,
    /// and "-/-" is shown when the config is missing.
    /// </summary>
    public void SetStrengthNum(long num)
    {
        StrengthNum += num;
        if (StrengthLabel != null)
        {
            UEHostPlayer me = UEGlobal.GetHostPlayer();
            if (me == null)
                return;
            LEVEL_VITAL_MAX_CONFIG vitalConf = UEDataUtil.GetVitalMaxConfig();
            if (vitalConf != null)
            {
                int maxNum = 0;
                if (me.Level - 1 >= 0 && me.Level - 1 < vitalConf.max_vital.Length)
                    maxNum = vitalConf.max_vital[me.Level - 1];
                StrengthLabel.text = StrengthNum + "/" + (maxNum).ToString();
            }
            else
            {
                StrengthLabel.text = "-/-";
            }
        }
    }

    public void DisplayMoney()
    {
        // Refreshes only the coin label. GoldLabel must be assigned.
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
            return;
        GoldLabel.text = UEGlobal.GetHostTreasure().GetMoneyStr();
    }

    //显示钻石帮助
    void OnHelpClick()
    {
        // Opens the cash help dialog. OnInit wires it to BindDimandBtn.
        UEGlobal.GetUIMan().OpenDialog<DlgCashHelp>(false);
    }

    // 打开钻石充值界面
    public void OnGetDiamondClick()
    {
        // 功能开关
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE)) return;

        // Opens the charge dialog, when it returns one, on its charge tab.
        DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (dlg != null)
        {
            dlg.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
        }
    }

    /// <summary>
    /// Drops the pool list references. The sprite GameObjects are children of SpritesRoot under
    /// this transform, so Unity destroys them along with the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        mSpritesLst = null;
        mSpritesActiveTimeLst = null;
    }
}
