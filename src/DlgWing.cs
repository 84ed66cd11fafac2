/*
 * Drives the wing screen. A scrollable list of wing cells is built from the host's wing data, and
 * for the selected wing one of four sub-panels is filled from the wing and upgrade config tables:
 * locked, upgrade, break or finished. Button callbacks send unlock, upgrade, break, time-limit
 * activation and shape-switch requests. The effect methods (EffectFly, StopLoopEffect,
 * FireCellTween, FireUpgradeEffect) play feedback animations. Each Tick animates the bless bar,
 * refreshes the page two seconds after a break, keeps the upgrade and break buttons in step with
 * their cooldowns, runs the time-limit countdown and repeats auto-upgrade. mCurSelWingID, mNowPage
 * and cellData are shared by every path. OnInit must run first because it loads mWing and
 * mWingXml.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Wing panel. The public fields hold the widgets of each sub-panel, and the private fields hold
/// the host data, the selection and the animation state that the methods below share.
/// </summary>
public class DlgWing : DlgPanel {
    /// <summary>
    /// Groups the name and value labels of one attribute row under its root object.
    /// </summary>
    public class LockedAttr {
        public GameObject root;
        public UILabel name;
        public UILabel value;
    }

    /// <summary>
    /// Like LockedAttr, with the progress bar that shows how far the attribute has been upgraded.
    /// </summary>
    public class UpgradeAttr {
        public GameObject root;
        public UILabel name;
        public UILabel value;
        public UIProgressBar progressBar;
    }

    private const string UPGRADEEFFECT = "Effect&UI&Prefabs&UI_ZuoQiShengJi";
    /// <summary>
    /// Parallel lists for the locked page: index k of each list is the k-th visible attribute row.
    /// LockedSet fills them from index 0 and hides the rows it does not use.
    /// </summary>
    public List<GameObject> AttrRootLocked;
    public List<UILabel> AttrNameLocked;
    public List<UILabel> AttrValueLocked;
    public UILabel          UnlockCondition1;
    public UILabel          UnlockCondition2;

    public DlgButton        UnlockBtn;

    public UILabel          UnlockStageLabel;
    public UILabel          UnlockStageDesLabel;
    /// <summary>
    /// Parallel lists for the upgrade page, indexed by visible row like the locked lists.
    /// AttrBaseUpgrade shows the base value and AttrValueUpgrade the bonus gained so far.
    /// </summary>
    public List<GameObject> AttrRootUpgrade;
    public List<UILabel>    AttrNameUpgrade;
    public List<UILabel>    AttrBaseUpgrade;
    public List<UILabel>    AttrValueUpgrade;
    public List<UIProgressBar>     AttrProgressBarUpgrade;

    /// <summary>
    /// One effect node per upgrade row. FireUpgradeEffect indexes it together with
    /// AttrProgressBarUpgrade, so both lists need the same row order.
    /// </summary>
    public List<GameObject> ProgressBarEffectNodeUpgrade;
    public DlgButton        UpgradeBtn;
    public DlgCheckBox      AutoUpgradeCheckBox;
    /// <summary>
    /// Material slots for upgrading. Slot i matches up_req_item[i], BuyItemBtns[i], ItemNumLst[i],
    /// ItemChooseLst[i] and ItemEffectNodeLst[i].
    /// </summary>
    public List<DlgInventoryItem>  IvtrItemLst;
	/// <summary>
	/// Optional mirror of IvtrItemLst used by the tween. It may be shorter or hold nulls, and
	/// UpgradeSet checks both before using it.
	/// </summary>
	public List<DlgInventoryItem>  IvtrItemLstTween;
    public List<DlgButton>  BuyItemBtns;
    public List<UILabel>    ItemNumLst;
    public List<GameObject> ItemChooseLst;
    public GameObject       UpgradeEffectNode;
    public UILabel          GoldLabelUpgrade;

    // tween
    public GameObject       MateriaRoot;
    public List<GameObject> ItemEffectNodeLst;

    public UILabel          UpgradeStageLabel;
    public UILabel          UpgradeStageDesLabel;


    /// <summary>
    /// Grid whose cell index is passed to OnItemCallBack and used there as an up_req_item index.
    /// </summary>
    public DlgSimpleGridView   ItemGridView;

    public DlgButton        BreakBtn;
    public UILabel          BreakStone;
    public UILabel          Gold;
    public DlgButton        BuyBreakStone;

    public UILabel          BreakGoldLabel;

    /// <summary>
    /// Break page widgets. BlessBar holds the bless fraction (0 to 1), and the effect nodes are the
    /// fly target and the glow that EffectFly and Tick use.
    /// </summary>
    public GameObject       BlessObj;
    public UISprite         BreakItemIcon;
    public DlgButton        BreakItemBtn;
    public UILabel          Bless;
    public GameObject       EffectNode;
    public UIProgressBar    BlessBar;
    public GameObject       EffectNodeBar;

    /// <summary>
    /// Finished-page rows. OKSet limits them by AttrRootUpgrade.Count, so this list needs at least
    /// as many entries.
    /// </summary>
    public List<GameObject> AttrRootOK;
    public List<UILabel>    AttrNameOK;
    public List<UILabel>    AttrValueOK;
    public UILabel          OKStageLabel;
    public UILabel          OKStageDesLabel;

    //view
    public DlgScrollView   ScrollView;
    /// <summary>
    /// Model preview. UpdateViewPort passes it the selected wing's id, scale and vertical offset
    /// from mWingXml.
    /// </summary>
    public DlgWingViewPort WingViewPort;
    public DlgButton       SwitchShapeBtn;

    /// <summary>
    /// Page roots. Each of LockedSet, UpgradeSet, BreakSet and OKSet activates exactly one of them
    /// and deactivates the other three.
    /// </summary>
    public GameObject      LockedRoot;
    public GameObject      ReinforceRoot;
    public GameObject      BreakRoot;
    public GameObject      OkRoot;

     public GameObject       ModelRoot;
     public UILabel          SwitchLabel;
     public GameObject       PropertyRoot;
   public GameObject      SkinRoot;
   public GameObject      RuneRoot;

     public GameObject       BgRoot;
     
     public DlgButton        HelpBtn;

    public DlgButton LimitTimeActiveBtn;

    public GameObject LimitTimeObj;
    public UILabel    LimitActiveTitleLabel;
    public UILabel    LimitActiveContentLabel;
    
    /// <summary>
    /// for host data
    /// </summary>
    private UEHostWing      mWing;
    /// <summary>
    /// Id of the wing whose page is shown. LockedSet, UpgradeSet and BreakSet store it, and
    /// OnSelectCell sets it before refreshing.
    /// </summary>
    public  int             mCurSelWingID;
     public int             mNowPage;         // 1:locked  2:upgrade  3:break  4ok
     /// <summary>
     /// Wing display entries (tid, name, level text, scale, yOffset), looked up by tid for cell
     /// names, stage labels and the model view.
     /// </summary>
     private List<UIDataWing>    mWingXml;
    /// <summary>
    /// One entry per list cell, in list order. The isActive and isTimeActive flags are recomputed
    /// in several places before cells are drawn. GetCurSelectIndex reloads the whole list from
    /// mWing.
    /// </summary>
    public List<WingCell>   cellData = new List<WingCell>();
     private int             mCurSelectCell;

	private GameObject      mUpragdeEffectNode;
    /// <summary>
    /// Break fly effect nodes. Begin sits under EffectNode, carries the effect and flies. End marks
    /// the old bless position on the bar and EndSecond the new one.
    /// </summary>
    private GameObject      mBreakEffectNodeBegin;
    private GameObject      mBreakEffectNodeEnd;
    private GameObject      mBreakEffectNodeEndSecond;
    /// <summary>
    /// Realtime at which the fly started. Tick splits the animation into phases by time elapsed
    /// since then.
    /// </summary>
    private float           mFlyBegin;
    /// <summary>
    /// True during the 0.25 to 0.45 second window, while Tick grows the bless bar.
    /// </summary>
    private bool            mProgressInrc;
    /// <summary>
    /// Bless bar fill per second, chosen so that 0.2 seconds of growth covers the gap between the
    /// old and new bless.
    /// </summary>
    private float           mBlessDelta;
    private bool            mFireSecond;

    /// <summary>
    /// Looping effect under UpgradeEffectNode. It is active only while the break page is shown, and
    /// StopLoopEffect hides it.
    /// </summary>
    private GameObject      mBreakLoopEffectNode;

    // for break hover
    private bool            mFireBreak;
    private float           mFireBreakTime;


    /// <summary>
    /// Time-limit countdown with its period in milliseconds. UpdateTimeStamp replaces it, and Tick
    /// advances it and writes the remaining time.
    /// </summary>
    UECounter mCounter;
    /// <summary>
    /// Material slot the upgrade is using now, taken from info.item_index in UpgradeSet.
    /// FireCellTween uses it.
    /// </summary>
    private int             mCurItemIndex;
    /// <summary>
    /// RealTime at which auto-upgrade last sent a request. It is reset to 0 whenever auto-upgrade
    /// stops.
    /// </summary>
    private float           mLastAutoUpgrade;
    private int             mScrollToIndex;
    /// <summary>
    /// Bless from the last BreakSet as a fraction, for example bless 40 gives 0.4. It is the start
    /// point of the fly and the value Tick snaps the bar to.
    /// </summary>
    private float           mLastBless;
    public Vector3 EffectBreakPos = new Vector3(0, 300, -150);
	public Vector3 EffectUpgradePos = new Vector3(0, 300, 0);
    public string BREAKLOOPEFFECT = string.Empty;
    /// <summary>
    /// Minimum seconds between auto-upgrade requests that Tick sends while the checkbox stays
    /// checked.
    /// </summary>
    public float WINGAUTOUPGRADETIME = 0.2f;
    /// <summary>
    /// Effect resource keys passed to AddEffect. JINGYANEFFECT goes on the flying node, BLESSEFFECT
    /// on EffectNodeBar, the PROGRESSEFFECT keys on an upgrade row node and RANDEFFECT on the
    /// chosen material node.
    /// </summary>
    private string JINGYANEFFECT = "Effect&UI&Prefabs&UI_JingYanHuoDe";
    private Vector3 mDeltaEffectPos = Vector3.zero;
    private string PROGRESSEFFECT_VALUE = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang_Tou";
    private string RANDEFFECT = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    private string PROGRESSEFFECT_NODE = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang";
    private string BLESSEFFECT = "Effect&UI&Prefabs&UI_JingDuTiao";

    public DlgWing()
    {
        // Starting with FireEffect false lets BreakSet write the bless bar directly.
        FireEffect = false;
        mLastBless = 0;
	}

    /// <summary>
    /// True once EffectFly starts, and cleared only by the constructor and OnSelectCell. While
    /// true, BreakSet leaves BlessBar.value to Tick and Tick runs the fly phases.
    /// </summary>
    public bool FireEffect { get; set;  }

    /// <summary>
    /// Wires every button callback, builds the effect nodes, then picks the wing to show first and
    /// fills the list and the page. It must run before any other method because it loads mWing and
    /// mWingXml.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // The initial UI steps below need mWing, so a host user must exist when the panel
        // initialises.
        mWing = (UEGlobal.GetHostUser() != null) ? UEGlobal.GetHostUser().HostWing : null;
        mWingXml = UIDataUtil.GetLstWing();

        // wingUnlock
        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(OnUnlockClick);
        }

        // 3break + buy
        if (BuyBreakStone != null)
        {
            BuyBreakStone.SetOnClickCallback(FastBuyCallBack);
        }

        if (BreakBtn != null)
        {
            BreakBtn.SetOnClickCallback(OnBreakClick);
        }

        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        }

        if (BreakItemBtn != null)
        {
            BreakItemBtn.SetOnClickCallback(BreakHover);
        }

        if (AutoUpgradeCheckBox != null)
        {
            AutoUpgradeCheckBox.SetOnCheckCallback(OnAutoUpgradeChecked);
        }

        if (LimitTimeActiveBtn != null)
        {
            LimitTimeActiveBtn.SetOnClickCallback(LimitTimeActive);
        }

        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.SetOnClickCallback(OnSwitchShapeClick);
        }


        if (ItemGridView != null)
        {
            ItemGridView.Init(null, OnItemCallBack);
        }

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(OnHelpBtnClicked);
        }

        // BuyItemBtns needs at least five entries. Each button opens the buy dialog for the
        // matching up_req_item slot of the selected wing.
        BuyItemBtns[0].SetOnClickCallback(FastBuyCallBackItem1);
        BuyItemBtns[1].SetOnClickCallback(FastBuyCallBackItem2);
        BuyItemBtns[2].SetOnClickCallback(FastBuyCallBackItem3);
        BuyItemBtns[3].SetOnClickCallback(FastBuyCallBackItem4);
        BuyItemBtns[4].SetOnClickCallback(FastBuyCallBackItem5);

        //breakfx
        UIManager i = UEGlobal.GetUIMan();
        // The fly and loop nodes are created only when the UI manager and EffectNode exist. This
        // block also needs BlessBar and UpgradeEffectNode, and EffectFly and StopLoopEffect later
        // rely on these nodes.
        if (i != null && EffectNode != null && JINGYANEFFECT != null)
        {
            // Each node is parented, reset to local origin and unit scale, and given layer 16 so
            // that its effect renders with the panel.
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeBegin.layer = 16;

            mBreakEffectNodeEnd = UEMonoTools.NewGameObject();
            // End and EndSecond are children of the bless bar, and EffectFly moves them to the old
            // and new fill points.
            mBreakEffectNodeEnd.transform.parent = BlessBar.transform;
            mBreakEffectNodeEnd.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEnd.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeEnd.layer = 16;

            mBreakEffectNodeEndSecond = UEMonoTools.NewGameObject();
            mBreakEffectNodeEndSecond.transform.parent = BlessBar.transform;
            mBreakEffectNodeEndSecond.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEndSecond.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeEndSecond.layer = 16;

            i.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);

            // break loop
            mBreakLoopEffectNode = UEMonoTools.NewGameObject();
            mBreakLoopEffectNode.transform.parent = UpgradeEffectNode.transform;
            mBreakLoopEffectNode.transform.localPosition = Vector3.zero;
            mBreakLoopEffectNode.transform.localScale = new Vector3(1, 1, 1);
            mBreakLoopEffectNode.layer = 16;

            // The loop effect is attached now but hidden until the break page is shown, through
            // RefreshData or UITweenPlay.
            i.AddEffect(BREAKLOOPEFFECT, mBreakLoopEffectNode.transform);

            mBreakEffectNodeBegin.SetActive(false);
            mBreakLoopEffectNode.SetActive(false);
        }

        // initUI
        cellData = mWing.GetWingCellData();
        // The scroll is sized from the count of GetLevelOkID, not from cellData.Count.
        int wingCellCount = mWing.GetLevelOkID().Count;
        // Index of the last wing being upgraded or broken, or lstUnlock.Count when there is none.
        int selfIndex = GetFirstCanDo();
        // init scroll
        if (ScrollView != null)
        {
            // init step1
            ScrollView.Init(wingCellCount, OnCreateScrollCell, OnSelectCell);
            // update
            if (selfIndex >= wingCellCount)
            {
                ScrollView.UpdateView(selfIndex - 1);
            }
            else
            {
                ScrollView.UpdateView(selfIndex);
            }

        }
        // init step2
        if (selfIndex >= wingCellCount)
        {
            UIInit(cellData[selfIndex - 1].wingID);
            ScrollView.ScrollToCell(selfIndex - 1, false);
        }
        else
        {
            UIInit(cellData[selfIndex].wingID);
            ScrollView.ScrollToCell(selfIndex, false);
        }
    }

    /// <summary>
    /// Shows the page that matches a wing's unlock state. A wing with no unlock entry gets the
    /// locked page. Then the time-limit UI is refreshed. Nothing happens while mWing.mInfo is null.
    /// </summary>
    public void UIInit(int id)
    {
        if (mWing.mInfo != null)
        {
            // GetUnlockInfo is consulted only when at least one wing is unlocked, and it decides
            // between the state pages and the locked page.
            if (mWing.mInfo.lstUnlock.Count > 0 && mWing.GetUnlockInfo(id) != null)
            {
                //value
                UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(id);
                if (info.state == WING_STATE.WING_STATE_BREAK)
                {
                    BreakSet(info);
                }
                else if (info.state == WING_STATE.WING_STATE_UPGRADE)
                {
                    UpgradeSet(info);
                }
                else if (info.state == WING_STATE.WING_STATE_OK)
                {
                    OKSet(info);
                }
                SetLimitActiveShow(info.id);
                // UpdateTimeLimitBtn does nothing unless this id equals mCurSelWingID, which the
                // page setters above may have just changed.
                UpdateTimeLimitBtn((UInt32)info.id);
            }
            else
            {
                LockedSet(id);
                SetLimitActiveShow(id);
                UpdateTimeLimitBtn((UInt32)id);
                // have not unlock yet
            }
        }
    }

    /// <summary>
    /// Fills the locked page: attribute rows at their full values, the unlock requirements, the
    /// unlock button and the stage label. It stores page 1 and the id only after both config
    /// lookups succeed.
    /// </summary>
    public void LockedSet(int id)
    {
        LockedRoot.SetActive(true);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(false);

        if(SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }


        WING_CONFIG wingConfig = UEDataUtil.GetWingConfig((uint)id);
        // If either config is missing, the method returns with the locked root shown but leaves
        // mNowPage and mCurSelWingID unchanged.
        if (wingConfig == null) return;

        WING_UPGRADE_CONFIG dataConfig = UEDataUtil.GetWingUpgradeConfig(wingConfig.upgrade_tid);
        if (dataConfig == null) return;

        // attr
        int showCount = 0;
        // Config entries with is_open_attr > 0 fill rows in order until the rows run out. The name
        // key uses the config index, so open entries 0 and 3 fill rows 0 and 1 with WING_ATTR1 and
        // WING_ATTR4.
        for (int i = 0; i < dataConfig.attr_item.Length; i++)
        {
            if (dataConfig.attr_item[i].is_open_attr > 0 && showCount < AttrRootLocked.Count)
            {
                // active
                AttrRootLocked[showCount].SetActive(true);
                // attrName
                AttrNameLocked[showCount].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                // attrValue
                if (i < 8)
                {
                    AttrValueLocked[showCount].text = (dataConfig.attr_item[i].attr_base + dataConfig.attr_item[i].attr_max_num).ToString();
                }
                else
                {
                    float number = (dataConfig.attr_item[i].attr_base + dataConfig.attr_item[i].attr_max_num) / 20.0f;
                    AttrValueLocked[showCount].text = string.Format("{0}%", number.ToString("0.##"));
                }
                // count++  
                showCount++;
            }
        }
        // Rows past the last open attribute are hidden, so rows left from a wing with more
        // attributes disappear.
        if (showCount < AttrRootLocked.Count)
        {
            for (int i = showCount; i < AttrRootLocked.Count; i++)
            {
                AttrRootLocked[i].SetActive(false);
            }
        }

        // needs
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UEHostPlayer playerHost = UEGlobal.GetHostPlayer();
        if (wingConfig.unlock_front_id > 0 && !mWing.IsFrontOK(wingConfig.unlock_front_id))
        {
            UnlockCondition1.gameObject.SetActive(true);
            UnlockBtn.gameObject.SetActive(false);
            UnlockCondition1.text = UEGlobal.GetString("WING_UNLOCK_FRONT_OK");

            // The level check is skipped when there is no host player, and it is tested before the
            // task, so at most one of the two is shown.
            if (playerHost != null && playerHost.Level < wingConfig.unlock_level)
            {
                UnlockCondition2.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                UnlockCondition2.text = String.Format(UEGlobal.GetString("WING_UNLOCK_LEVEL"), wingConfig.unlock_level);
            }
            else if (wingConfig.unlock_task_id > 0 && taskMan != null && taskMan.GetTaskCompleteCount(wingConfig.unlock_task_id) < wingConfig.unlock_task_cnt)
            {
                UnlockCondition2.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                // The task text is written only when the task template is found. Otherwise the
                // label keeps its earlier text.
                UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(wingConfig.unlock_task_id);
                if (task != null)
                {
                    string taskName = UEGlobal.GetTaskMan().GetTaskNameStringByID(task.taskName , wingConfig.unlock_task_id);
                    UnlockCondition2.text = String.Format(UEGlobal.GetString("WING_UNLOCK_TASK"), taskName);
                }

            }
            else
            {
                UnlockCondition2.gameObject.SetActive(false);
            }
        }
        else
        {
            UnlockCondition2.gameObject.SetActive(false);
            if (playerHost != null && playerHost.Level < wingConfig.unlock_level)
            {
                UnlockCondition1.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                UnlockCondition1.text = String.Format(UEGlobal.GetString("WING_UNLOCK_LEVEL"), wingConfig.unlock_level);
            }
            else if (wingConfig.unlock_task_id > 0 && taskMan != null && taskMan.GetTaskCompleteCount(wingConfig.unlock_task_id) < wingConfig.unlock_task_cnt)
            {
                UnlockCondition1.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(wingConfig.unlock_task_id);
                if (task != null)
                {
                    UnlockCondition1.text = String.Format(UEGlobal.GetString("WING_UNLOCK_TASK"), UEGlobal.GetTaskMan().GetTaskNameStringByID(task.taskName, wingConfig.unlock_task_id));
                }

            }
            else
            {
                UnlockCondition1.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(true);
            }
        }



        // level
        List<UIDataWing> dataWing = UIDataUtil.GetLstWing();
        for (int i = 0; i < dataWing.Count; i++)
        {
            if (dataWing[i].tid == (UInt32)id)
            {
                UnlockStageLabel.text = dataWing[i].level.ToString();
                if (!CommonUtility.IsNum(dataWing[i].level))
                {
                    UnlockStageLabel.gameObject.SetActive(false);
                    UnlockStageDesLabel.text = dataWing[i].level;
                }
                else
                {
                    UnlockStageLabel.gameObject.SetActive(true);
                    UnlockStageDesLabel.text = UEGlobal.GetString("WING_LEVEL_DES");
                }

                break;
            }
        }

        // Page 1 marks the locked page for SetLimitActiveShow, FastBuyCallBack and RefreshData.
        mNowPage = 1;
        mCurSelWingID = id;
    }

    /// <summary>
    /// Fills the upgrade page: cost, material slots with owned and needed counts and buy buttons,
    /// attribute rows with their progress, the upgrade button, the stage label and the cell flags.
    /// It stores page 2 and info.id.
    /// </summary>
    public void UpgradeSet(UEHostWing.WingInfo.UnLock info)
    {
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(true);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(false);

        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }



        WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(info.id);
        // wingConfig
        if (dataConfig == null) return;

        if (GoldLabelUpgrade != null)
        {
            GoldLabelUpgrade.text = dataConfig.up_need_money.ToString();
        }

        // giftItems color frame
        for (int i = 0; i < ItemChooseLst.Count; i++)
        {
            ItemChooseLst[i].SetActive(false);
        }
        int count = 0;
        // items
        for (int i = 0; i < IvtrItemLst.Count; i++)
        {
            if (dataConfig.up_req_item[i].up_req_item_tid > 0)
            {
                IvtrItemLst[i].SetItem((UInt32)dataConfig.up_req_item[i].up_req_item_tid);
				if (IvtrItemLstTween.Count > i && IvtrItemLstTween[i] != null) { IvtrItemLstTween[i].SetItem((UInt32)dataConfig.up_req_item[i].up_req_item_tid); }
                int hostHave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((UInt32)dataConfig.up_req_item[i].up_req_item_tid, true) : 0;
                // Count text is owned/needed in bold markup: 3 owned of 5 needed gives "[b]3/5".
                // Owned counts come from the host pack set and are 0 when it is absent.
                ItemNumLst[i].text = String.Format("[b]{0}/{1}", hostHave, (UInt32)dataConfig.up_req_item[i].up_req_item_num);
                // Unchosen slots are dimmed to 0.3 alpha. The chosen slot is set back to full
                // alpha below.
                IvtrItemLst[i].GetComponent<UIWidget>().alpha = 0.3f;

                // The buy button shows only when the player is short and the item has a shop price
                // above 0.
                if (hostHave < dataConfig.up_req_item[i].up_req_item_num && UEGlobal.GetItemPrice(dataConfig.up_req_item[i].up_req_item_tid) > 0)
                {
                    BuyItemBtns[i].gameObject.SetActive(true);
                }
                else
                {
                    BuyItemBtns[i].gameObject.SetActive(false);
                }
                // color Frame
                if (info.item_index == i)
                {
                    ItemChooseLst[info.item_index].SetActive(true);
                    IvtrItemLst[i].GetComponent<UIWidget>().alpha = 1.0f;
                    mCurItemIndex = info.item_index;
                }
                // count
                count++;
            }
        }

        // Hides slots from index count onward. This matches the filled slots only when the tid > 0
        // slots come first, for example tids a, b, 0, 0, 0 gives count 2 and hides slots 2 to 4.
        if (count < IvtrItemLst.Count)
        {
            for (int i = count; i < IvtrItemLst.Count; i++)
            {
                IvtrItemLst[i].gameObject.SetActive(false);
            }
        }

        // attrValue
        int countAttr = 0;
        // Uses the same open-attribute filter and percent rule as LockedSet, but shows the base
        // and the gained bonus separately. Bonus 30 on an entry at index 8 or above shows "+1.5%".
        for (int i = 0; i < dataConfig.attr_item.Length; i++)
        {
            if (dataConfig.attr_item[i].is_open_attr > 0 && countAttr < AttrRootUpgrade.Count)
            {
                AttrRootUpgrade[countAttr].gameObject.SetActive(true);


                // attrName
                AttrNameUpgrade[countAttr].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                // attrBase
                if (i < 8)
                {
                    AttrBaseUpgrade[countAttr].text = dataConfig.attr_item[i].attr_base.ToString();
                    // attrValue
                    AttrValueUpgrade[countAttr].text = string.Format("+{0}", info.attrValue[i]);
                }
                else
                {
                    float number1 = dataConfig.attr_item[i].attr_base / 20.0f;
                    float number2 = info.attrValue[i] / 20.0f;
                    AttrBaseUpgrade[countAttr].text = string.Format("{0}%", number1.ToString("0.##"));
                    // attrValue
                    AttrValueUpgrade[countAttr].text = string.Format("+{0}%", number2.ToString("0.##"));
                }

                // attrbar
                AttrProgressBarUpgrade[countAttr].value = (float)info.attrValue[i] / dataConfig.attr_item[i].attr_max_num;
                // count ++
                countAttr++;
            }
        }

        if (countAttr < AttrRootUpgrade.Count)
        {
            for (int i = countAttr; i < AttrRootUpgrade.Count; i++)
            {
                if (AttrRootUpgrade[i] != null)
                {
                    AttrRootUpgrade[i].gameObject.SetActive(false);
                }
            }
        }

        // IsAttrFull reads mCurSelWingID, which OnSelectCell sets before refreshing. info.id is
        // stored only further down.
        if (mWing.IsAttrFull(mCurSelWingID))
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(false);
            }
        }
        else
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(true);
            }
        }

        mNowPage = 2;
        mCurSelWingID = info.id;

        List<UIDataWing> dataWing = UIDataUtil.GetLstWing();
        for (int i = 0; i < dataWing.Count; i++)
        {
            if (dataWing[i].tid == (UInt32)info.id)
            {
                UpgradeStageLabel.text = dataWing[i].level.ToString();
                if (!CommonUtility.IsNum(dataWing[i].level))
                {
                    UpgradeStageLabel.gameObject.SetActive(false);
                    UpgradeStageDesLabel.text = dataWing[i].level;
                }
                else
                {
                    UpgradeStageLabel.gameObject.SetActive(true);
                    UpgradeStageDesLabel.text = UEGlobal.GetString("WING_LEVEL_DES");
                }

                break;
            }
        }

        // check cellData
        // if this single wing is active, but not the WingID,do some change on UI
        for (int i = 0; i < cellData.Count; i++)
        {
            UInt32 timeStamp = mWing.GetActiveTimeStamp((UInt32)cellData[i].wingID);
            if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID
                && (mWing.CanCurWingBeCalled(cellData[i].wingID) || timeStamp > 0))
            {
                cellData[i].isActive = true;
            }
            else
            {
                cellData[i].isActive = false;
            }

            if (timeStamp > 0)
            {
                cellData[i].isTimeActive = true;
            }
        }

        SetLimitActiveShow(mCurSelWingID);
    }

    /// <summary>
    /// Fills the finished page with full attribute values, shows the switch button and updates the
    /// active flags. bFirstWing treats the wing as the one in use. It sets page 4 but does not
    /// store info.id in mCurSelWingID.
    /// </summary>
    public void OKSet(UEHostWing.WingInfo.UnLock info, bool bFirstWing = false)
    {
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(true);

        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(true);
        }

        WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(info.id);
        // wingConfig
        if (dataConfig == null) return;

        // attrValue
        int count = 0;
        for (int i = 0; i < dataConfig.attr_item.Length; i++)
        {
            if (dataConfig.attr_item[i].is_open_attr > 0 && count < AttrRootUpgrade.Count)
            {
                AttrRootOK[count].gameObject.SetActive(true);
                // attrName
                AttrNameOK[count].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                // attrValue
                if (i < 8)
                {
                    // Full value is max plus base, and entries from index 8 use the same
                    // divide-by-20 percent form as the other pages.
                    AttrValueOK[count].text = string.Format("{0}", dataConfig.attr_item[i].attr_max_num + dataConfig.attr_item[i].attr_base);
                }
                else
                {
                    float number = (dataConfig.attr_item[i].attr_max_num + dataConfig.attr_item[i].attr_base) / 20.0f;
                    AttrValueOK[count].text = string.Format("{0}%", number.ToString("0.##"));
                }
                // count ++
                count++;
            }
        }

        if (count < AttrRootUpgrade.Count)
        {
            for (int i = count; i < AttrRootUpgrade.Count; i++)
            {
                if (AttrRootOK[i] != null)
                {
                    AttrRootOK[i].gameObject.SetActive(false);
                }
            }
        }

        //switch show
        if (UEGlobal.GetHostPlayer().WingID > 0 && SwitchShapeBtn != null)
        {
            if (info.id == UEGlobal.GetHostPlayer().WingID || bFirstWing)
            {
                SwitchShapeBtn.SetEnable(false);
                SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_ACTIVE");
                for (int i = 0; i < cellData.Count; i++)
                {
                    if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                    {
                        cellData[i].isActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
            }

        }

        // check cellData
        for (int i = 0; i < cellData.Count; i++)
        {
            UInt32 timeStamp = mWing.GetActiveTimeStamp((UInt32)cellData[i].wingID);
            if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID
                && (mWing.CanCurWingBeCalled(cellData[i].wingID) || timeStamp > 0))
            {
                cellData[i].isActive = true;
            }
            else
            {
                cellData[i].isActive = false;
            }

            if (timeStamp > 0)
            {
                cellData[i].isTimeActive = true;
            }
        }

        List<UIDataWing> dataWing = UIDataUtil.GetLstWing();
        for (int i = 0; i < dataWing.Count; i++)
        {
            if (dataWing[i].tid == (UInt32)info.id)
            {
                OKStageLabel.text = dataWing[i].level.ToString();
                if (!CommonUtility.IsNum(dataWing[i].level))
                {
                    OKStageLabel.gameObject.SetActive(false);
                    OKStageDesLabel.text = dataWing[i].level;
                }
                else
                {
                    OKStageLabel.gameObject.SetActive(true);
                    OKStageDesLabel.text = UEGlobal.GetString("WING_LEVEL_DES");
                }
                break;
            }
        }

        SetLimitActiveShow(mCurSelWingID);
        // Page 4 marks the finished page, and OnSelectCell's switch-button logic is the only logic
        // that runs there.
        mNowPage = 4;
    }

    /// <summary>
    /// Fills the break page: bless text and bar, break stone count and icon, buy button and gold
    /// cost. It hides the time-limit UI and stores page 3 and info.id.
    /// </summary>
    public void BreakSet(UEHostWing.WingInfo.UnLock info)
    {
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(true);
        OkRoot.SetActive(false);

        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }

        if (BreakItemIcon != null)
        {
            BreakItemIcon.gameObject.SetActive(true);
        }


        WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(info.id);
        // wingConfig
        if (dataConfig == null) return;

        // bless
        if (Bless != null)
        {
            Bless.text = string.Format(UEGlobal.GetString("WING_BLESS"), info.bless);
        }

        // While a fly animation runs, Tick drives the bar, so only mLastBless is updated here and
        // Tick later snaps the bar to it.
        if (BlessBar != null && !FireEffect)
        {
            BlessBar.value = info.bless / 100.0f;
        }
        mLastBless = info.bless / 100.0f;

        if(SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }

        // item
        int hostHave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum(dataConfig.active_need_item_id, true) : 0;
        int theNeed = dataConfig.active_need_item_num;

        DATA_TYPE dtype;
        MINION_MATERIAL_ESSENCE data = UEGlobal.GetDataMan().GetData(dataConfig.active_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out dtype) 
            as MINION_MATERIAL_ESSENCE;
        if (data != null)
        {
            BreakItemIcon.spriteName = UIUtility.GetIconName(data.item_prop.icon_path);
        }

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("{0}/{1}", hostHave, theNeed);
        // set
        if (BreakStone != null)
        {
            BreakStone.text = strBuilder.ToString();
        }

        // The buy button shows only when the player is short of stones and the stone has a price
        // above 0.
        if (hostHave < theNeed && UEGlobal.GetItemPrice((int)dataConfig.active_need_item_id) > 0)
        {
            BuyBreakStone.gameObject.SetActive(true);
        }
        else
        {
            BuyBreakStone.gameObject.SetActive(false);
        }

        // gold
        UInt32 allGold = dataConfig.active_need_money;
        StringBuilder strBuilder1 = new StringBuilder();
        strBuilder1.AppendFormat("{0}", allGold);
        // set
        if (BreakGoldLabel != null)
        {
            BreakGoldLabel.text = strBuilder1.ToString();
        }

        // Time-limit activation is not offered on the break page.
        if(LimitTimeObj != null)
        {
            LimitTimeObj.SetActive(false);
        }
        if(LimitTimeActiveBtn != null)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
        }

        mNowPage = 3;
        mCurSelWingID = info.id;
    }

    // unlock
    public void OnUnlockClick()
    {
        // Sends the unlock request for the shown wing. The page itself is not changed here.
        UEC2SCmd.CmdWingUnlock((uint)mCurSelWingID);
    }

    /// <summary>
    /// Sends an upgrade request only when the upgrade cooldown entry exists and has fully run out.
    /// Otherwise the click is ignored.
    /// </summary>
    public void OnUpgradeClick()
    {
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null) return;
        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime((int)(UECoolTimeMgr.CoolTimeType.CT_WING_UPGRADE));
        if (coolTime == null || coolTime.CurTime > 0) return;
        UEC2SCmd.CmdWingUpgrade((uint)mCurSelWingID);

    }

    /// <summary>
    /// Same cooldown gate as OnUpgradeClick, using the break cooldown.
    /// </summary>
    public void OnBreakClick()
    {
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null) return;
        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime((int)(UECoolTimeMgr.CoolTimeType.CT_WING_BREAK));
        if (coolTime == null || coolTime.CurTime > 0) return;
        UEC2SCmd.CmdWingBreak((uint)mCurSelWingID);
    }

    /// <summary>
    /// Scroll callback that fills one cell. It looks up the cell's name in mWingXml by tid, then
    /// recomputes the active flags of every cell so each drawn cell sees current values.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgWingCell dlg = item.GetComponent<DlgWingCell>();
        if (dlg != null)
        {
            // name
            for (int i = 0; i < mWingXml.Count; i++)
            {
                if (cellData[index].wingID == mWingXml[i].tid)
                {
                    cellData[index].name = mWingXml[i].name;
                    break;
                }
            }

            // check cellData
            for (int i = 0; i < cellData.Count; i++)
            {
                UInt32 timeStamp = mWing.GetActiveTimeStamp((UInt32)cellData[i].wingID);
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID
                    && (mWing.CanCurWingBeCalled(cellData[i].wingID) || timeStamp > 0))
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }

                if(timeStamp > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }

            dlg.Init(index, cellData[index]);
        }
    }

    /// <summary>
    /// Called with a wing id. When it is the shown wing, the switch button is disabled, isActive is
    /// moved to the player's current WingID and the list is rebuilt.
    /// </summary>
    public void UpdateSwitchBtn(int id)
    {

        if (id == mCurSelWingID)
        {
            SwitchShapeBtn.SetEnable(false);
            // check cellData
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }
            }
            UpdateLeftScroll();
        }
    }

    /// <summary>
    /// Rebuilds the scroll with cellData.Count cells, then shows and jumps to the shown wing's
    /// cell. Each GetCurSelectIndex call reloads cellData from mWing.
    /// </summary>
    public void UpdateLeftScroll()
    {
        if (ScrollView != null)
        {
            // init step1
            ScrollView.Init(cellData.Count, OnCreateScrollCell, OnSelectCell);
            // update
            ScrollView.UpdateView(GetCurSelectIndex());
            ScrollView.ScrollToCell(GetCurSelectIndex(), false);
        }
    }

    /// <summary>
    /// Reloads cellData from mWing and returns the index of mCurSelWingID, or 0 when that wing is
    /// not listed.
    /// </summary>
    public int GetCurSelectIndex()
    {
        cellData = mWing.GetWingCellData();
        for (int i = 0; i < cellData.Count; i++)
        {
            if (mCurSelWingID == cellData[i].wingID)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Acts only when id is the shown wing. With a time stamp it disables the activation button,
    /// shows the countdown, flags the cell and rebuilds the list. With no stamp it hides the
    /// time-limit UI and clears the flag.
    /// </summary>
    public void UpdateTimeLimitBtn(UInt32 id)
    {
        UInt32 timeStamp = mWing.GetActiveTimeStamp(id);
        if ((UInt32)mCurSelWingID == id && timeStamp > 0)
        {
            LimitTimeActiveBtn.SetEnable(false);
            LimitActiveTitleLabel.gameObject.SetActive(false);
            LimitActiveContentLabel.gameObject.SetActive(true);
            UpdateTimeStamp(id);
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i].wingID == id)
                {
                    cellData[i].isTimeActive = true;
                    break;
                }
            }
            UpdateLeftScroll();
        }
        else if((UInt32)mCurSelWingID == id && timeStamp ==0)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false); 
            LimitTimeObj.SetActive(false);
            UpdateTimeStamp(id);
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i].wingID == id)
                {
                    cellData[i].isTimeActive = false;
                    break;
                }
            }
            UpdateLeftScroll();
        }
        
        
    }

    /// <summary>
    /// Opens the general buy dialog. The dialog is filled with the break stone only on the break
    /// page (page 3), and stays unfilled on the other pages.
    /// </summary>
    public void FastBuyCallBack()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);

            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);

            if (dataConfig == null)
            {
                return;
            }

            if(mNowPage == 3)
            {
               BuyDlg.InitData(dataConfig.active_need_item_id);
            }
        }
    }

    /// <summary>
    /// Handles a cell click. The previous id is kept to decide whether to reload the model and
    /// which tween to play. FireEffect is cleared so BreakSet sets the bar directly. The id is set
    /// before RefreshData because the page setters read it.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        int preSelectID = mCurSelWingID;
        FireEffect = false;
        mCurSelWingID = cellData[index].wingID;
        RefreshData(cellData[index]);

        if(preSelectID != mCurSelWingID)
        {
            UpdateViewPort();
        }

        // ui sp logic tween
        UITweenPlay(mCurSelWingID, preSelectID);

        // check switch btn
        if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].wingID != UEGlobal.GetHostPlayer().WingID)
        {
            SwitchShapeBtn.SetEnable(true);
            SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_NOTACTIVE");
        }
        else if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].wingID == UEGlobal.GetHostPlayer().WingID)
        {
            SwitchShapeBtn.SetEnable(false);
            SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_ACTIVE");
            // check cellData
            for (int i = 0; i < cellData.Count; i++)
            {
                UInt32 timeStamp = mWing.GetActiveTimeStamp((UInt32)cellData[i].wingID);
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID
                    && (mWing.CanCurWingBeCalled(cellData[i].wingID) || timeStamp > 0))
                {
                    cellData[i].isActive = true;
                    cellData[i].isTimeActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }

                if (timeStamp > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }
        }

        mCurSelectCell = index;

        // when auto checkbox on. and press other cell
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked())
        {
            AutoUpgradeCheckBox.SetChecked(false);
        }
        //others
        SetLimitActiveShow(mCurSelWingID);

        // time stamp
        UpdateTimeStamp((UInt32)mCurSelWingID);
    }

    /// <summary>
    /// Applies the page for a cell: LockedSet when the cell is locked, otherwise the page matching
    /// its unlock entry. If that entry is missing it returns before the effects are rebuilt. Then
    /// it recreates the fly node and shows the loop effect only on page 3.
    /// </summary>
    void RefreshData(WingCell cell)
    {
        if (cell.state == WING_STATE.WING_STATE_LOCKED)
        {
            LockedSet(cell.wingID);
        }
        else
        {
            UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(cell.wingID);
            if (info == null) return;
            if (info.state == WING_STATE.WING_STATE_BREAK)
            {
                BreakSet(info);
            }
            else if (info.state == WING_STATE.WING_STATE_UPGRADE)
            {
                UpgradeSet(info);
            }
            else if (info.state == WING_STATE.WING_STATE_OK)
            {
                OKSet(info);
            }
        }

        // ui sp logic
        UEMonoTools.DestroyAllChildren(EffectNode);
        //breakfx
        UIManager i = UEGlobal.GetUIMan();
        if (i != null && EffectNode != null && JINGYANEFFECT != null)
        {
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeBegin.layer = 16;

            i.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);
            mBreakEffectNodeBegin.SetActive(false);
            if (mBreakLoopEffectNode != null)
            {
                if (mNowPage == 3)
                {
                    mBreakLoopEffectNode.SetActive(true);
                }
                else
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Sends the shown wing's scale and y offset to the model view. Nothing happens if the id has
    /// no mWingXml entry.
    /// </summary>
    public void UpdateViewPort()
    {
        if (WingViewPort != null)
        {
            for (int i = 0; i < mWingXml.Count; i++)
            {
                if (mWingXml[i].tid == mCurSelWingID)
                {
                    WingViewPort.SetWingID(mCurSelWingID, mWingXml[i].scale, mWingXml[i].yOffset);
                    break;
                }
            }
        }
    }

    public void FireBreakEffect()
    {
        UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.WINGBREAKCLICKFX, true);
    }

    /// <summary>
    /// Starts the bless fly. bless is the new value out of 100. The fly node travels along a bezier
    /// for 0.25 seconds from EffectNode to the old fill point, and Tick then grows the bar. It
    /// needs the nodes created in OnInit and RefreshData.
    /// </summary>
    public void EffectFly(int bless)
    {
        UIManager mUIManager = UEGlobal.GetUIMan();
        if (mUIManager == null) return;
         

        mUIManager.AddEffect(BLESSEFFECT, EffectNodeBar.transform);
        EffectNodeBar.SetActive(false);

        FireEffect = true;
        mBreakEffectNodeBegin.SetActive(true);
        // Bar positions map a fraction to x = (fraction - 0.5) * bar width + the bar's local x.
        // With width 400 and last bless 0.4, the offset is -40.
        mBreakEffectNodeEnd.transform.localPosition = new Vector3((mLastBless - 0.5f) * BlessBar.foregroundWidget.width + BlessBar.transform.localPosition.x, BlessBar.transform.localPosition.y, 0);
        Vector3 p1 = mBreakEffectNodeBegin.transform.position;
        Vector3 p2 = mBreakEffectNodeEnd.transform.position;
        Vector3 center = p2 - p1;
        // p3 lies halfway along x at the start height and p4 at the end x halfway up, which gives
        // the curve its bend. All points are flattened to z 0.
        Vector3 p3 = new Vector3(0.5f * center.x + p1.x, p1.y, 0);
        Vector3 p4 = new Vector3(p2.x, p1.y + 0.5f * center.y, 0);
        UEUITools.MoveOnRandomBezier(mBreakEffectNodeBegin, p1, p2, p3, p4, 0.25f, 0);
        mFlyBegin = Time.realtimeSinceStartup;

        mBreakEffectNodeEndSecond.transform.localPosition = new Vector3((bless / 100.0f - 0.5f) * BlessBar.foregroundWidget.width + BlessBar.transform.localPosition.x, BlessBar.transform.localPosition.y, 0);
        // With last bless 0.4 and new bless 60, the delta is (0.6 - 0.4) / 0.2 = 1.0 per second,
        // so the 0.2 second growth window adds 0.2.
        mBlessDelta = (bless / 100.0f - mLastBless) / 0.2f;
    }

    /// <summary>
    /// Plays the break view animation forward and shows the loop effect when the new wing is in
    /// break state. When leaving a break-state wing for one that is not in break or has no entry,
    /// it plays the animation backward and hides the loop. Other transitions do nothing.
    /// </summary>
    public void UITweenPlay(int nowID, int preID = 0)
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(nowID);
        UEHostWing.WingInfo.UnLock preInfo = mWing.GetUnlockInfo(preID);
        if (info != null && info.state == WING_STATE.WING_STATE_BREAK)
        {
            BreakRoot.SetActive(true);
            UEUITools.ResetTween(this, (int)UI_TWEEN_TYPE.BREAKVIEWANIM, true);
            UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.BREAKVIEWANIM, true);
            if (mBreakLoopEffectNode != null)
            {
                mBreakLoopEffectNode.SetActive(true);
            }
        }
        else if (preInfo != null && preInfo.state == WING_STATE.WING_STATE_BREAK )
        {
            if (info == null)
            {
                UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.BREAKVIEWANIM, false);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
            else if (info != null && info.state != WING_STATE.WING_STATE_BREAK)
            {
                UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.BREAKVIEWANIM,false);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Disables the button first. If BeAcitveTimeLimit returns true, the activation request is
    /// sent. Otherwise the click falls back to a shape switch.
    /// </summary>
    public void LimitTimeActive()
    {
        LimitTimeActiveBtn.SetEnable(false);
        bool isSwitch = mWing.BeAcitveTimeLimit(mCurSelWingID);
        if(isSwitch)
        {
            UEC2SCmd.CmdWingTimeLimitActive((uint)mCurSelWingID);
        }
        else
        {
            OnSwitchShapeClick();
        }

    }

    /// <summary>
    /// The button stays disabled until UpdateSwitchBtn or a later selection sets it again.
    /// </summary>
    public void OnSwitchShapeClick()
    {
        SwitchShapeBtn.SetEnable(false);
        UEHostUser pHost = UEGlobal.GetHostUser();
        if (pHost == null) return;
        pHost.HostWing.RequestWing(1, mCurSelWingID);
    }

    /// <summary>
    /// Shows the time-limit activation UI for a wing. It first returns on the locked page when the
    /// unlock button is visible, then hides everything and shows the button or the countdown only
    /// if both task requirements are met, the wing cannot be called yet, the page is 1 or 2 and the
    /// wing is the shown one.
    /// </summary>
    public void SetLimitActiveShow(int wingID)
    {
        //unlock
        if(LockedRoot.activeSelf && UnlockBtn.gameObject.activeSelf)
        {

            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
            return;
        }

        LimitTimeActiveBtn.gameObject.SetActive(false);
        LimitTimeObj.SetActive(false);
        LimitActiveContentLabel.gameObject.SetActive(false);
        // in cell data
        UInt32 id0 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit_active[0].time_limit_active_task_tid;
        UInt32 cnt0 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit_active[0].time_limit_active_task_cnt;
        UInt32 limitTime0 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit;

        UInt32 id1 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit_active[1].time_limit_active_task_tid;
        UInt32 cnt1 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit_active[1].time_limit_active_task_cnt;
        UInt32 limitTime1 = UEDataUtil.GetWingConfig((UInt32)wingID).time_limit;

        bool bIsDone = false;
        // Entry 0 counts as met only with a nonzero task whose completion count has reached cnt0.
        // A missing task template or host task manager returns with the UI hidden.
        if(id0> 0)
        {
            UETaskDef.UETask t = UEGlobal.GetTaskMan().GetTaskTempByID(id0);
            if(t == null)
            {
                return;
            }
            UEHostTask tt = UEGlobal.GetHostTaskMan();
            if ( tt == null)
            {
                return;
            }
            if (tt.GetTaskCompleteCount(id0)>= cnt0)
            {
                bIsDone = true;
            }
        }

        bool bIsDone1 = false;
        // Entry 1 with a zero task id counts as met, so a wing can need one task or two.
        if (id1 > 0)
        {
            UETaskDef.UETask t = UEGlobal.GetTaskMan().GetTaskTempByID(id1);
            if (t == null)
            {
                return;
            }
            UEHostTask tt = UEGlobal.GetHostTaskMan();
            if (tt == null)
            {
                return;
            }
            if (tt.GetTaskCompleteCount(id1) >= cnt1)
            {
                bIsDone1 = true;
            }
        }
        else
        {
            bIsDone1 = true;
        }


        bool bIsDone2 = bIsDone &&  bIsDone1;




        UInt32 timeStamp = mWing.GetActiveTimeStamp((UInt32)wingID);
        // Index of the first cell flagged isActive, or -1 if none is. It is used to disable the
        // button when the running wing is this one.
        int index = -1;
        for (int i =0; i < cellData.Count; i++)
        {
            if(cellData[i].isActive)
            {
                index = i;
                break;
            }
        }

        if(!mWing.CanCurWingBeCalled(wingID))
        {
            // The do/while(false) block lets each matched case break straight to the end, skipping
            // the later checks.
            do
            {
                if(bIsDone2)
                {
                    if(mNowPage == 1 || mNowPage == 2)
                    {
                        // No stamp and not yet in the activation list: offer the enabled
                        // activation button with the duration title.
                        if(wingID == mCurSelWingID && timeStamp <= 0 && !mWing.CanCurWingBeCalled(wingID)
                           && !mWing.BeInTimeLimitActiveList(wingID))
                        {
                            LimitTimeActiveBtn.gameObject.SetActive(true);
                            LimitTimeActiveBtn.SetEnable(true);
                            LimitTimeObj.gameObject.SetActive(true);
                            LimitActiveTitleLabel.gameObject.SetActive(true);
                            LimitActiveTitleLabel.text = string.Format(UEGlobal.GetString("WING_TIMELIMITTITLE"), limitTime0);
                            break;
                        }
                    }


                }
                if (bIsDone2)
                {
                    if (mNowPage == 1 || mNowPage == 2)
                    {
                        // Already stamped and listed: show the countdown instead of the title. The
                        // button is enabled only when a different wing is the active cell.
                        if (wingID == mCurSelWingID && timeStamp > 0 && !mWing.CanCurWingBeCalled(wingID)
                           && mWing.BeInTimeLimitActiveList(wingID))
                        {
                            LimitTimeActiveBtn.gameObject.SetActive(true);
                            if (index >= 0 && cellData[index].wingID == wingID)
                            {
                                LimitTimeActiveBtn.SetEnable(false);
                            }
                            else
                            {
                                LimitTimeActiveBtn.SetEnable(true);
                            }

                            LimitTimeObj.gameObject.SetActive(true);
                            LimitActiveTitleLabel.gameObject.SetActive(false);
                            LimitActiveContentLabel.gameObject.SetActive(true);
                            UpdateTimeStamp((uint)wingID);
                            break;
                        }

                    }

                }
                // Reached only when neither case above broke out.
                if (mNowPage == 3)
                {
                    LimitTimeObj.gameObject.SetActive(false);
                }
            } while (false);
        }
    }

    /// <summary>
    /// Remaining seconds are the stamp minus the server's current stamp: stamp 1000 and server time
    /// 940 give 60, so the counter period is 60000 ms. When nothing remains, any existing counter
    /// is left as it is.
    /// </summary>
    public void UpdateTimeStamp(UInt32 id)
    {
        UInt32 timeStamp = mWing.GetActiveTimeStamp(id);
        int left = (int)timeStamp - UEGlobal.GetGame().GetCurServStampTime();
        if (left <= 0)
        {
            return;
        }
        if (left > 0)
        {
            mCounter = new UECounter();
            mCounter.period = (UInt32)left * 1000;
            mCounter.Reset(false);
        }
    }

    /// <summary>
    /// Selects, through the scroll view, each cell whose wing id matches. An id of 0 is ignored.
    /// </summary>
    public void Select(UInt32 id)
    {
        if (id > 0)
        {
            for (int i = 0; i < cellData.Count; i++)
            {
                if(cellData[i].wingID == id)
                {
                    ScrollView.SelectCell(i, true);
                }
            }
        }
    }

    public void UpgradeHover()
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        if (info != null)
        {
        }
    }

    /// <summary>
    /// Shows the item tooltip for the shown wing's break stone. Nothing happens if the wing has no
    /// unlock entry.
    /// </summary>
    public void BreakHover()
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        if (info != null)
        {
            UInt32 itemID = mWing.GetUpgradeConfigByID(info.id).active_need_item_id;
            UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Per-frame work: the fly animation phases, the delayed refresh after a break, cooldown gating
    /// of the upgrade and break buttons, the time-limit countdown and the auto-upgrade repeat.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        // breakFx
        if (FireEffect)
        {
            // to right
            if (Time.realtimeSinceStartup - mFlyBegin > 0.25f && Time.realtimeSinceStartup - mFlyBegin <= 0.45f)
            {
                mProgressInrc = true;
                mFireSecond = true;
            }
            else if(Time.realtimeSinceStartup - mFlyBegin > 0.45f)
            {
                mProgressInrc = false;
                mFireSecond = false;
                if (mBreakEffectNodeBegin != null)
                {
                    mBreakEffectNodeBegin.SetActive(false);
                    mBreakEffectNodeBegin.transform.position = EffectNode.transform.position;
                    BlessBar.value = mLastBless;
                }
            }
            else
            {
                mProgressInrc = false;
            }
            
            if (mProgressInrc)
            {
                // Growth uses mBlessDelta times the frame time, so over the 0.2 second window the
                // bar moves by about the bless gap whatever the frame rate.
                BlessBar.value += mBlessDelta * Time.deltaTime;
                if (mFireSecond)
                {
                    iTween.MoveTo(mBreakEffectNodeBegin, mBreakEffectNodeEndSecond.transform.position, 0.2f);
                    if(EffectNodeBar != null)
                    {
                        EffectNodeBar.SetActive(true);
                    }
                }
            }
        }

        // Two seconds after StopLoopEffect the upgrade page is refilled, unless the attributes are
        // full, and the model, list and gold are refreshed. The flag is then cleared so this runs
        // once.
        if (mFireBreak && Time.realtimeSinceStartup - mFireBreakTime > 2.0f)
        {
            UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
            if (info != null && !mWing.IsAttrFull(mCurSelWingID))
            {
                UpgradeSet(info);
            }

            UpdateViewPort();
            UpdateLeftScroll();
            RefreshGold();
            
            mFireBreak = false;
            mFireBreakTime = 0.0f;
        }
        // check coolTime
        if(UpgradeBtn.IsShow())
        {
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if(coolTimeMan != null)
            {
                bool bEnable = false;
                UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime((int)(UECoolTimeMgr.CoolTimeType.CT_WING_UPGRADE));
                if (coolTime != null && coolTime.CurTime == 0)
                {
                    bEnable = true;
                }
                if(UpgradeBtn.IsEnable() != bEnable)
                {
                    UpgradeBtn.SetEnable(bEnable);
                }
            }
        }
        if(BreakBtn.IsShow())
        {
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if (coolTimeMan != null)
            {
                bool bEnable = false;
                UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime((int)(UECoolTimeMgr.CoolTimeType.CT_WING_BREAK));
                if (coolTime != null && coolTime.CurTime == 0)
                {
                    bEnable = true;
                }
                if (BreakBtn.IsEnable() != bEnable)
                {
                    BreakBtn.SetEnable(bEnable);
                }
            }
        }

        // Remaining whole seconds are (period - counter) / 1000, truncated: period 60000 and
        // counter 15500 give 44. Once the counter is full, the time-limit button and panel are
        // hidden on every tick.
        if(mCounter != null && !mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            int left = (int)(mCounter.period - mCounter.counter) / 1000;

            LimitActiveContentLabel.text = string.Format(UEGlobal.GetString("WING_TIMELIMITCONTENT"),
                UIUtility.TimeToString(left));
        }
        else if(mCounter != null && mCounter.IsFull())
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
        }


        // upgrade check loop
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked() &&
            (BelraVex.BelraVexRoot.RealTime.RealTime - mLastAutoUpgrade > WINGAUTOUPGRADETIME)
            )
        {
            OnAutoUpgradeChecked(true);
        }
    }

    /// <summary>
    /// Asks the DlgMinionMain dialog to refresh its gold, but only when it exists and is shown.
    /// </summary>
    public void RefreshGold()
    {
        DlgMinionMain DlgMinionMain = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (DlgMinionMain != null)
        {
            if(DlgMinionMain.IsShow())
            {
                DlgMinionMain.RefreshGold();
            }
        }
    }
    /// <summary>
    /// Type codes: 1 is break failure, 2 shows nothing, 3 is break success, 4 is upgrade success
    /// and 5 is unlock success. Codes 3 and 5 use the special message style. Other codes are
    /// ignored.
    /// </summary>
    public void ShowMsgTip(int type)
    {
        switch (type)
        {
            case 1:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_BREAK_FAIL"));
                break;
            case 2:
                // level up
                break;
            case 3:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_BREAK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
                break;
            case 4:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_SUCCEED"));
                break;
            case 5:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UNLOCK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
                break;
        }
    }

    /// <summary>
    /// Ends the break sequence when EffectNode exists: hides the loop effect, needs a UI manager to
    /// continue, plays the return tweens, shows the success tip and arms the two-second refresh in
    /// Tick. The loop node must exist because it is used unchecked.
    /// </summary>
    public void StopLoopEffect()
    {
        if (EffectNode != null)
        {
            mBreakLoopEffectNode.SetActive(false);
            UIManager mUIManager = UEGlobal.GetUIMan();
            if (mUIManager == null) return;
            //break deal
            PlayTweenBack();
            ShowMsgTip(3);
            mFireBreakTime = Time.realtimeSinceStartup;
            mFireBreak = true;
            
        }
    }

    /// <summary>
    /// Used both as the checkbox callback and by Tick. It sends one upgrade request for the shown
    /// wing if its state is not break, money covers up_need_money and the current material
    /// (item_index) is in stock. Otherwise it unchecks and resets the timer.
    /// </summary>
    public void OnAutoUpgradeChecked(bool isChecked)
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
        if (dataConfig == null) return;

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null) return;
        if (AutoUpgradeCheckBox == null) return;
        long money = hostTreasure.Money;

        // Unchecking does nothing else, and the timer is left as it is.
        if (!isChecked)
        {
            return;
        }

        // if check box isChecked
        if (info.state == WING_STATE.WING_STATE_BREAK)
        {
            AutoUpgradeCheckBox.SetChecked(false);
            mLastAutoUpgrade = 0.0f;
        }
        else
        {
            if (money < dataConfig.up_need_money)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_MONEY_LESS"), DlgTipMan.MessageType.ERROR);
                // set Uncheck without callback
                AutoUpgradeCheckBox.SetChecked(false);
                mLastAutoUpgrade = 0.0f;
            }
            else if (UEGlobal.GetHostPackSet() != null &&
                UEGlobal.GetHostPackSet().GetItemNum((UInt32)dataConfig.up_req_item[info.item_index].up_req_item_tid, true)
                    < dataConfig.up_req_item[info.item_index].up_req_item_num)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_ITEM_LESS"), DlgTipMan.MessageType.ERROR);
                // set Uncheck without callback
                AutoUpgradeCheckBox.SetChecked(false);
                mLastAutoUpgrade = 0.0f;
            }
            else
            {
                UEC2SCmd.CmdWingUpgrade((uint)mCurSelWingID);
                // Stamping the time here spaces the Tick repeats by WINGAUTOUPGRADETIME.
                mLastAutoUpgrade = BelraVex.BelraVexRoot.RealTime.RealTime;
            }
        }
    }

    /// <summary>
    /// Plays the break view animation backward and the return animation forward.
    /// </summary>
    public void PlayTweenBack()
    {
        UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.BREAKVIEWANIM, false);
        UEUITools.PlayTween(this, (int)UI_TWEEN_TYPE.WINGBREAKRETURN, true);
    }

    /// <summary>
    /// Plays the selection tweens on the current material slot and the material container, then
    /// replaces the effect under that slot's node so only one copy plays.
    /// </summary>
    public void FireCellTween()
    {
        UEUITools.PlayTween(IvtrItemLst[mCurItemIndex], (int)UI_TWEEN_TYPE.WINGCELLCHOOSEFX, true);
        UEUITools.PlayTween(MateriaRoot, (int)UI_TWEEN_TYPE.WINGMATERIACONTFX, true);
        if (ItemEffectNodeLst[mCurItemIndex] != null)
        {
            UEMonoTools.DestroyAllChildren(ItemEffectNodeLst[mCurItemIndex]);
        }
        UEGlobal.AddUIEffect(RANDEFFECT, ItemEffectNodeLst[mCurItemIndex].transform);
    }

    /// <summary>
    /// index is a visible upgrade row, not a config entry. It clears the row's node, adds the frame
    /// effect, and moves the node to the bar's fill end at x = (value - 0.5) * width, so value 0.25
    /// with width 200 gives -50. The value effect is added only when the bar has any fill.
    /// </summary>
    public void FireUpgradeEffect(int index)
    {
        if (ProgressBarEffectNodeUpgrade[index] != null)
        {
            UEMonoTools.DestroyAllChildren(ProgressBarEffectNodeUpgrade[index]);
        }
        UIManager i = UEGlobal.GetUIMan();
        if (i == null) return;
        i.AddEffect(PROGRESSEFFECT_NODE, ProgressBarEffectNodeUpgrade[index].transform);
        ProgressBarEffectNodeUpgrade[index].transform.localPosition = new Vector3((AttrProgressBarUpgrade[index].value - 0.5f) * AttrProgressBarUpgrade[index].foregroundWidget.width, 1, 0);
        if (AttrProgressBarUpgrade[index].value > 0)
        {
            i.AddEffect(PROGRESSEFFECT_VALUE, ProgressBarEffectNodeUpgrade[index].transform);
        }
    }

    /// <summary>
    /// The grid index is used directly as an up_req_item slot of the shown wing, and that item's
    /// tooltip is opened.
    /// </summary>
    public void OnItemCallBack(DlgGridCell cell, int index)
    {
        WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
        if (dataConfig != null)
        {
            UInt32 itemID = (UInt32)dataConfig.up_req_item[index].up_req_item_tid;
            UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Each of the five FastBuyCallBackItem methods opens the buy dialog for its fixed up_req_item
    /// slot (0 to 4) of the shown wing. Nothing is filled when the config is missing.
    /// </summary>
    public void FastBuyCallBackItem1()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if(dataConfig != null)
            {
                UInt32 id = (UInt32)dataConfig.up_req_item[0].up_req_item_tid;
                BuyDlg.InitData(id);
            }
        }
    }

    public void FastBuyCallBackItem2()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (dataConfig != null)
            {
                UInt32 id = (UInt32)dataConfig.up_req_item[1].up_req_item_tid;
                BuyDlg.InitData(id);
            }
        }
    }

    public void FastBuyCallBackItem3()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (dataConfig != null)
            {
                UInt32 id = (UInt32)dataConfig.up_req_item[2].up_req_item_tid;
                BuyDlg.InitData(id);
            }
        }
    }

    public void FastBuyCallBackItem4()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (dataConfig != null)
            {
                UInt32 id = (UInt32)dataConfig.up_req_item[3].up_req_item_tid;
                BuyDlg.InitData(id);
            }
        }
    }

    public void FastBuyCallBackItem5()
    {
        DlgGeneralItemBuy BuyDlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (BuyDlg != null)
        {
            WING_UPGRADE_CONFIG dataConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (dataConfig != null)
            {
                UInt32 id = (UInt32)dataConfig.up_req_item[4].up_req_item_tid;
                BuyDlg.InitData(id);
            }
        }
    }

    /// <summary>
    /// Each time the panel is shown, the shown wing's page is refilled, so owned counts and costs
    /// match the current inventory.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        for (int i = 0; i < cellData.Count; i++)
        {
            if (cellData[i].wingID == mCurSelWingID)
            {
                RefreshData(cellData[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Scans the unlock list from the end and returns the index of the last wing in break or
    /// upgrade state. With none, it returns the list count, which OnInit steps back by one. States
    /// OK, UPGRADE, OK give 1. States OK, OK give 2.
    /// </summary>
    public int GetFirstCanDo()
    {
        int selfFlag = 0;
        bool bGet = false;
        for (int i = mWing.mInfo.lstUnlock.Count - 1; i >= 0; i--)
        {
            UEHostWing.WingInfo.UnLock info = mWing.mInfo.lstUnlock[i];
            if ((info.state == WING_STATE.WING_STATE_BREAK || info.state == WING_STATE.WING_STATE_UPGRADE))
            {
                selfFlag = i;
                bGet = true;
                break;
            }
        }
        if (!bGet)
        {
            selfFlag += mWing.mInfo.lstUnlock.Count;
        }

        return selfFlag;
    }

    /// <summary>
    /// Opens the wing help dialog.
    /// </summary>
    public void OnHelpBtnClicked()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgWingHelp>(false);
    }
}
