/*
 * Runs a panel where the player spends cash or bind cash for gold, shows the results and animates
 * the gold received. OnInit wires the buttons, fills the currency labels, asks the server for the
 * current state, and builds pools of 80 gold sprites and 10 pairs of crit labels. SetTimes and
 * SetGetMoney store the purchase count in mTimesUsed and call UpdateUI, which reads the cost and
 * gain tables, picks the cash or bind-cash icon and effect, and enables or greys the button.
 * SetGetMoney also logs a MidasData record to the scroll list and starts SimulateGoldDrop to
 * launch pooled sprites. Tick re-enables the button after the click cooldown and calls UpUIForTick
 * about every 500 ms; cashState stops that refresh from rebuilding effects that have not changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


using EID_CALLBACK = UIEventListener.VoidDelegate;

public class DlgMidas : DlgPanel
{
    /// <summary>
    /// DiamondLabel1 shows the treasure's cash string and DiamondLabel2 its bind-cash string;
    /// OnInit, UpUIForTick and UpdateUI all refresh them.
    /// </summary>
    public UILabel DiamondLabel1;
    public UILabel DiamondLabel2;
    public UILabel GoldLabel;
    public UILabel StrengthLabel;
    public UILabel DailyTaskLabel;

    /// <summary>
    /// GoldSprite is each pooled sprite's EndObj, and GetMoneyBtn is its StartObj.
    /// </summary>
    public UISprite GoldSprite;          
    public DlgButton DiamondBtn;              
    public DlgButton BindDimandBtn;              
    public DlgButton GoldBtn;             
    public DlgButton StrengthBtn;             
    public DlgButton DailyTaskBtn;        

    public DlgScrollView ScrollView;
    /// <summary>
    /// Cells is never read in this class; the scroll view builds its cells through
    /// OnCreateScrollCell from CellData.
    /// </summary>
    public DlgMidasCell[] Cells;

    public DlgButton GetMoneyBtn;          
    public UILabel GetMoneyLabel;          
    public UISprite DiamondIcon;          
    /// <summary>
    /// DiamondLabel shows the cost of the current tier, and GoldLabel1 shows that tier's gold plus
    /// the level bonus.
    /// </summary>
    public UILabel DiamondLabel;           
    public UILabel GoldLabel1;             
    public UILabel Label1;                 

    /// <summary>
    /// CritLabel and CritLabel1 are templates, each cloned CritNum2 (10) times in OnInit; the
    /// clones show the crit text.
    /// </summary>
    public UILabel CritLabel;              
    public UILabel CritLabel1;             

    /// <summary>
    /// GoldCenterSprite is the template cloned SpritesMaxNum times for the gold-drop pool.
    /// </summary>
    public UISprite GoldCenterSprite;

    public GameObject cutline1 = null;
    public GameObject cutline2 = null;

    /// <summary>
    /// CellData holds one record per purchase made while the panel is open, appended by
    /// SetGetMoney; the scroll view's cell count is its Count.
    /// </summary>
    public List<MidasData> CellData = new List<MidasData>();
    /// <summary>
    /// mSpritesLst is the fixed pool of SpritesMaxNum sprite objects; a sprite is in use exactly
    /// when its GameObject is active.
    /// </summary>
    private List<GameObject> mSpritesLst = new List<GameObject>();

    /// <summary>
    /// ActiveSpriteData records when a pooled sprite was last activated; index matches its position
    /// in mSpritesLst.
    /// </summary>
    public struct ActiveSpriteData
    {
        public float time;              
        public int index;
    }
    private List<ActiveSpriteData> mSpritesActiveTimeLst = new List<ActiveSpriteData>();

    /// <summary>
    /// COOLDOWN_TIME is compared with differences of BelraVex.BelraVexRoot.RealTime.RealTime in
    /// DoGetMoney and Tick.
    /// </summary>
    public const float COOLDOWN_TIME = 0.5f;           
    /// <summary>
    /// These constants serve both as crit-count thresholds in SimulateGoldDrop and as sprite
    /// counts: 5, 10, 15 or 20 sprites per purchase. CritNum2 is also the crit-label pool size, and
    /// CritNum4 is compared with the VIP level.
    /// </summary>
    public const int CritNoNum = 5;	                   
    public const int CritNum2 = 10;                    
    public const int CritNum3 = 15;                    
    public const int CritNum4 = 20;                    
    public const int SpritesMaxNum = 80;               
    public const float ScaleFactor = 3;                
    /// <summary>
    /// MidasData is one purchase result shown in the scroll list. diamondNum is the cash spent,
    /// goldNum the tier's base gold, critNum the multiplier, bind whether bind cash was used,
    /// getMoney the gold actually received, and critFactor the level-based bonus.
    /// </summary>
    public struct MidasData
    {
        public int diamondNum;                         
        public long goldNum;                           
        public int critNum;                            
        public bool bind;                              
        public long getMoney;                          
        public long critFactor;                        
    }

    /// <summary>
    /// mTimesUsed is the number of purchases already made. It indexes midas_cost_cash and
    /// midas_get_money while it is below the VIP limit, and marks the panel as exhausted when it
    /// equals the limit.
    /// </summary>
    private short mTimesUsed;                          
    private bool mCrit = false;                        
    /// <summary>
    /// mCritLabels and mCritLabels1 are parallel pools of CritNum2 labels each; a label is busy
    /// while its GameObject is active.
    /// </summary>
    private List<UILabel> mCritLabels = new List<UILabel>();                 
    private List<UILabel> mCritLabels1 = new List<UILabel>();
    private Vector3 mCritStartPosition = Vector3.zero;	 

    /// <summary>
    /// mEffectPath1 and mEffectPath3 are added once per purchase in DoGetMoney. mEffectPath2 and
    /// mEffectPath4 are the effects kept on EffectNode while a purchase is affordable.
    /// </summary>
    private const string mEffectPath1 = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";                 
    private const string mEffectPath2 = "Effect&UI&Prefabs&UI_DianJin_Jin_XunHuan";                    
    private const string mEffectPath3 = "Effect&UI&Prefabs&UI_DianJin_Lan_BaoGuang";                   
    private const string mEffectPath4 = "Effect&UI&Prefabs&UI_DianJin_Lan_XunHuan";                 

    /// <summary>
    /// These sprite names go to both DiamondIcon and the button sprite: DiamondIconBl when there is
    /// bind cash or no cash, DiamondIconG otherwise.
    /// </summary>
    private const string DiamondIconG = "common_ico_diamond_gold";        
    private const string DiamondIconBl = "common_ico_diamond_blue";       

    /// <summary>
    /// EffectNode holds at most the current effect; every method clears its children before adding
    /// a new one.
    /// </summary>
    public GameObject EffectNode = null;

    /// <summary>
    /// TweenSprite1 and TweenSprite2 are only switched on here, for crit counts of CritNoNum or
    /// more.
    /// </summary>
    public UISprite TweenSprite1;                       
    public UISprite TweenSprite2;                      

    /// <summary>
    /// LogObj is hidden once the first record is added. TouchTipObj is shown only while the button
    /// is enabled and no purchase has been sent yet.
    /// </summary>
    public GameObject LogObj;                           
    public GameObject TouchTipObj;                      
    /// <summary>
    /// mInfo is read once in OnInit; its VipLevel indexes vip.level_conf everywhere the purchase
    /// limit is needed.
    /// </summary>
    private UEHostVip mInfo;
    /// <summary>
    /// mLastClick holds the time of the last purchase actually sent, in the same clock as
    /// COOLDOWN_TIME.
    /// </summary>
    private float mLastClick = 0f;
    private GameObject mSpritesRoot;

    /// <summary>
    /// mCost is the cash the next purchase needs, as checked by OnGetMoneyClick. It is set from
    /// midas_cost_cash[mTimesUsed] by UpdateUI and UpUIForTick.
    /// </summary>
    private long mNowMoney = 0;               
    private long mCost = 0;
    private long mGoldNum = 0;

    /// <summary>
    /// mCntFreshInfo accumulates frame time in milliseconds; Tick resets it each time it passes
    /// 500.
    /// </summary>
    private UECounter mCntFreshInfo;    
    /// <summary>
    /// touchCount counts purchases sent by DoGetMoney; while it is zero, UpdateUI may show
    /// TouchTipObj.
    /// </summary>
    private int touchCount = 0;
    /// <summary>
    /// cashState records which looping effect and icon UpUIForTick last applied. STAR is only the
    /// starting value, and it differs from the other three, so the first refresh always applies a
    /// state.
    /// </summary>
    public enum CASHSTATE_TYPE
    {
        STAR,                                         
        USINGCASH,                                     
        USINGBINDCASH,                                 
        OFF                                           
    }
    /// <summary>
    /// GoldNum is the gold total shown on GoldLabel by SetGoldNum; OnInit seeds it from the
    /// treasure's Money.
    /// </summary>
    public long GoldNum = 0;                              
    public CASHSTATE_TYPE cashState = CASHSTATE_TYPE.STAR;   
    

    

    /// <summary>
    /// OnInit wires the buttons and fills the labels from the host treasure, then requests the
    /// panel's state from the server before building the sprite and crit-label pools.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // Tick compares the counter against 500 ms, so the 10000 period set here is not the
        // refresh interval.
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = 10000;                            
        mCntFreshInfo.Reset(false);

        // If no VIP info exists, mInfo stays null, yet Tick, UpUIForTick and UpdateUI all read
        // mInfo.VipLevel.
        if (UEGlobal.GetVipInfo() != null)
        {
            mInfo = UEGlobal.GetVipInfo();
        }

        if (GetMoneyBtn != null)
        {
            GetMoneyBtn.SetOnClickCallback(OnGetMoneyClick);
        }
        if (DiamondBtn != null)
        {
            DiamondBtn.SetOnClickCallback(OnGetDiamondClick);
        }
        if (StrengthBtn != null)
        {
            StrengthBtn.SetOnClickCallback(OnVitalClick);
        }
        if (DailyTaskBtn != null)
        {
            DailyTaskBtn.SetOnClickCallback(OnDailyTaskClick);
        }
        if(BindDimandBtn != null)
        {
            BindDimandBtn.SetOnClickCallback(OnHelpClick);
        }

        // If the player or treasure is missing, the method returns before the sprite and label
        // pools are built and before GoldNum is seeded.
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return;
        }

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

        RefreshDailyTaskState();

        if (DiamondLabel != null)
        {
            DiamondLabel.text = string.Empty;
        }
        if (GoldLabel1 != null)
        {
            GoldLabel1.text = string.Empty;
        }
        if (Label1 != null)
        {
            Label1.gameObject.SetActive(false);
        }

        // The server's reply is expected to arrive later, through SetTimes or SetGetMoney, so the
        // labels cleared above stay empty until then.
        UEC2SCmd.CmdMidasGetMidasInfo();

        // 创建金币精灵的父节点

        mSpritesRoot = UEMonoTools.NewGameObject("SpritesRoot");
        // The root sits at the button's world position, so every pooled sprite, placed at local
        // zero, starts from the button.
        mSpritesRoot.transform.parent = this.transform;
        mSpritesRoot.transform.position = GetMoneyBtn.gameObject.transform.position;
        mSpritesRoot.transform.localScale = new Vector3(1f,1f,1f);

        if(ScrollView!=null)
        {
            // At init CellData is usually empty, so the list starts with no rows; SetGetMoney
            // repeats this Init after each append.
            ScrollView.Init(CellData.Count, OnCreateScrollCell, null);
            ScrollView.UpdateView(-1);
        }

        // Unlike the button wiring above, this loop dereferences GetMoneyBtn, GoldCenterSprite,
        // GoldSprite and cutline2 without null checks, so all of them must be assigned.
        for (int i = 0; i < SpritesMaxNum; i++)
        {
            UISprite sprite = UEMonoTools.Instantiate(GoldCenterSprite) as UISprite;
            sprite.transform.parent = mSpritesRoot.transform;
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localScale = new Vector3(1f,1f,1f);

            mSpritesLst.Add(sprite.gameObject);

            // The collider takes the sprite's atlas width and height with zero depth, so each
            // sprite receives clicks over its drawn area.
            sprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(sprite.GetAtlasSprite().width,
                                                                            sprite.GetAtlasSprite().height, 0);
            sprite.gameObject.AddComponent<DlgButton>();
            // UIPara carries the flight data for each sprite: start and end objects, ground, the
            // gold label to update, its pool index, and the shared root. SimulateGoldDrop fills in
            // the money fields on activation.
            UIPara para = sprite.gameObject.AddComponent<UIPara>();
            para.StartObj = GetMoneyBtn.gameObject;
            para.EndObj = GoldSprite.gameObject;
            para.Ground = cutline2.gameObject;
            para.NumLabel = GoldLabel;
            para.Index = i;
            para.MoneyLabel1 = Label1;
            para.SpriteRoot = mSpritesRoot;  

            // One timing entry is created per sprite so that SimulateGoldDrop can overwrite it in
            // place by index.
            ActiveSpriteData data;
            data = new ActiveSpriteData();
            data.index = i;
            data.time = 0f;
            mSpritesActiveTimeLst.Add(data);

            sprite.gameObject.SetActive(false);
        }

        // Both crit-label pools are filled in the same loop, so they always hold the same count,
        // CritNum2.
        for (int i = 0; i < CritNum2; i++)
        {
            UILabel label = UEMonoTools.Instantiate(this.CritLabel) as UILabel;
            label.transform.parent = this.transform;
            label.transform.localPosition = Vector3.zero;
            label.transform.localScale = new Vector3(1f, 1f, 1f);
            label.gameObject.SetActive(false);
            mCritLabels.Add(label);

            UILabel label1 = UEMonoTools.Instantiate(this.CritLabel1) as UILabel;
            label1.transform.parent = this.transform;
            label1.transform.localPosition = Vector3.zero;
            label1.transform.localScale = new Vector3(1f, 1f, 1f);
            label1.gameObject.SetActive(false);
            mCritLabels1.Add(label1);
        }

        // GoldNum starts from the treasure balance, and SetGoldNum adds to it.
        GoldNum = treasure.Money;
    }

    /// <summary>
    /// RefreshDailyTaskState fills DailyTaskLabel with the task manager's summary of every
    /// daily-task type; with no task manager the label becomes empty.
    /// </summary>
    public void RefreshDailyTaskState()
    {
        if (DailyTaskLabel != null)
        {
            string label = string.Empty;

            UEHostTask task = UEGlobal.GetHostTaskMan();
            if (task != null)
            {
                task.GetDailyTaskCompleteResult(ref label, UETaskUIMan.TASK_DATELY_TYPE.ALL);
            }

            DailyTaskLabel.text = label;
        }
    }
        
    /// <summary>
    /// OnGetDiamondClick does nothing when the charge function is switched off; otherwise it opens
    /// the charge dialog on its CHARGE tab.
    /// </summary>
    public void OnGetDiamondClick()
    {
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
        {
            return;
        }

        DlgChargeMain panel = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (panel != null)
        {
            panel.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
        }
    }

    /// <summary>
    /// OnGetMoneyClick checks affordability of mCost, optionally asks for confirmation, then calls
    /// DoGetMoney. The check here runs even when Tick has already enabled the button, because Tick
    /// does not check cash.
    /// </summary>
    public void OnGetMoneyClick()
    {
        UEHostTreasure treas = UEGlobal.GetHostTreasure();
        if (treas == null)
        {
            return;
        }

        long cashNotHave = 0L;
        // When the player lacks the cash, the click ends here; the extra flags passed to CheckCash
        // are what separates this call from the silent checks in UpdateUI and UpUIForTick.
        if (!treas.CheckCash(mCost, ref cashNotHave, true, true))
        {
            return;
        }

        // With the double-check switch on, the purchase waits for the OK button; Cancel or closing
        // the box sends nothing.
        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            string info = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_MIDAS"), mCost);

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, info, string.Empty,
                delegate(DlgMsgBox.MB_BUTTON whickBtn, object info1, object info2, object info3)
                {
                    if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                    {
                        DoGetMoney();
                    }
                }, null);
        }
        else
        {
            DoGetMoney();
        }
    }
    
    /// <summary>
    /// DoGetMoney sends one purchase request and starts a cooldown. The button stays disabled until
    /// Tick sees that COOLDOWN_TIME has passed.
    /// </summary>
    private void DoGetMoney()
    {
        // Calls within 0.5 of the last accepted purchase are ignored. For example, with the last
        // purchase at 10.2, a call at 10.6 does nothing and a call at 10.8 proceeds.
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME)
        {
            UEHostTreasure treas = UEGlobal.GetHostTreasure();
            if (treas == null)
            {
                return;
            }

            UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
            // The one-shot effect follows the same rule as the icon: bind cash present or cash at
            // zero picks mEffectPath3, otherwise mEffectPath1.
            if (treas.BindCash > 0 || treas.Cash == 0)
            {
                UEGlobal.AddUIEffect(mEffectPath3, this.EffectNode.transform, null);
            }
            else if (treas.Cash > 0)
            {
                UEGlobal.AddUIEffect(mEffectPath1, this.EffectNode.transform, null);
            }
            
            // The request is sent before mLastClick is updated. The result comes back through
            // SetGetMoney, which logs it and animates the gold.
            UEC2SCmd.CmdMidasGetMoney();
            mLastClick = BelraVex.BelraVexRoot.RealTime.RealTime;
            if (GetMoneyBtn != null)
            {
                GetMoneyBtn.SetEnable(false, true);
            }

            if (TouchTipObj != null)
            {
                if (TouchTipObj.activeSelf == true)
                {
                    TouchTipObj.SetActive(false);
                }
            }
            // Once touchCount is non-zero, UpdateUI never shows TouchTipObj again for this panel
            // instance.
            touchCount++;
        }
    }

    /// <summary>
    /// Each frame, Tick re-enables the button after the cooldown unless the purchase limit is
    /// reached, syncs GoldLabel when no sprite is flying, and drives the periodic UpUIForTick.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        UEHostTreasure treas = UEGlobal.GetHostTreasure();
        if(treas == null)
        {
            return;
        }

        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        if (vip == null)
        {
            return;
        }

        // The button is re-enabled whenever the cooldown has passed and the limit is not yet
        // reached. Affordability is left to OnGetMoneyClick.
        if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastClick > COOLDOWN_TIME && mTimesUsed != vip.level_conf[mInfo.VipLevel].max_midas_times)
        {
            if (GetMoneyBtn != null)
            {
                GetMoneyBtn.SetEnable(true, true);
            }
        }

        // While any pooled sprite is active, GoldLabel is left alone; each sprite's UIPara holds
        // GoldLabel as its NumLabel.
        bool bMidas = false;
        for (int i = 0; i < mSpritesLst.Count; i++)
        {
            if (mSpritesLst[i].activeSelf == true)
            {
                bMidas = true;
            }
        }

        if (!bMidas)
        {
            if (GoldLabel != null)
            {
                GoldLabel.text = treas.GetMoneyStr();
            }
        }

        // Frame time is truncated to whole milliseconds, so a 16.7 ms frame adds 16.
        int deltaMilliseconds = (int)(Time.deltaTime * 1000);
        mCntFreshInfo.IncCounter((uint)deltaMilliseconds);

        // For example, at about 16 ms per frame, the counter passes 500 after 32 frames;
        // UpUIForTick then runs and the count restarts from zero.
        if (mCntFreshInfo.counter > 500)
        {
            UpUIForTick();
            mCntFreshInfo.Reset(false);
        }
    }

    public void OnVitalClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
    }

    //打开地图界面
    public void OnDailyTaskClick()
    {

        // 当前角色在副本中，打开地图界面时给出提示
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP"),
                                DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UEGlobal.GetUIMan().OpenDialog<DlgMap>(false);
    }



    /// <summary>
    /// UpUIForTick is the periodic refresh. It updates the balances and labels like UpdateUI, but
    /// it touches icons and effects only when the needed cashState differs from the stored one, so
    /// looping effects are not re-created every half second.
    /// </summary>
    public void UpUIForTick()
    {
        UEHostTreasure treas = UEGlobal.GetHostTreasure();
        if (treas == null)
        {
            return;
        }

        if (DiamondLabel1 != null)
        {
            DiamondLabel1.text = treas.GetCashStr();
        }

        if (DiamondLabel2 != null)
        {
            DiamondLabel2.text = treas.GetBindCashStr();
        }

        // A missing midas or VIP config stops the refresh after the balance labels are updated.
        MIDAS_CONFIG midas = UEDataUtil.GetMidasConfig();
        if (midas == null)
        {
            return;
        }

        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        if (vip == null)
        {
            return;
        }

        // The same icon rule as elsewhere applies, except that the sprite names are written only
        // when cashState is not already the matching value.
        if (treas.BindCash > 0 || treas.Cash == 0 && GetMoneyBtn != null && DiamondIcon != null)
        {
            if (cashState != CASHSTATE_TYPE.USINGBINDCASH)
            {
                DiamondIcon.spriteName = DiamondIconBl;
                GetMoneyBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;
            }          
        }
        else if (treas.Cash > 0 && GetMoneyBtn != null && DiamondIcon != null)
        {
            if (cashState != CASHSTATE_TYPE.USINGCASH)
            {
                DiamondIcon.spriteName = DiamondIconG;
                GetMoneyBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;
            }            
        }
        //金币换算
        long goldnum = (long)(UEGlobal.GetHostPlayer().Level * midas.goldfactor);
        //显示信息
        if (mTimesUsed == vip.level_conf[mInfo.VipLevel].max_midas_times)
        {
            // At the limit this block runs once, then cashState becomes OFF. The labels show the
            // last tier, at index max_midas_times - 1, so both tables need at least
            // max_midas_times entries.
            if (cashState != CASHSTATE_TYPE.OFF)
            {
                if (GetMoneyBtn != null)
                {
                    mCost = vip.level_conf[mInfo.VipLevel].max_midas_times;
                    GetMoneyBtn.SetEnable(false, true);
                }

                if (DiamondLabel != null)
                {
                    // For example, with a limit of 10, the label shows midas_cost_cash[9], the
                    // cost of the final purchase.
                    DiamondLabel.text = midas.midas_cost_cash[vip.level_conf[mInfo.VipLevel].max_midas_times - 1].ToString();
                }
                if (GoldLabel1 != null)
                {
                    GoldLabel1.text = (midas.midas_get_money[vip.level_conf[mInfo.VipLevel].max_midas_times - 1] + goldnum).ToString();
                }
                if (GetMoneyLabel != null)
                {
                    string vipstr = string.Format(UEGlobal.GetString("MIDAS_VIP"), (mInfo.VipLevel + 1));
                    // GetMoneyLabel shows the fixed max text when the VIP level equals CritNum4
                    // (20); otherwise it formats MIDAS_VIP with the next level, VipLevel + 1.
                    if (mInfo.VipLevel == CritNum4)
                    {
                        GetMoneyLabel.text = UEGlobal.GetString("MIDAS_VIP_MAX");
                    }
                    else
                    {
                        GetMoneyLabel.text = UIUtility.FormatVipText(vipstr);
                    }
                    
                }
                if (EffectNode != null)
                {
                    UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
                }
                cashState = CASHSTATE_TYPE.OFF;
            }
        }
        else
        {
            // Below the limit, mTimesUsed selects the next tier; after 3 purchases, the cost is
            // midas_cost_cash[3].
            mCost = midas.midas_cost_cash[mTimesUsed];

            long needCashNotHave = 0L;
            // An affordable purchase keeps the looping effect that matches the cash type. An
            // unaffordable one clears effects and switches to OFF; the button state is not changed
            // here.
            if (treas.CheckCash(midas.midas_cost_cash[mTimesUsed], ref needCashNotHave, true, false))
            {
                // Each looping effect is rebuilt only when cashState changes, which avoids
                // stacking effects on EffectNode.
                if (treas.BindCash > 0 || treas.Cash == 0)
                {
                    if (cashState != CASHSTATE_TYPE.USINGBINDCASH)
                    {
                        if (this.EffectNode != null)
                        {
                            UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
                        }
                        UEGlobal.AddUIEffect(mEffectPath4, this.EffectNode.transform, null);
                        cashState = CASHSTATE_TYPE.USINGBINDCASH;
                    }
                    
                }
                else if (treas.Cash > 0)
                {
                    if (cashState != CASHSTATE_TYPE.USINGCASH)
                    {
                        if (this.EffectNode != null)
                        {
                            UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
                        }
                        UEGlobal.AddUIEffect(mEffectPath2, this.EffectNode.transform, null);
                        cashState = CASHSTATE_TYPE.USINGCASH;
                    }
                    
                }
            }
            else
            {
                if (this.EffectNode != null)
                {
                    UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
                }
                cashState = CASHSTATE_TYPE.OFF;
            }

            if (DiamondLabel != null)
            {
                DiamondLabel.text = midas.midas_cost_cash[mTimesUsed].ToString();
            }
            if (GoldLabel1 != null)
            {
                GoldLabel1.text = (midas.midas_get_money[mTimesUsed] + goldnum).ToString();
            }
            if (GetMoneyLabel != null)
            {
                // The label shows the purchases left. For example, with a limit of 10 and
                // mTimesUsed 3, it shows 7.
                GetMoneyLabel.text = string.Format(UEGlobal.GetString("MIDAS_NORMAL"), 
                                                   (vip.level_conf[mInfo.VipLevel].max_midas_times - mTimesUsed));
            }
        }
    }

    /// <summary>
    /// UpdateUI is the full refresh used after a server reply. It always clears and re-adds the
    /// looping effect and can only disable the button; re-enabling is left to Tick. It does not
    /// update cashState.
    /// </summary>
    public void UpdateUI()
    {
        UEHostTreasure treas = UEGlobal.GetHostTreasure();
        if (treas == null)
        {
            return;
        }
       
        if (DiamondLabel1 != null)
        {
            DiamondLabel1.text = treas.GetCashStr();
        }

        if (DiamondLabel2 != null)
        {
            DiamondLabel2.text = treas.GetBindCashStr();
        }

        MIDAS_CONFIG midas = UEDataUtil.GetMidasConfig();
        if (midas == null)
        {
            return;
        }

        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        if (vip == null)
        {
            return;
        }

        // Effects are cleared before the branches below, so an exhausted or unaffordable panel
        // ends up with no looping effect.
        if (this.EffectNode != null)
        {
            UEMonoTools.DestroyAllChildren(this.EffectNode.gameObject, false);
        }

        // The limit branch requires GetMoneyBtn to be non-null; without it, the code falls into
        // the else branch, which reads midas_cost_cash[mTimesUsed] even at the limit.
        if (mTimesUsed == vip.level_conf[mInfo.VipLevel].max_midas_times && GetMoneyBtn != null)
        {
            mCost = vip.level_conf[mInfo.VipLevel].max_midas_times;
            GetMoneyBtn.SetEnable(false, true);
        }
        else
        {
            mCost = midas.midas_cost_cash[mTimesUsed];
            //元宝够用
            long cashNotHave = 0L;
            // This check only decides which looping effect to show; the last argument differs from
            // the check in OnGetMoneyClick.
            if (treas.CheckCash(midas.midas_cost_cash[mTimesUsed], ref cashNotHave, true, false))
            {
                if (treas.BindCash > 0 || treas.Cash == 0)
                {
                    UEGlobal.AddUIEffect(mEffectPath4, this.EffectNode.transform, null);
                }
                else if (treas.Cash > 0)
                {
                    UEGlobal.AddUIEffect(mEffectPath2, this.EffectNode.transform, null);
                }
            }
            else
            {
                //持有金额小于需要金额 置灰按钮
                if (GetMoneyBtn != null)
                {
                    GetMoneyBtn.SetEnable(false, true);
                }
            }
        }

        //绑定的和元宝的颜色

        if (treas.BindCash > 0 || treas.Cash == 0 && GetMoneyBtn != null && DiamondIcon != null)
        {
            DiamondIcon.spriteName = DiamondIconBl;
            GetMoneyBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconBl;          
        }
        else if (treas.Cash > 0 && GetMoneyBtn != null && DiamondIcon != null)
        {
            DiamondIcon.spriteName = DiamondIconG;
            GetMoneyBtn.gameObject.GetComponent<UISprite>().spriteName = DiamondIconG;          
        }

        //金币换算
        long goldnum = (long)(UEGlobal.GetHostPlayer().Level * midas.goldfactor);
        //显示信息
        if (mTimesUsed == vip.level_conf[mInfo.VipLevel].max_midas_times)
        {
            // At the limit, the labels repeat the final tier's values, as in UpUIForTick.
            if (DiamondLabel != null)
            {
                DiamondLabel.text = midas.midas_cost_cash[vip.level_conf[mInfo.VipLevel].max_midas_times - 1].ToString();
            }
            if (GoldLabel1 != null)
            {
                GoldLabel1.text = (midas.midas_get_money[vip.level_conf[mInfo.VipLevel].max_midas_times - 1] + goldnum).ToString();
            }
            if (GetMoneyLabel != null)
            {
                string vipstr = string.Format(UEGlobal.GetString("MIDAS_VIP"), (mInfo.VipLevel + 1));
                if (mInfo.VipLevel == CritNum4)
                {
                    GetMoneyLabel.text = UEGlobal.GetString("MIDAS_VIP_MAX");
                }
                else
                {
                    GetMoneyLabel.text = UIUtility.FormatVipText(vipstr);
                }

            }
        }
        else
        {
            //信息

            if (DiamondLabel != null)
            {
                DiamondLabel.text = midas.midas_cost_cash[mTimesUsed].ToString();
            }
            if (GoldLabel1 != null)
            {
                GoldLabel1.text = (midas.midas_get_money[mTimesUsed] + goldnum).ToString();
            }
            if (GetMoneyLabel != null)
            {
                GetMoneyLabel.text = string.Format(UEGlobal.GetString("MIDAS_NORMAL"),
                                                   (vip.level_conf[mInfo.VipLevel].max_midas_times - mTimesUsed));
            }
        }

        // This line dereferences GetMoneyBtn and TouchTipObj without null checks. The tip is shown
        // only before the first purchase of this panel instance and only while the button is
        // enabled.
        if (GetMoneyBtn.IsEnable() && touchCount == 0)
        {
            TouchTipObj.SetActive(true);
        }
        else
        {
            TouchTipObj.SetActive(false);
        }
    }

    /// <summary>
    /// SetTimes stores the purchase count and refreshes the panel without logging a record or
    /// animating.
    /// </summary>
    public void SetTimes(short times)
    {
        mTimesUsed = times;
        UpdateUI();
    }

    /// <summary>
    /// `times` is the count after this purchase, so the purchase just made used tier times - 1.
    /// UpdateUI runs first so that the labels already show the next tier.
    /// </summary>
    public void SetGetMoney(int useCash, int useBindCash, long getMoney, short times)
    {
        mTimesUsed = times;

        UpdateUI();

        MIDAS_CONFIG midas = UEDataUtil.GetMidasConfig();
        if(midas == null)
        {
            return;
        }

        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        if(vip == null)
        {
            return;
        }

        // The level bonus is added to the tier's base gold. For example, level 50 with goldfactor
        // 20 gives 1000.
        long goldNum = (long)(UEGlobal.GetHostPlayer().Level * midas.goldfactor);

        MidasData data;
        data = new MidasData();
        // The branches differ only in diamondNum and bind; mixed spending counts as bind. If
        // neither amount is positive, the record keeps zero values but is still appended.
        if (useBindCash > 0 && useCash > 0)
        {
            data.diamondNum = useBindCash + useCash;
            data.goldNum = midas.midas_get_money[times - 1];
            // The multiplier is found by integer division of the gold received by the normal
            // yield. For example, a base of 5000, a bonus of 1000 and getMoney of 12000 give 12000
            // / 6000 = 2; 11999 would give 1.
            data.critNum = (int)(getMoney / (midas.midas_get_money[times - 1] + goldNum));
            data.bind = true;
            data.getMoney = getMoney;
            data.critFactor = goldNum;
        }
        else if (useCash > 0)
        {
            data.diamondNum = useCash;
            data.goldNum = midas.midas_get_money[times - 1];
            data.critNum = (int)(getMoney / (midas.midas_get_money[times - 1] + goldNum));
            data.bind = false;
            data.getMoney = getMoney;
            data.critFactor = goldNum;
        }
        else if (useBindCash > 0)
        {
            data.diamondNum = useBindCash;
            data.goldNum = midas.midas_get_money[times - 1];
            data.critNum = (int)(getMoney / (midas.midas_get_money[times - 1] + goldNum));
            data.bind = true;
            data.getMoney = getMoney;
            data.critFactor = goldNum;
        }

        if (data.critNum > 1)
        {
            mCrit = true;
        }
        else
        {
            mCrit = false;
        }

        UEHostTreasure treas = UEGlobal.GetHostTreasure();
        if (treas == null)
        {
            return;
        }

        // The current treasure balance minus getMoney is passed to SimulateGoldDrop as the
        // sprites' money base.
        long oldMoney = mNowMoney = treas.Money;               

        // LogObj is hidden as soon as there is at least one record to list.
        LogObj.SetActive(false);
        CellData.Add(data); 
        if(ScrollView!=null)
        {
            ScrollView.Init(CellData.Count, OnCreateScrollCell, null);
            ScrollView.UpdateView(-1);
            ScrollView.ScrollToBottom(false);
        }

        // The scan stops at the first inactive label in either pool. Any pool whose flag is still
        // true is hidden and recentred, so when all ten labels are busy, the pool is recycled
        // before a new label is shown.
        bool label = true;                  
        bool label1 = true;                 

        for (int i = 0; i < CritNum2; i++)
        {
            if (mCritLabels[i].gameObject.activeSelf == false)
            {
               label = false;
               break;
            }
            if (mCritLabels1[i].gameObject.activeSelf == false)
            {
                label1 = false;
                break;
            }                        
        }

        if (label)
        {
            for (int i = 0; i < CritNum2; i++)
            {
                mCritLabels[i].gameObject.SetActive(false);
                mCritLabels[i].transform.localPosition = Vector3.zero;
            }
        }

        if (label1)
        {
            for (int i = 0; i < CritNum2; i++)
            {
                mCritLabels1[i].gameObject.SetActive(false);
                mCritLabels1[i].transform.localPosition = Vector3.zero;
            }
        }

        // Each pool shows at most one new label per purchase: the first inactive one, and only
        // when critNum is above 1.
        for (int i = 0; i < CritNum2; i++)
        {
            if (mCritLabels[i].gameObject.activeSelf == false && data.critNum > 1)
            {
                mCritLabels[i].gameObject.SetActive(true);
                mCritLabels[i].text = string.Format(UEGlobal.GetString("MIDAS_CRIT"), data.critNum);
                UEUITools.PlayTween(mCritLabels[i].gameObject, 0, true, false);
                break;
            }
        }

        for (int i = 0; i < CritNum2; i++)
        {
            if (mCritLabels1[i].gameObject.activeSelf == false && data.critNum > 1)
            {
                mCritLabels1[i].gameObject.SetActive(true);
                mCritLabels1[i].text = string.Format(UEGlobal.GetString("MIDAS_CRIT"), data.critNum);
                UEUITools.PlayTween(mCritLabels1[i].gameObject, 0, true, false);
                break;                
            }
        }

        // SimulateGoldDrop runs as a coroutine on this panel, using the record built above.
        StartCoroutine(SimulateGoldDrop(oldMoney - getMoney, getMoney, data));        
    }

    /// <summary>
    /// OnCreateScrollCell is the scroll view's cell builder; `index` must lie within CellData,
    /// which holds as long as Init received CellData.Count.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMidasCell cell = item.GetComponent<DlgMidasCell>();
        if (cell != null)
        {
            cell.Init(index, this.CellData[index]);
        }
    }

    /// <summary>
    /// SimulateGoldDrop picks a sprite count and screen tweens from critNum, then activates that
    /// many pooled sprites and splits `money` evenly among them. Everything runs before the single
    /// yield, so the whole batch starts in one frame.
    /// </summary>
    public IEnumerator SimulateGoldDrop(long moneybase, long money, MidasData data)
    {        
        int SpriteNum = 0;                          

        // Only critNum 1 gets 5 sprites and no tween. Any other value below CritNoNum, including 0
        // from an empty record, takes the 10-sprite branch. For example, critNum 3 gives 10
        // sprites, 5 gives 15, and 7 gives 20.
        if (data.critNum == 1)
        {
            SpriteNum = CritNoNum;
        }
        //双暴
        else if(data.critNum < CritNoNum)
        {         
            UEUITools.PlayTween(this.gameObject, -2, true, false);          
            UEUITools.PlayTween(this.gameObject, 2, true, false);
            SpriteNum = CritNum2;
        }
        //三暴
        else if(data.critNum == CritNoNum)
        {
            if (TweenSprite1 != null && TweenSprite2 != null)
            {
                TweenSprite1.gameObject.SetActive(true);
                TweenSprite2.gameObject.SetActive(true);
            }
            UEUITools.PlayTween(this.gameObject, -2, true, false);          
            UEUITools.PlayTween(this.gameObject, 3, true, false);
            SpriteNum = CritNum3;
        }
        //四暴
        else if(data.critNum > CritNoNum)
        {
            if (TweenSprite1 != null && TweenSprite2 != null)
            {
                TweenSprite1.gameObject.SetActive(true);
                TweenSprite2.gameObject.SetActive(true);
            }
            UEUITools.PlayTween(this.gameObject, -2, true, false);          
            UEUITools.PlayTween(this.gameObject, 4, true, false);
            SpriteNum = CritNum4;
        }

        // Sprites still in flight are collected. If more than 50 of the 80 are busy, FreeSprites
        // asks each of them to shorten its wait so the pool frees up sooner.
        List<int> indexList = new List<int>();
        int nActiveNum = 0;
        for (int i = 0; i < SpritesMaxNum; i++)
        {
            if (mSpritesLst[i].activeSelf)
            {
                indexList.Add(i);
                nActiveNum++;
            }
        }

        if (nActiveNum > 50)
        {
            FreeSprites(indexList);
        }

        mGoldNum = moneybase;

        // Each pass takes the first inactive sprite. If all 80 are active, the pass finds none and
        // that sprite is simply not launched.
        for (int i = 0; i < SpriteNum; i++)
        {
            for (int j = 0; j < SpritesMaxNum; j++)
            {
                if (mSpritesLst[j].activeSelf == false)
                {
                    mSpritesLst[j].SetActive(true);
                    ActiveSpriteData data1;
                    data1 = new ActiveSpriteData();
                    data1.index = j;
                    data1.time = Time.realtimeSinceStartup;
                    mSpritesActiveTimeLst[j] = data1;

                    UIPara para = mSpritesLst[j].GetComponent<UIPara>();
                    if (para != null)
                    {
                        para.SpritesLst = mSpritesLst;
                        // The share uses integer division. For example, 12005 gold over 10 sprites
                        // gives 1200 per sprite.
                        para.MoneyEachTime = (int)(money / SpriteNum);
                        para.MoneyGet = (int)(money / SpriteNum);
                        para.MoneyBase = moneybase;
                    }
                    break;
                }
            }
        }
        // The one `yield return null` ends the coroutine on the next frame.
        yield return null;
    }

    /// <summary>
    /// FreeSprites calls ReduceWaitTime on the UIPara of each listed pool index; the indices must
    /// be below SpritesMaxNum.
    /// </summary>
    public void FreeSprites(List<int> lst)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            UIPara para = mSpritesLst[lst[i]].GetComponent<UIPara>();
            if (para != null)
            {
                para.ReduceWaitTime();
            }
        }
    }

    /// <summary>
    /// SetGoldNum adds `num` to the running total and redraws GoldLabel.
    /// </summary>
    public void SetGoldNum(long num)
    {
        GoldNum += num;
        if(GoldLabel!=null)
        {
            // Totals above 999999 are shown through MATH_MILLION with GoldNum / 10000. For
            // example, 1234567 is passed as 123.
            if (GoldNum > 999999)
            {
                GoldLabel.text = string.Format(UEGlobal.GetString("MATH_MILLION"), GoldNum / 10000);
            }
            else
            {
                GoldLabel.text = GoldNum.ToString();
            }
        }      
    }

    /// <summary>
    /// DisplayVital writes current over maximum vital, taking the maximum from max_vital[level -
    /// 1]. A level outside the table gives 0, and a missing config gives "-/-".
    /// </summary>
    public void DisplayVital()
    {
        if (StrengthLabel != null)
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if(hostPlayer == null)
            {
                return;
            }

            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if(treasure == null)
            {
                return;
            }

            LEVEL_VITAL_MAX_CONFIG vitalMax = UEDataUtil.GetVitalMaxConfig();
            if (vitalMax != null)
            {
                // For example, at level 1 the maximum is max_vital[0]; level 0 or a level beyond
                // the array length yields 0.
                int maxVital = (hostPlayer.Level - 1 >= 0 && hostPlayer.Level - 1 < vitalMax.max_vital.Length) ?
                    vitalMax.max_vital[hostPlayer.Level - 1] : 0;

                StrengthLabel.text = String.Format("{0}/{1}",treasure.CurVital, maxVital);
            }
            else
            {
                StrengthLabel.text = "-/-";
            }
        }
    }

    /// <summary>
    /// OnHelpClick only opens the cash help dialog; the returned panel is not used.
    /// </summary>
    public void OnHelpClick()
    {
        DlgCashHelp panel = UEGlobal.GetUIMan().OpenDialog<DlgCashHelp>(false);
    }

    /// <summary>
    /// OnDestroy drops the pool lists after the base cleanup. The sprites and labels themselves are
    /// children of this panel's transform.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        mSpritesLst = null;
        mSpritesActiveTimeLst = null;
        mCritLabels = null;
        mCritLabels1 = null;
    }
}
