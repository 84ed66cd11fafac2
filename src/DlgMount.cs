using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DlgMount : DlgPanel
{
    private const string UPGRADEEFFECT = "Effect&UI&Prefabs&UI_ZuoQiShengJi";

    /// <summary>
    /// Scene references are public and never assigned in this class, so they must be wired before
    /// OnInit runs. Most uses check them for null, but ProgressBar, BuyUpgradeStone, BuyBreakStone,
    /// LimitTimeActiveBtn, LimitTimeObj, SwitchShapeBtn, UpgradeEffectNode and GridView are
    /// dereferenced directly and therefore must always be set.
    /// </summary>
    public DlgScrollView ScrollView;
    public DlgGridView GridView;
    public DlgButton AttrBtn;
    public DlgButton SwitchShapeBtn;
    public UILabel SwitchLabel;
    public DlgButton UpgradeBtn;
    public DlgButton UnlockBtn;
    public DlgButton BreakBtn;
    public DlgCheckBox AutoUpgradeCheckBox;
    /// <summary>
    /// These are the four page roots. LockedSet shows LockedRoot, UpgradeSet shows ReinforceRoot
    /// and BreakSet shows BreakRoot; BreakSet switches to UpFullRoot alone once the mount is at its
    /// last stage with every star full.
    /// </summary>
    public GameObject LockedRoot;
    public GameObject ReinforceRoot;
    public GameObject BreakRoot;
    public GameObject UpFullRoot;
    public UILabel BattleNum;
    public UILabel MountUpgradeStone;
    public UILabel MountBreakStone;
    public UILabel MountGold;
    /// <summary>
    /// OnInit copies these into mLabelNames and mLabelNums so the servant branch of LockedSet can
    /// address slot i in a loop; the count, task and item branches write to these fields by name.
    /// </summary>
    public UILabel MountUnlockName1;
    public UILabel MountUnlockName2;
    public UILabel MountUnlockName3;
    public UILabel MountUnlockNum1;
    public UILabel MountUnlockNum2;
    public UILabel MountUnlockNum3;
    public UILabel UpgradeStoneTitle;
    public UILabel BreakGoldLabel;
    public UILabel Bless;
    public UILabel UpgradeTitle;
    public GameObject EffectNode;
    public DlgButton BuyUpgradeStone;
    public DlgButton BuyBreakStone;
    /// <summary>
    /// Only BreakSet shows this, and it hides it again when the mount sits at its max stage without
    /// full stars.
    /// </summary>
    public GameObject BlessProgressbar;
    public DlgMountViewPort MountViewPort;
    public GameObject ModelRoot;

    public UISprite UpgradeItemIcon;
    public UISprite BreakItemIcon;
    public GameObject UnLockItem1;
    public GameObject UnLockItem2;
    public GameObject UnLockItem3;

	public GameObject ServantUnLock1;
	public GameObject ServantUnLock2;
	public GameObject ServantUnLock3;
    public GameObject ItemUnlock1;
    public GameObject ItemUnlock2;

    /// <summary>
    /// These are three alternative marker rows picked by SetProgressLabel: index 0 for the NOSHINE
    /// layout, 1 for SHINE and 2 for FOUR. Each ProgressRootSpriteN/ProgressRootLabelN list holds
    /// two entries per marker: an even slot for a stage not yet reached and the following odd slot
    /// for the same stage once reached. The three-marker rows therefore need six entries and the
    /// four-marker row eight. The Sprite lists are UILabel lists because their text carries the
    /// stage numbers.
    /// </summary>
    public List<GameObject> ProgressRoot;
    public List<UILabel> ProgressRootLabel1;
    public List<UILabel> ProgressRootSprite1;
    public List<UILabel> ProgressRootLabel2;
    public List<UILabel> ProgressRootSprite2;
    public List<UILabel> ProgressRootLabel3;
    public List<UILabel> ProgressRootSprite3;
    public UIProgressBar ProgressBar;

    public GameObject AttrRoot;
    public GameObject EffectNodeProgressBar;
    public GameObject GradeTipRoot;
    public GameObject AttrAddListRoot;
    public GameObject UpgradeEffectNode;
    public DlgButton LimitTimeActiveBtn;
    public GameObject LimitTimeObj;
    public UILabel LimitActiveTitleLabel;
    public UILabel LimitActiveContentLabel;
    public DlgButton UpgradeItemBtn;
    public DlgButton BreakItemBtn;
    public DlgButton HelpBtn;
    public DlgButton ServantItemBtn1;
    public DlgButton ServantItemBtn2;
    public DlgButton ServantItemBtn3;
    public DlgButton ItemBtn1;
    public DlgButton ItemBtn2;
    public GameObject BreakEffectNode;
    public UILabel BlessCounterLabel;

    /// <summary>
    /// The host mount state is cached in OnInit. Nearly every method uses it without a null check,
    /// so OnInit has to run before any other member is called.
    /// </summary>
    private UEHostMount mMount;
    /// <summary>
    /// This is the host's mount info, read by UIInit for its unlocked-mount count and by
    /// GetFirstCanDo for the unlocked list; it is cached once in OnInit.
    /// </summary>
    private UEHostMount.MountInfo mInfo;
    /// <summary>
    /// Holds one entry per mount in scroll order, indexed by the scroll cell index. OnInit and
    /// GetCurSelectIndex reload it from the host mount, and many methods rewrite its isActive and
    /// isTimeActive flags before the scroll list is redrawn.
    /// </summary>
    public List<MountCell> cellData = new List<MountCell>();
    /// <summary>
    /// Holds the attribute rows for the star grid; SetCellStarInfo rebuilds it and OnCreateGridCell
    /// reads it by grid index.
    /// </summary>
    private List<MountStarCell> mCells = new List<MountStarCell>();
    /// <summary>
    /// Mount config rows from UIDataUtil, searched by tid to find a mount's name, unlock
    /// descriptions, view scale and vertical offset.
    /// </summary>
    private List<UIDataMount> mMountXmlData = new List<UIDataMount>();
    /// <summary>
    /// Id of the mount the right-hand side shows. Only SetCurMountID assigns it, and every click
    /// handler and Tick act on it.
    /// </summary>
    public int mCurSelMountID;
    /// <summary>
    /// Scroll index of the last selected cell, used by UpdateCurLeftScroll; only OnSelectCell
    /// assigns it.
    /// </summary>
    private int mCurSelectCell;

    //升阶特效
    private GameObject mUpragdeEffectNode;

    /// <summary>
    /// Holds 1 for the locked page, 2 for upgrade and 3 for break. Each Set method assigns it
    /// first, so later code in the same method, including SetProgressLabel and SetLimitActiveShow,
    /// sees the new page.
    /// </summary>
    public int mNowPage;

    /// <summary>
    /// True while the bless fly animation started by EffectFly owns the progress bar. While it is
    /// set, BreakSet stops writing ProgressBar.value directly and only updates mLastBless, which
    /// Tick applies once the animation passes 0.45 s. Tick never sets it back to false;
    /// OnSelectCell does.
    /// </summary>
    public bool FireEffect
    {
        set;
        get;
    }
    //进度条上的特效
    private GameObject mBreakEffectNodeBegin;
    /// <summary>
    /// The begin node above sits under EffectNode and carries the flying effect. These two nodes
    /// sit under ProgressBar and mark where the bar's fill ends before (End) and after (EndSecond)
    /// a bless gain, as placed by EffectFly.
    /// </summary>
    private GameObject mBreakEffectNodeEnd;
    private GameObject mBreakEffectNodeEndSecond;
    /// <summary>
    /// Time.realtimeSinceStartup at the moment EffectFly started the flight; Tick measures the
    /// animation phases from it.
    /// </summary>
    private float mFlyBegin;
    string JINGYANEFFECT = "Effect&UI&Prefabs&UI_JingYanHuoDe";

    /// <summary>
    /// Phase flags and rate for the bar fill in Tick. mProgressInrc and mFireSecond are true only
    /// between 0.25 s and 0.45 s after mFlyBegin, and mBlessDelta is the fill speed in bar units
    /// per second.
    /// </summary>
    private bool mProgressInrc;
    private float mBlessDelta;
    private bool mFireSecond;

    //突破特效
    private GameObject mBreakLoopEffectNode;
    /// <summary>
    /// StopLoopEffect arms this flag. Tick waits 2 s from mFireBreakTime, refreshes the page,
    /// viewport, current cell and gold, then clears both fields.
    /// </summary>
    private bool mFireBreak;
    private float mFireBreakTime;

    //坐骑时效幻化倒计时
    private UECounter mCounter;

    //坐骑红点刷新时间
    private UECounter mCounterForRedPoint;

    /// <summary>
    /// Value of BelraVexRoot.RealTime.RealTime when auto upgrade last sent a request. It is set to
    /// 0 whenever auto upgrade stops, and Tick compares it against MOUNTAUTOUPGRADETIME.
    /// </summary>
    private float mLastAutoUpgrade;

    //祝福值倒计时刷新
    private UECounter mCounterForBless;
    /// <summary>
    /// Bless of the selected mount as a bar fraction (Bless / 100, so 35 becomes 0.35), written by
    /// BreakSet. EffectFly starts its flight from it, and Tick snaps the bar to it when the flight
    /// ends; the bless countdown counter declared above fires every 1000 ms.
    /// </summary>
    private float mLastBless;
    
    /// <summary>
    /// Public effect paths that start as string.Empty. OnInit passes BREAKLOOPEFFECT to AddEffect
    /// for the looping break node and FireBreakEffect passes BREAKEFFECT, so whatever value is
    /// assigned before those calls is what gets attached.
    /// </summary>
    public string BREAKLOOPEFFECT = string.Empty;
    public string BREAKEFFECT = string.Empty;

    /// <summary>
    /// Minimum real-time gap in seconds between auto upgrade requests. At 0.2, Tick sends at most
    /// about five per second while the box stays checked.
    /// </summary>
    public float MOUNTAUTOUPGRADETIME = 0.2f;
    /// <summary>
    /// Servant requirements of the mount shown on the locked page, packed in config order with zero
    /// ids dropped, so ServantData[i] belongs to on-screen slot i. ClickServantCell reads it with a
    /// 1-based slot number.
    /// </summary>
    public List<ServantUnlockData> ServantData = new List<ServantUnlockData>();
    /// <summary>
    /// OnInit fills these slot arrays from the numbered fields, so servant requirement i maps to
    /// mUnlockItems[i], mServantLocks[i], mLabelNames[i] and mLabelNums[i]. Each has exactly three
    /// entries, matching the three servant slots read from config.
    /// </summary>
    GameObject[] mServantLocks = new GameObject[3];
    GameObject[] mUnlockItems = new GameObject[3];
    private UILabel[] mLabelNames = new UILabel[3];
    private UILabel[] mLabelNums = new UILabel[3];

    private Vector3 mDeltaEffectPos = Vector3.zero;

    private List<GameObject> mEffectList = new List<GameObject>();
    /// <summary>
    /// EffectFly attaches this effect under EffectNodeProgressBar, and Tick shows that node during
    /// the second phase of the flight.
    /// </summary>
    private string BLESSEFFECT = "Effect&UI&Prefabs&UI_JingDuTiao";

    /// <summary>
    /// Marker layout chosen by GetMountShineResult: FOUR shows four stage markers, and SHINE and
    /// NOSHINE show three each. DEFAULT is returned only when the mount has no config, a case in
    /// which SetProgressLabel has already returned.
    /// </summary>
    public enum MOUNTPROGRESS
    {
        MOUNTPROGRESS_DEFAULT,
        MOUNTPROGRESS_FOUR,
        MOUNTPROGRESS_SHINE,
        MOUNTPROGRESS_NOSHINE,
    }

    /// <summary>
    /// One servant requirement of a locked mount: the servant template id plus the minimum level
    /// and star the owned servant must reach.
    /// </summary>
    public struct ServantUnlockData 
    {
        public uint id;
        public uint level;
        public uint star;
    }

    /// <summary>
    /// The three requirement descriptions of a mount, stored in mMountDesDict by mount tid.
    /// LockedSet indexes that dictionary directly, so every mount that can reach the locked page
    /// needs an entry or a KeyNotFoundException is thrown.
    /// </summary>
    public struct MountUnlockDes
    {
        public string Des1;
        public string Des2;
        public string Des3;
    }
    private Dictionary<int, MountUnlockDes> mMountDesDict = new Dictionary<int, MountUnlockDes>();


	/// <summary>
	/// Starts with no fly animation running and a zero bar fraction, before OnInit has data to fill
	/// in.
	/// </summary>
	public DlgMount()
	{
		FireEffect = false;
		mLastBless = 0.0f;
	}
    /// <summary>
    /// Order matters here. mMount and mInfo are cached before GetFirstCanDo and UIInit read them,
    /// the description dictionary is built before LockedSet may look it up, and the slot arrays are
    /// filled before the first page is drawn.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // The red point counter fires every 500 ms and the bless counter every 1000 ms. Tick
        // advances both with the frame time in milliseconds and resets each after it fires.
        mCounterForRedPoint = new UECounter();
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;

        mCounterForBless = new UECounter();
        mCounterForBless.period = 1000;
        mCounterForBless.pause = false;

        

        // Each button callback is wired only when its reference is set. Both buy buttons share
        // FastBuyCallBack, which picks the upgrade or break item from mNowPage.
        if (AttrBtn != null)
            AttrBtn.SetOnClickCallback(OnAttrClick);
        if (SwitchShapeBtn != null)
            SwitchShapeBtn.SetOnClickCallback(OnSwitchShapeClick);
        if (BreakBtn != null)
            BreakBtn.SetOnClickCallback(OnBreakClick);
        if (UnlockBtn != null)
            UnlockBtn.SetOnClickCallback(OnUnlockClick);
        if (UpgradeBtn != null)
            UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        if (AutoUpgradeCheckBox != null)
            AutoUpgradeCheckBox.SetOnCheckCallback(OnAutoUpgradeChecked);
        if (BuyUpgradeStone != null)
            BuyUpgradeStone.SetOnClickCallback(FastBuyCallBack);
        if (BuyBreakStone != null)
            BuyBreakStone.SetOnClickCallback(FastBuyCallBack);

        if (LimitTimeActiveBtn != null)
            LimitTimeActiveBtn.SetOnClickCallback(LimitTimeActive);

        if (UpgradeItemBtn != null)
            UpgradeItemBtn.SetOnClickCallback(UpgradeHover);
        if (BreakItemBtn != null)
            BreakItemBtn.SetOnClickCallback(BreakHover);

        if (HelpBtn != null) HelpBtn.SetOnClickCallback(HelpBtnHandler);

        if (ServantItemBtn1 != null) ServantItemBtn1.SetOnClickCallback(OnClickServantCell1);
        if (ServantItemBtn2 != null) ServantItemBtn2.SetOnClickCallback(OnClickServantCell2);
        if (ServantItemBtn3 != null) ServantItemBtn3.SetOnClickCallback(OnClickServantCell3);
        if (ItemBtn1 != null) ItemBtn1.SetOnClickCallback(OnClickItemCell1);
        if (ItemBtn2 != null) ItemBtn2.SetOnClickCallback(OnClickItemCell2);

        mMount = UEGlobal.GetHostUser().HostMount;
        mInfo = mMount.GetInfo();
        mMountXmlData = UIDataUtil.GetLstMount();

        // Assigning through the indexer means a repeated tid keeps the descriptions of its last
        // row instead of throwing.
        mMountDesDict.Clear();
        for (int i = 0; i < mMountXmlData.Count; i ++ )
        {
            MountUnlockDes tmp = new MountUnlockDes();
            tmp.Des1 = mMountXmlData[i].unlockDes1;
            tmp.Des2 = mMountXmlData[i].unlockDes2;
            tmp.Des3 = mMountXmlData[i].unlockDes3;
            mMountDesDict[(int)(mMountXmlData[i].tid)] = tmp;
        }


        // Builds the effect anchors: the fly node under EffectNode and two markers under
        // ProgressBar, all on the WINDOW layer. The nodes are created even when CanLoadUIModel
        // rejects the mount model, so EffectFly and Tick still have objects to move; only the
        // visual effect is skipped. If the UI manager or EffectNode is missing, none of these
        // nodes exist.
        UIManager ui = UEGlobal.GetUIMan();
        if (ui != null 
            && EffectNode != null 
            && JINGYANEFFECT != null)
        {
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1f, 1f, 1f);
			mBreakEffectNodeBegin.layer = (int)EngineDefine.UELayer.WINDOW;
	        mBreakEffectNodeEnd = UEMonoTools.NewGameObject();
            mBreakEffectNodeEnd.transform.parent = ProgressBar.transform;
            mBreakEffectNodeEnd.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEnd.transform.localScale = new Vector3(1f, 1f, 1f);
			mBreakEffectNodeEnd.layer = (int)EngineDefine.UELayer.WINDOW;
            mBreakEffectNodeEndSecond = UEMonoTools.NewGameObject();
            mBreakEffectNodeEndSecond.transform.parent = ProgressBar.transform;
            mBreakEffectNodeEndSecond.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEndSecond.transform.localScale = new Vector3(1f, 1f, 1f);
			mBreakEffectNodeEndSecond.layer = (int)EngineDefine.UELayer.WINDOW;
			if(UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
			{
				ui.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);
			}


            // The looping break effect node is parented to UpgradeEffectNode, which must therefore
            // be set whenever this block runs.
            mBreakLoopEffectNode = UEMonoTools.NewGameObject();


            mBreakLoopEffectNode.transform.parent = UpgradeEffectNode.transform;
            mBreakLoopEffectNode.transform.localPosition = Vector3.zero;
            mBreakLoopEffectNode.transform.localScale = new Vector3(1f, 1f, 1f);
			mBreakLoopEffectNode.layer = (int)EngineDefine.UELayer.WINDOW;
			if(UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
			{
				ui.AddEffect(BREAKLOOPEFFECT, mBreakLoopEffectNode.transform);
			}

            // Both effect nodes start hidden; RefreshData and UITweenPlay turn the loop node on
            // when a mount becomes breakable.
            mBreakEffectNodeBegin.SetActive(false);
            mBreakLoopEffectNode.SetActive(false);
        }


        mServantLocks[0] = ServantUnLock1;
        mServantLocks[1] = ServantUnLock2;
        mServantLocks[2] = ServantUnLock3;

        mUnlockItems[0] = UnLockItem1;
        mUnlockItems[1] = UnLockItem2;
        mUnlockItems[2] = UnLockItem3;

		mLabelNames[0] = MountUnlockName1;
		mLabelNames[1] = MountUnlockName2;
		mLabelNames[2] = MountUnlockName3;

		mLabelNums[0] = MountUnlockNum1;
		mLabelNums[1] = MountUnlockNum2;
		mLabelNums[2] = MountUnlockNum3;
        // count comes from GetAllMountIDs while cell lookups use cellData, so both must list the
        // same mounts, and count must be at least 1 because the clamp below reads count - 1.
        // GetFirstCanDo returns an index into the unlocked list, or the unlocked count when none
        // has work. With 5 mounts, 3 unlocked and all fully maxed, it returns 3, so cell 3 opens;
        // with all 5 unlocked and maxed it returns 5, and the clamp opens cell 4.
        cellData = mMount.GetMountCellData();
        int count = mMount.GetAllMountIDs().Count;
        int index = GetFirstCanDo();

        if (ScrollView != null)
        {
            // Init hands the scroll view the cell count and two callbacks: OnCreateScrollCell
            // fills each cell, and OnSelectCell runs when the player picks one.
            ScrollView.Init(count, OnCreateScrollCell, OnSelectCell);
            if (index >= count)
            {
                ScrollView.UpdateView(count - 1);
                ScrollView.ScrollToCell(count - 1, false);
            }
            else
            {
                ScrollView.UpdateView(index);
                ScrollView.ScrollToCell(index, false);
            }
        }
        // UIInit uses the same clamped index as the scroll view, so the right-hand page matches
        // the highlighted cell.
        if (index >= count)
        {
            UIInit(cellData[count - 1].mountID);
        }
        else
        {
            UIInit(cellData[index].mountID);
        }

    }

    /// <summary>
    /// Chooses the page for mount id. An unlocked mount gets its star grid built, then BreakSet
    /// when every star is full or UpgradeSet otherwise. A mount with no unlock record, or any mount
    /// while the unlocked list is empty, gets LockedSet. Both paths then refresh the time-limited
    /// activation controls, and nothing happens when mInfo is null.
    /// </summary>
    public void UIInit(int id)
    {
        if (mInfo != null)
        {
            if (mInfo.lstUnlockMount.Count > 0
                && mMount.GetUnlockMountInfo(id) != null)
            {
                UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(id);
                if (data == null)
                {
                    return;
                }
                SetCellStarInfo(id);
                if (mMount.IsMountStarFull(data))
                {
                    BreakSet(data);
                }
                else
                {
                    UpgradeSet(data);
                }
                if (GridView != null)
                {
                    // The grid is sized from mCells, which SetCellStarInfo above has just filled
                    // for this mount.
                    GridView.Init(mCells.Count, OnCreateGridCell);
                    GridView.UpdateView(-1);
                }
                SetLimitActiveShow(id);
                UpdateTimeLimitBtn((uint)id);
            }
            else
            {
                LockedSet(id);
                SetLimitActiveShow(id);
                UpdateTimeLimitBtn((uint)id);
            }
        }
    }

    /// <summary>
    /// Shows the unlock requirements of a locked mount. Only one kind of requirement is shown,
    /// chosen in this order: a number of owned mounts, up to two task completion counts, up to two
    /// items, and otherwise up to three servants. The unlock button is shown only when every listed
    /// requirement of that kind is met. The early returns skip SetCurMountID and SetProgressLabel
    /// at the end, leaving mCurSelMountID on the previous mount.
    /// </summary>
    private void LockedSet(int mountID)
    {
        // mNowPage is set first so SetProgressLabel at the end draws the locked layout, where
        // every marker uses its not-reached slot.
        mNowPage = 1;
        if (LockedRoot != null)
        {
            LockedRoot.SetActive(true);
        }
        if (ReinforceRoot != null)
        {
            ReinforceRoot.SetActive(false);
        }
        if (BreakRoot != null)
        {
            BreakRoot.SetActive(false);
        }
        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }
        if (BlessProgressbar != null)
        {
            BlessProgressbar.SetActive(false);
        }
        if (AttrRoot != null)
        {
            AttrRoot.SetActive(false);
        }
        if (UnlockBtn != null)
        {
            UnlockBtn.gameObject.SetActive(true);
        }
        if (UpFullRoot != null)
        {
            UpFullRoot.SetActive(false);
        }
        if (GradeTipRoot != null)
        {
            GradeTipRoot.SetActive(false);
        }
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
        if (config == null)
        {
            return;
        }
        UEHostPackSet packHost = UEGlobal.GetHostPackSet();
        if(packHost == null)
        {
            return;
        }
        // Mount count requirement: one slot shows the number of mounts the player can use against
        // the number needed. For instance, 2 usable and 3 needed shows "2/3" and keeps the unlock
        // button hidden, while 3/3 shows it.
        if (config.unlock_req_mount_num > 0)
        {
            if (ServantUnLock1!= null)
            {
                ServantUnLock1.SetActive(false);
            }
            if (ServantUnLock2 != null)
            {
                ServantUnLock2.SetActive(false);
            }
            if (ServantUnLock3 != null)
            {
                ServantUnLock3.SetActive(false);
            }
            if (ItemUnlock1 != null)
            {
                ItemUnlock1.SetActive(false);
            }
            if (ItemUnlock2 != null)
            {
                ItemUnlock2.SetActive(false);
            }
            if (UnLockItem2 != null)
            {
                UnLockItem2.SetActive(false);
            }
            if (UnLockItem3 != null)
            {
                UnLockItem3.SetActive(false);
            }
            if (UnLockItem1 != null)
            {
                UnLockItem1.SetActive(true);
            }
            int curNum = mMount.GetCanMountNum();
            uint needNum = config.unlock_req_mount_num;
            if (needNum > 0 && MountUnlockNum1 != null)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("{0}/{1}", curNum, needNum);
                MountUnlockNum1.text = builder.ToString();
            }
            if (MountUnlockName1 != null)
			{
				MountUnlockName1.text = mMountDesDict[mountID]. Des1;
        
			}
            if (curNum < needNum)
            {
                UnlockBtn.gameObject.SetActive(false);
            }
            else
            {
                UnlockBtn.gameObject.SetActive(true);
            }
        }
        else if (config.unlock_req_mount_task_id1 > 0 || config.unlock_req_mount_task_id2 > 0)
        {
            // Task requirement: each task with a nonzero id gets a slot with its completion count
            // against the required count, so 1 completion of 3 shows "1/3". When no second task is
            // configured, the second slot is hidden and counted as met.
            if (ServantUnLock1!= null)
            {
                ServantUnLock1.SetActive(false);
            }
            if (ServantUnLock2 != null)
            {
                ServantUnLock2.SetActive(false);
            }
            if (ServantUnLock3 != null)
            {
                ServantUnLock3.SetActive(false);
            }
            if (ItemUnlock1 != null)
            {
                ItemUnlock1.SetActive(false);
            }
            if (ItemUnlock2 != null)
            {
                ItemUnlock2.SetActive(false);
            }
            if (UnLockItem3 != null)
            {
                UnLockItem3.SetActive(false);
            }
            if (UnLockItem2 != null)
            {
                UnLockItem2.SetActive(true);
            }
            if (UnLockItem1 != null)
            {
                UnLockItem1.SetActive(true);
            }
            uint firstTask = config.unlock_req_mount_task_id1;
            uint firstCount = config.unlock_req_mount_task_finish_times1;
            uint secondTask = config.unlock_req_mount_task_id2;
            uint secondCount = config.unlock_req_mount_task_finish_times2;
            bool firstEnough = false;
            if (firstTask > 0)
            {
                // A missing task template or task manager returns at once, leaving the slot texts
                // from the previous mount in place and skipping the unlock button update.
                UETaskDef.UETask taskTemp = UEGlobal.GetTaskMan().GetTaskTempByID(firstTask);
                if (taskTemp == null)
                {
                    return;
                }
				MountUnlockName1.text = mMountDesDict[mountID]. Des1;
				
				UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
				if(taskMan == null)
				{
					return;
				}
                MountUnlockNum1.text = string.Format("{0}/{1}", taskMan.GetTaskCompleteCount(firstTask), (int)firstCount);
                if (taskMan.GetTaskCompleteCount(firstTask) >= firstCount)
                {
                    firstEnough = true;

                }
            }

			bool secondEnough = false;
            if (secondTask > 0)
            {
                UETaskDef.UETask taskTemp = UEGlobal.GetTaskMan().GetTaskTempByID(secondTask);
                if (taskTemp == null)
                {
                    return;
                }
				MountUnlockName2.text = mMountDesDict[mountID]. Des2;
				
				UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
				if(taskMan == null)
				{
					return;
				}
                MountUnlockNum2.text = string.Format("{0}/{1}", taskMan.GetTaskCompleteCount(secondTask), (int)secondCount);
                if (taskMan.GetTaskCompleteCount(secondTask) >= secondCount)
                {
                    secondEnough = true;

                }
            }
            else
            {
                secondEnough = true;
                if (UnLockItem2 != null)
                {
                    UnLockItem2.SetActive(false);
                }
            }

            if (firstEnough && secondEnough)
            {
                UnlockBtn.gameObject.SetActive(true);
            }
            else
            {
                UnlockBtn.gameObject.SetActive(false);
            }
        }
        else if (config.unlock_req_item[0].unlock_req_item_tid > 0 || config.unlock_req_item[1].unlock_req_item_tid > 0)
        {
            // Item requirement: each item with a positive required count gets a slot whose icon
            // comes from the item tid and whose label reads owned/needed, so 4 owned of 10 needed
            // shows "4/10" and is not met. A second item whose required count is 0 is hidden and
            // counts as met.
            if (ServantUnLock1 != null)
            {
                ServantUnLock1.SetActive(false);
            }
            if (ServantUnLock2 != null)
            {
                ServantUnLock2.SetActive(false);
            }
            if (ServantUnLock3 != null)
            {
                ServantUnLock3.SetActive(false);
            }
            if (UnLockItem3 != null)
            {
                UnLockItem3.SetActive(false);
            }
            if (UnLockItem2 != null)
            {
                UnLockItem2.SetActive(true);
            }
            if (UnLockItem1 != null)
            {
                UnLockItem1.SetActive(true);
            }

            int firstNowItemNum = packHost == null ? 0 : 
                packHost.GetItemNum(config.unlock_req_item[0].unlock_req_item_tid);
            uint firstNeedItemNum = config.unlock_req_item[0].unlock_req_item_num;
            int secondNowItemNum = packHost == null ? 0 :
                packHost.GetItemNum(config.unlock_req_item[1].unlock_req_item_tid);
            uint secondNeedItemNum = config.unlock_req_item[1].unlock_req_item_num;
            bool firstEnough = false;
            if (firstNeedItemNum > 0)
            {
                if (ItemUnlock1 != null)
                {
                    ItemUnlock1.SetActive(true);
                }
                DlgInventoryItem item = ItemUnlock1.GetComponentInChildren<DlgInventoryItem>();
                if (item != null)
                {
                    item.SetItem(config.unlock_req_item[0].unlock_req_item_tid);
                }
                StringBuilder textBuiler = new StringBuilder();
                textBuiler.AppendFormat("{0}/{1}", firstNowItemNum, firstNeedItemNum);
                if (MountUnlockNum1 != null)
                {
                    MountUnlockNum1.text = textBuiler.ToString();
                }
				if (MountUnlockName1 != null)
				{
					MountUnlockName1.text = mMountDesDict[mountID].Des1;
			
				}
                if (firstNowItemNum >= firstNeedItemNum)
                {
                    firstEnough = true;
                }
            }
            
            bool secondEnough = false;
            if (secondNeedItemNum > 0)
            {
                if (ItemUnlock2 != null)
                {
                    ItemUnlock2.SetActive(true);
                }
                DlgInventoryItem item = ItemUnlock2.GetComponentInChildren<DlgInventoryItem>();
                if (item != null)
                {
                    item.SetItem(config.unlock_req_item[1].unlock_req_item_tid);
                }
                StringBuilder textBuiler = new StringBuilder();
                textBuiler.AppendFormat("{0}/{1}", secondNowItemNum, secondNeedItemNum);
                if (MountUnlockNum2 != null)
                {
                    MountUnlockNum2.text = textBuiler.ToString();
                }
				if (MountUnlockName2 != null)
				{
					MountUnlockName2.text = mMountDesDict[mountID].Des2;
				}
                if (secondNowItemNum >= secondNeedItemNum)
                {
                    secondEnough = true;
                }
            }
            else
            {
                secondEnough = true;
                if (UnLockItem2 != null)
                {
                    UnLockItem2.SetActive(false);
                }
            }
            
            if (firstEnough && secondEnough)
            {
                UnlockBtn.gameObject.SetActive(true);
            }
            else
            {
                UnlockBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ItemUnlock1 != null)
            {
                ItemUnlock1.SetActive(false);
            }
            if (ItemUnlock2 != null)
            {
                ItemUnlock2.SetActive(false);
            }

            // Servant requirement: the three config slots are read in order and only those with a
            // nonzero servant id are kept. A gap in the config therefore moves later servants down
            // one slot, and their descriptions are picked by on-screen position (Des1, Des2,
            // Des3).
            ServantData.Clear();
            for (int i = 0; i < 3; i++)
            {
                ServantUnlockData data = new ServantUnlockData();
                data.id = config.unlock_req_servant[i].unlock_req_servant_tid;
                data.level = config.unlock_req_servant[i].unlock_req_servant_level;
                data.star = config.unlock_req_servant[i].unlock_req_servant_star;
                if (data.id > 0)
                {
                    ServantData.Add(data);
                }
            }
            // With no servants configured, every slot is hidden and the unlock button keeps the
            // visible state set at the top of the method.
            if (ServantData.Count == 0)
            {
                if (UnLockItem3 != null)
                {
                    UnLockItem3.SetActive(false);
                }
                if (UnLockItem2 != null)
                {
                    UnLockItem2.SetActive(false);
                }
                if (UnLockItem1 != null)
                {
                    UnLockItem1.SetActive(false);
                }
            }
            else
            {
                // Slots past the last required servant are hidden; both the slot and its servant
                // cell must be set for either to be hidden.
                for (int i = ServantData.Count; i < 3; i++)
                {
                    if (mUnlockItems[i] != null 
                        && mServantLocks[i] != null)
                    {
                        mUnlockItems[i].SetActive(false);
                        mServantLocks[i].SetActive(false);
                    }
                   
                }
                // enogh starts true and is cleared by any servant that is not owned or falls
                // short. The button is updated after every slot, so once the loop completes it
                // reflects all slots.
                bool enogh = true;
                for (int i = 0; i < ServantData.Count; i++)
                {

                    if (mUnlockItems[i]!= null)
                    {
                        mUnlockItems[i].SetActive(true);
                    }
                    if(mServantLocks[i] != null)
					{
						mServantLocks[i].SetActive(true);
					}

					if(mLabelNames[i] != null)
					{
                        if (i == 0)
                        {
							mLabelNames[i].text = mMountDesDict[mountID]. Des1;
                        }
                         else if (i == 1)
                        {
							mLabelNames[i].text = mMountDesDict[mountID]. Des2;
						}
						 else if (i == 2)
						{
							mLabelNames[i].text = mMountDesDict[mountID]. Des3;
						}
					}
                    
                    // A missing servant lock object returns at once, which also skips
                    // SetCurMountID and SetProgressLabel below.
                    if (mServantLocks[i] == null || mServantLocks[i].gameObject == null)
                    {
                        return;
                    }
                    DlgServantCell servantCell =  mServantLocks[i].gameObject.GetComponent<DlgServantCell>();
                    if (servantCell != null)
                    {
                        UEHostServant.ServantItem servantItem = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantItem(ServantData[i].id) : null;
                        // A servant the player does not own leaves its count label untouched but
                        // clears enogh.
                        if (servantItem == null)
                        {
                            enogh = false;
                        }
                        if (servantItem != null)
                        {
                            servantCell.SetLevel((int)ServantData[i].level);
                            servantCell.SetStarNum((int)ServantData[i].star);
                            servantCell.Init(servantItem, false);
                            // A requirement is met when the owned servant's level and star both
                            // reach the required values. For example, required level 30 and star 2
                            // against an owned servant at level 35 and star 1 shows "0/1" and
                            // keeps the button hidden.
                            if (servantItem.Level >= ServantData[i].level && servantItem.StarNum >= ServantData[i].star && mLabelNums[i] != null)
                            {
                                mLabelNums[i].text = "1/1";
                            }
                            else
                            {
                                enogh = false;

                                mLabelNums[i].text = "0/1";
                            }
                        }


                    }
                    if (enogh) 
                    {
                        UnlockBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        UnlockBtn.gameObject.SetActive(false);
                    }
                }
            }
        }
        // The selected id and marker row are updated last, after all requirement slots are drawn.
        SetCurMountID(mountID);
        SetProgressLabel(mountID);
    }

    /// <summary>
    /// Draws the upgrade page: stage costs, the switch button once the mount reaches its unlock
    /// stage, the battle value, the star grid and the marker row. It also recomputes every cell's
    /// isActive flag. When no stage config exists for the mount's current level it returns early,
    /// with the page roots already switched.
    /// </summary>
    public void UpgradeSet(UEHostMount.MountInfo.UnLockMount data)
    {
        mNowPage = 2;
        if (LockedRoot != null)
        {
            LockedRoot.SetActive(false);
        }
        if (ReinforceRoot != null)
        {
            ReinforceRoot.SetActive(true);
        }
        if (BreakRoot != null)
        {
            BreakRoot.SetActive(false);
        }
        if (BlessProgressbar != null)
        {
            BlessProgressbar.SetActive(false);
        }
        if (UpgradeTitle != null)
        {
            UpgradeTitle.gameObject.SetActive(true);
        }
        if (UpgradeStoneTitle != null)
        {
            UpgradeStoneTitle.gameObject.SetActive(true);
        }
        if (UpgradeItemIcon != null)
        {
            UpgradeItemIcon.gameObject.SetActive(true);
        }
        if (BreakItemIcon != null)
        {
            BreakItemIcon.gameObject.SetActive(false);
        }
        if (AttrRoot != null)
        {
            AttrRoot.SetActive(true);
        }
        if (UnlockBtn != null)
        {
            UnlockBtn.gameObject.SetActive(false);
        }
        if (UpFullRoot != null)
        {
            UpFullRoot.SetActive(false);
        }
        if (GradeTipRoot != null)
        {
            GradeTipRoot.SetActive(true);
        }

        MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(data.MountID , data.MountLevel);
        if (config == null)
        {
            return;
        }

        // While the button is shown and a cooldown manager exists, the next Tick sets UpgradeBtn
        // enabled exactly when cooldown 13 exists and has reached 0, replacing the state set here.
        if (mMount.IsMountStarFull(data))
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
        // The switch button appears once the mount's level reaches unlock_stage of its config. On
        // the mount that is already active it is disabled with the active label, and the isActive
        // flags are rewritten so only that mount's cell is marked; on any other mount it is
        // enabled.
        UEHostMount mount = UEGlobal.GetHostMount();
        if (mount != null
            && data.MountLevel >= UEDataUtil.GetMountConfig((uint)data.MountID).unlock_stage
            && SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(true);
            if (data.MountID == mount.ActiveMount)
            {
                SwitchShapeBtn.SetEnable(false);
                SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
				for(int i = 0; i < cellData.Count; i ++)
				{
					if(cellData[i].mountID == mount.ActiveMount)
					{
						cellData[i].isActive = true;
					}
				    else
					{
						cellData[i].isActive = false;
					}
				}
            }
            else
            {
                SwitchShapeBtn.SetEnable(true);
                SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_NOTACTIVE");
            }
        }
        else
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }
        // Shows owned/needed for the upgrade stone and offers the quick buy button only when the
        // player is short and the item has a positive price. For example, 3 owned, 5 needed and a
        // price of 20 shows "3/5" with the buy button. A missing pack set counts as 0 owned.
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        int itemNum =( packSet == null ? 0 : packSet.GetItemNum((uint)config.up_star_need_item_id));
        int needItemNum = config.up_star_need_item_num;
        DATA_TYPE type;
        // The icon comes from the item's essence data; if the id does not resolve to a
        // MINION_MATERIAL_ESSENCE, the sprite keeps its previous icon.
        MINION_MATERIAL_ESSENCE item = UEGlobal.GetDataMan().GetData((uint)config.up_star_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out type) as MINION_MATERIAL_ESSENCE;

        if (UpgradeItemIcon != null && item != null)
        {
            UpgradeItemIcon.spriteName = UIUtility.GetIconName(item.item_prop.icon_path);
        }
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("{0}/{1}", itemNum, needItemNum);
        if (MountUpgradeStone != null)
        {
            MountUpgradeStone.text = builder.ToString();
        }
        if (itemNum < needItemNum && UEGlobal.GetItemPrice(config.up_star_need_item_id) > 0)
        {
            BuyUpgradeStone.gameObject.SetActive(true);
        }
        else
        {
            BuyUpgradeStone.gameObject.SetActive(false);
        }
        uint needMoney = config.up_star_need_money;
        StringBuilder builder1 = new StringBuilder();
        builder1.AppendFormat("{0}", needMoney);
        if (MountGold != null)
        {
            MountGold.text = builder1.ToString();
        }
        // The battle value is shown with a leading plus sign, so 1520 becomes "+1520".
        int battleNum = mMount.GetBattleNum(data.MountID);

        StringBuilder builder3 = new StringBuilder();
        builder3.AppendFormat("+{0}", battleNum.ToString());
        if (BattleNum != null)
        {
            BattleNum.text = builder3.ToString();
        }

        // SetCurMountID rebuilds the star grid for this mount before SetProgressLabel runs,
        // because SetProgressLabel reads mCurSelMountID rather than its argument.
        SetCurMountID(data.MountID);
        SetProgressLabel(data.MountID);
        UEUITools.ResetTween(AttrAddListRoot, 9, true, true);
        // A cell is marked active only for the host's active mount, and only while that mount can
        // be called or has a time-limit stamp. isTimeActive is set for any mount with a stamp but
        // is never cleared in this loop.
        for (int i = 0; i < cellData.Count; i++)
        {
            UEHostMount.MountInfo.UnLockMount mountItem = mMount.GetCurMountInfo();
            uint stamp = mMount.GetActiveTimeStamp((uint)cellData[i].mountID);

            if (mount != null && (cellData[i].mountID == mount.ActiveMount))
            {
                if (mMount.CanCurMountBeCalled(cellData[i].mountID) || stamp > 0)
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }
            }
            else
            {
                cellData[i].isActive = false;
            }

            if (stamp > 0)
            {
                cellData[i].isTimeActive = true;
            }
        }
        SetLimitActiveShow(mCurSelMountID);
    }
	

    /// <summary>
    /// Draws the break page: bless text and bar, break stone and money costs, the battle value and
    /// the marker row, then hides the time-limit panel and refreshes the bless countdown. At the
    /// max stage with full stars it switches to UpFullRoot instead; at the max stage otherwise it
    /// disables the break button and hides the bless bar.
    /// </summary>
    public void BreakSet(UEHostMount.MountInfo.UnLockMount data)
    {
        mNowPage = 3;
        if (LockedRoot != null)
        {
            LockedRoot.SetActive(false);
        }
        if (ReinforceRoot != null)
        {
            ReinforceRoot.SetActive(false);
        }
        if (BreakRoot != null)
        {
            BreakRoot.SetActive(true);
        }
        if (BlessProgressbar != null)
        {
            BlessProgressbar.SetActive(true);
        }
        if (UpgradeStoneTitle != null)
        {
            UpgradeStoneTitle.gameObject.SetActive(false);
        }
        if (UpgradeTitle != null)
        {
            UpgradeTitle.gameObject.SetActive(false);
        }
        if (UpgradeItemIcon != null)
        {
            UpgradeItemIcon.gameObject.SetActive(false);
        }
        if (BreakItemIcon != null)
        {
            BreakItemIcon.gameObject.SetActive(true);
        }
        if (AttrRoot != null)
        {
            AttrRoot.SetActive(true);
        }
        if (UnlockBtn != null)
        {
            UnlockBtn.gameObject.SetActive(false);
        }
        if (UpFullRoot != null)
        {
            UpFullRoot.SetActive(false);
        }

        MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel);
        if (config == null)
        {
            return;
        }
        // Bless is treated as 0–100, so a bless of 35 fills the bar to 0.35. While a fly animation
        // runs the bar is left alone, and Tick later snaps it to mLastBless.
        if (Bless != null)
        {
            Bless.text = string.Format(UEGlobal.GetString("MOUNT_BLESS"), data.Bless);
        }

        if (ProgressBar != null && !FireEffect)
        {
            ProgressBar.value = data.Bless / 100.0f;
        }

		mLastBless = data.Bless / 100.0f;
        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.gameObject.SetActive(false);
        }

        // Three cases by stage. At the last stage with every star full, only UpFullRoot and the
        // grade tips remain and the switch button is shown. At the last stage without full stars,
        // breaking is disabled. Below the last stage, breaking is enabled with the bless bar.
        if (mMount.GetMountMaxStage(data.MountID) == data.MountLevel
            && mMount.IsMountStarFull(data))
        {

            if (UpFullRoot != null)
            {
                UpFullRoot.SetActive(true);
            }
            if (LockedRoot != null)
            {
                LockedRoot.SetActive(false);
            }

            if (ReinforceRoot != null)
            {
                ReinforceRoot.SetActive(false);
            }

            if (BreakRoot != null)
            {
                BreakRoot.SetActive(false);
            }

            if (GradeTipRoot != null)
            {
                GradeTipRoot.SetActive(true);
            }
            SwitchShapeBtn.gameObject.SetActive(true);

        }
        else if (mMount.GetMountMaxStage(data.MountID) == data.MountLevel)
        {
            if (BreakBtn != null)
            {
                BreakBtn.SetEnable(false);
            }
            if (BlessProgressbar != null)
            {
                BlessProgressbar.SetActive(false);
            }
        }
        else
        {
            if (BreakBtn != null)
            {
                BreakBtn.SetEnable(true);
            }
            if (BlessProgressbar != null)
            {
                BlessProgressbar.SetActive(true);
            }
        }

        // Applies the same owned/needed and quick-buy rule as UpgradeSet to the break stone.
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        int itemNum = (packSet == null ? 0 : packSet.GetItemNum(config.break_next_need_item_id));
        int needItemNum = config.break_next_need_item_num;

        DATA_TYPE type;
        MINION_MATERIAL_ESSENCE item = UEGlobal.GetDataMan().GetData(config.break_next_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out type) as MINION_MATERIAL_ESSENCE;
        if (item != null)
        {
            BreakItemIcon.spriteName = UIUtility.GetIconName(item.item_prop.icon_path);
        }
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("{0}/{1}", itemNum, needItemNum);
        if (MountBreakStone != null)
        {
            MountBreakStone.text = builder.ToString();
        }

        if (itemNum < needItemNum && UEGlobal.GetItemPrice((int)(config.break_next_need_item_id)) > 0)
        {
            BuyBreakStone.gameObject.SetActive(true);
        }
        else
        {
            BuyBreakStone.gameObject.SetActive(false);
        }
        uint needMoney = config.break_next_need_money;
        StringBuilder builder1 = new StringBuilder();
        builder1.AppendFormat("{0}", needMoney);
        if (BreakGoldLabel != null)
        {
            BreakGoldLabel.text = builder1.ToString();
        }
        int battleNum = mMount.GetBattleNum(data.MountID);

        StringBuilder builder3 = new StringBuilder();
        builder3.AppendFormat("+{0}", battleNum.ToString());
        if (BattleNum != null)
        {
            BattleNum.text = builder3.ToString();
        }

        SetCurMountID(data.MountID);
        SetProgressLabel(data.MountID);
        // The time-limit panel is never shown on the break page.
        if (LimitTimeObj != null)
        {
            LimitTimeObj.SetActive(false);
        }
        RefreshBlessConter();
    }

    /// <summary>
    /// Asks the scroll view to reselect its current cell; a selected index of -1 means there is
    /// none, and nothing is redrawn.
    /// </summary>
    public void UpdateView()
    {
        if (ScrollView != null)
        {
            if (ScrollView.CurSelectlIndex != -1)
            {
                ScrollView.ReselectCurCell(true);
            }
        }
    }

    public void OnAttrClick()
    {
    }

    /// <summary>
    /// Sends RequestMount with 2 and the selected mount id; the result is not handled here.
    /// LimitTimeActive also reaches this method.
    /// </summary>
    public void OnSwitchShapeClick()
    {
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null)
        {
            return;
        }
        hostUser.HostMount.RequestMount(2, mCurSelMountID);
    }

    /// <summary>
    /// Sends one upgrade request for the selected mount, but only when cooldown 13 exists and has
    /// run down to 0 and the mount has an unlock record. When the check result is
    /// MCR_HOST_LEVEL_LOWER, the player sees an error naming break_next_req_level of the current
    /// stage instead.
    /// </summary>
    public void OnUpgradeClick()
    {
        UEHostCoolTime cooltime = UEGlobal.GetCoolTimeMan();
        if(cooltime == null)
        {
            return;
        }
        // A missing cooldown record or any remaining time stops the click without a message.
        UEHostCoolTime.CoolTime coolTime = cooltime.GetCoolTime(13);
        if (coolTime == null || coolTime.CurTime > 0)
        {
            return;
        }
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (data == null)
        {
            return;
        }
        if (mMount.CheckMountUpStarCondition(mCurSelMountID, data.MountLevel) == UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER)
        {
            MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (config == null)
            {
                return;
            }
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_UPGRADE_LEVEL_LOWER"), config.break_next_req_level), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SCmd.CmdMountUpgrade(mCurSelMountID);
    }

    /// <summary>
    /// Sends a break request for the selected mount once cooldown 14 exists and has reached 0.
    /// Unlike upgrade, there is no client-side level, item or money check.
    /// </summary>
    public void OnBreakClick()
    {
        UEHostCoolTime cooltime = UEGlobal.GetCoolTimeMan();
        if (cooltime == null)
        {
            return;
        }
        UEHostCoolTime.CoolTime coolTime = cooltime.GetCoolTime(14);
        if (coolTime == null || coolTime.CurTime > 0)
        {
            return;
        }
        UEC2SCmd.CmdMountBreak(mCurSelMountID);
    }

    /// <summary>
    /// Serves both as the check box callback and as the repeat step Tick calls every
    /// MOUNTAUTOUPGRADETIME seconds while the box is checked. Each checked call re-tests the host
    /// level, the star state, money and stones; any failed test unchecks the box, resets
    /// mLastAutoUpgrade and, for level, money or stones, shows an error. A passing call sends one
    /// upgrade request and stamps mLastAutoUpgrade, so Tick waits before the next. The unlock
    /// record is read unchecked, so the selected mount must be unlocked.
    /// </summary>
    public void OnAutoUpgradeChecked(bool isChecked)
    {
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
        if (config == null)
        {
            return;
        }
        if (mMount.CheckMountUpStarCondition(mCurSelMountID, data.MountLevel) == UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER)
        {
            AutoUpgradeCheckBox.SetChecked(false, false);
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_UPGRADE_LEVEL_LOWER"), config.break_next_req_level), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEHostTreasure treasureHost = UEGlobal.GetHostTreasure();
        if(treasureHost == null)
        {
            return;
        }
        UEHostPackSet packMan = UEGlobal.GetHostPackSet();
        if(packMan == null)
        {
            return;
        }
        if (AutoUpgradeCheckBox == null)
        {
            return;
        }
        // Money and stones are compared against the current stage's costs. For example, 5000 money
        // against a cost of 8000 stops with MOUNT_UPGRADE_MONEY_LESS, and 4 stones against 5
        // needed stops with MOUNT_UPGRADE_ITEM_LESS.
        long nowMoney = treasureHost.Money;
        if (isChecked)
        {
            // With every star full there is nothing left to upgrade, so the box is cleared without
            // a message.
            if (mMount.IsMountStarFull(data))
            {
                AutoUpgradeCheckBox.SetChecked(false, false);
                mLastAutoUpgrade = 0.0f;
                return;
            }
            else
            {
                if (!mMount.IsMountStarFull(data))
                {
                    if (nowMoney < config.up_star_need_money)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_MONEY_LESS"), DlgTipMan.MessageType.ERROR);
                        AutoUpgradeCheckBox.SetChecked(false, false);
                        mLastAutoUpgrade = 0.0f;
                        return;
                    }
                    if (packMan.GetItemNum((uint)config.up_star_need_item_id) < config.up_star_need_item_num)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_ITEM_LESS"), DlgTipMan.MessageType.ERROR);
                        AutoUpgradeCheckBox.SetChecked(false, false);
                        mLastAutoUpgrade = 0.0f;
                        return;
                    }
                    else
                    {
                        UEC2SCmd.CmdMountUpgrade(mCurSelMountID);
                        mLastAutoUpgrade = BelraVex.BelraVexRoot.RealTime.RealTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the unlock request with no client-side test; LockedSet keeps the button hidden until
    /// the shown requirements are met.
    /// </summary>
    public void OnUnlockClick()
    {
        UEC2SCmd.CmdMountUnlock(mCurSelMountID);
    }

    /// <summary>
    /// Fills the cell at index before drawing it. It copies the mount name from the first config
    /// row whose tid matches, then recomputes isActive and isTimeActive for all cells with the same
    /// rule as UpgradeSet. Nothing is drawn when there is no host mount or the grid cell lacks a
    /// DlgMountCell.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMountCell cell = item.GetComponent<DlgMountCell>();
        UEHostMount mount = UEGlobal.GetHostMount();
        if (mount == null)
        {
            return;
        }
        if (cell != null)
        {
            for (int i = 0; i < mMountXmlData.Count; i++)
            {
                if (cellData[index].mountID == mMountXmlData[i].tid)
                {
                    cellData[index].name = mMountXmlData[i].name;
                    break;
                }
            }
            for (int i = 0; i < cellData.Count; i++)
            {
                UEHostMount.MountInfo.UnLockMount mountItem = mMount.GetCurMountInfo();
                uint stamp = mMount.GetActiveTimeStamp((uint)cellData[i].mountID);
                if (mount != null && (cellData[i].mountID == mount.ActiveMount))
                {
                    if (mMount.CanCurMountBeCalled(cellData[i].mountID) || stamp > 0)
                    {
                        cellData[i].isActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
                else
                {
                    cellData[i].isActive = false;
                }

                if (stamp > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }
            cell.Init(index, cellData[index]);
        }
    }

    /// <summary>
    /// Order matters here. The previous id is kept so RefreshData and UITweenPlay can compare old
    /// and new states. FireEffect is cleared so BreakSet writes the bar directly. SetCurMountID
    /// runs before RefreshData so the grid and mCurSelMountID are ready. The viewport reloads only
    /// when the id actually changes.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        int preId = mCurSelMountID;
        FireEffect = false;
        SetCurMountID(cellData[index].mountID);
        RefreshData(cellData[index], preId);
        if (preId != mCurSelMountID)
        {
            UpdateViewPort();
        }
        UEHostMount mount = UEGlobal.GetHostMount();
        if(mount == null)
        {
            return;
        }
        // These branches run only when the switch button is visible. The button is enabled for any
        // mount other than the active one; for the active one it is disabled and the active flags
        // are recomputed, here also setting isTimeActive when that mount qualifies.
        if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].mountID != mount.ActiveMount)
        {
            SwitchShapeBtn.SetEnable(true);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_NOTACTIVE");
        }
        else if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].mountID == mount.ActiveMount)
        {
            SwitchShapeBtn.SetEnable(false);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
            for (int i = 0; i < cellData.Count; i++)
            {
                UEHostMount.MountInfo.UnLockMount mountItem = mMount.GetCurMountInfo();
                uint stamp = mMount.GetActiveTimeStamp((uint)cellData[i].mountID);
                if (cellData[i].mountID == mount.ActiveMount)
                {
                    if (mMount.CanCurMountBeCalled(cellData[i].mountID) || stamp > 0)
                    {
                        cellData[i].isActive = true;
                        cellData[i].isTimeActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
                else
                {
                    cellData[i].isActive = false;
                }
                if (stamp > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }
        }
        // Selecting any cell turns auto upgrade off, so repeated requests from Tick never carry
        // over to a different mount.
        mCurSelectCell = index;
        if (AutoUpgradeCheckBox != null)
        {
            if (AutoUpgradeCheckBox.IsChecked())
            {
                AutoUpgradeCheckBox.SetChecked(false, false);
            }
        }

        // Refreshes the time-limit controls and restarts the countdown from the selected mount's
        // stamp; UpdateTimeStamp leaves mCounter unchanged when that stamp is not in the future.
        SetLimitActiveShow(mCurSelMountID);
        UpdateTimeStamp((uint)mCurSelMountID);
    }

    /// <summary>
    /// Binds grid cell index to mCells[index]; an empty list leaves the cell unbound.
    /// </summary>
    public void OnCreateGridCell(DlgGridCell item, int index)
    {
        DlgMountStarCell cell = item.GetComponent<DlgMountStarCell>();
        if (cell != null)
        {
            if (mCells.Count > 0)
            {
                cell.Init(index, mCells[index]);
            }
        }
    }

    /// <summary>
    /// Redraws the right-hand side for cell. It plays the break-state tween by comparing the new
    /// mount with preID, picks the locked, break or upgrade page, then recreates the fly effect
    /// node. An unlocked cell with no unlock record returns before the effect node is rebuilt.
    /// </summary>
    private void RefreshData(MountCell cell , int preID = 0)
    {
        UITweenPlay(cell.mountID, preID);
        if (cell.islock)
        {
            LockedSet(cell.mountID);
        }
        else
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(cell.mountID);
            if (data == null)
            {
                return;
            }
            if (mMount.IsMountStarFull(data))
            {
                BreakSet(data);
            }
            else
            {
                UpgradeSet(data);
            }
        }


        // Destroying EffectNode's children removes the previous fly node together with its effect,
        // so a fresh node is built; the two end markers under ProgressBar are not affected.
        UEMonoTools.DestroyAllChildren(EffectNode, false);
        UIManager ui = UEGlobal.GetUIMan();
        if (ui != null 
            && EffectNode != null 
            && JINGYANEFFECT != null)
        {
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1f, 1f, 1f);
			mBreakEffectNodeBegin.layer = (int)EngineDefine.UELayer.WINDOW;
			if(UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
			{
				ui.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);
			}
			mBreakEffectNodeBegin.SetActive(false);

	        // The looping break effect is visible only on the break page of a mount below its max
	        // stage, matching the breakable state in UITweenPlay.
	        if (mBreakLoopEffectNode != null)
	        {
		        if (mNowPage == 3 && !cell.isMaxStage)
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
    /// Records the selected id and rebuilds the star grid when the mount is unlocked; for a locked
    /// mount the grid keeps whatever it last showed.
    /// </summary>
    public void SetCurMountID(int id)
    {
        mCurSelMountID = id;
        if (mMount.GetUnlockMountInfo(id) != null)
        {
            RefreshStarCells(id);
        }
    }

    /// <summary>
    /// Re-creates the scroll list with the current cell count and scrolls to the selected mount's
    /// row; GetCurSelectIndex reloads cellData from the host mount while doing so.
    /// </summary>
    public void UpdateLeftScroll()
    {
        if (ScrollView != null)
        {
            ScrollView.Init(cellData.Count, OnCreateScrollCell, OnSelectCell);
            ScrollView.UpdateView(GetCurSelectIndex());
        }
    }
    /// <summary>
    /// Redraws only the cell at mCurSelectCell with its cellData entry; a cell the scroll view does
    /// not return is skipped.
    /// </summary>
    public void UpdateCurLeftScroll()
    {
        DlgGridCell cell = ScrollView.GetCell(mCurSelectCell);

        if (cell != null)
        {
            DlgMountCell mountCell = cell.GetComponent<DlgMountCell>();
            if (mountCell != null)
            {
                mountCell.Init(mCurSelectCell, cellData[mCurSelectCell]);
            }
        }
    }


    /// <summary>
    /// Reassigns cellData from the host mount, then returns the position of mCurSelMountID in it,
    /// or 0 when the id is not listed.
    /// </summary>
    public int GetCurSelectIndex()
    {
        cellData = mMount.GetMountCellData();
        for (int i = 0; i < cellData.Count; i++)
        {
            if (mCurSelMountID == cellData[i].mountID)
            {
                return i;
            }
        }

        return 0;
    }
    /// <summary>
    /// Passes the selected mount's id, scale and vertical offset from its config row to the
    /// viewport; without a matching row or a viewport, nothing changes.
    /// </summary>
    public void UpdateViewPort()
    {
        if (MountViewPort != null)
        {
            for (int i = 0; i < mMountXmlData.Count; i++)
            {
                if (mMountXmlData[i].tid == mCurSelMountID)
                {
                    MountViewPort.SetMountID(mCurSelMountID, mMountXmlData[i].scale ,mMountXmlData[i].yOffset);
                    break;
                }

            }

        }
    }

    /// <summary>
    /// Redraws the upgrade page from the given record; no method in this class calls it.
    /// </summary>
    public void UpdateUnlcok(UEHostMount.MountInfo.UnLockMount data)
    {
        UpgradeSet(data);
    }

    /// <summary>
    /// Redraws the break page from the given record; no method in this class calls it.
    /// </summary>
    public void UpdateBreak(UEHostMount.MountInfo.UnLockMount data)
    {
        BreakSet(data); 
    }

    /// <summary>
    /// Builds mCells for the star grid. Each open attribute of the current stage config becomes an
    /// active row holding its star level and the bonus earned so far, star × incr_attr_each_up; for
    /// example, star 3 with an increment of 12 gives addvalue 36 on top of attr_base. Each
    /// attribute from GetUnActiveList becomes an inactive row showing the base value from the stage
    /// where it opens. Rows are then ordered by openLevel. If the mount, unlock record or stage
    /// config is missing, mCells keeps its previous contents.
    /// </summary>
    public void SetCellStarInfo(int id)
    {
        if (mMount == null)
        {
            return;
        }
        UEHostMount.MountInfo.UnLockMount mountItem = mMount.GetUnlockMountInfo(id);
        if (mountItem == null)
        {
            return;
        }
        MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mountItem.MountID, mountItem.MountLevel);

        if (config == null)
        {
            return;
        }

        mCells.Clear();

        for (int i = 0; i < config.attrs.Length; i++)
        {
            if (config.attrs[i].is_open_attr > 0)
            {
                MountStarCell item = new MountStarCell();
                item.index = i;
                item.star = mountItem.MountStarLevels[i];
                item.value = config.attrs[i].attr_base;
                item.addvalue = item.star * config.attrs[i].incr_attr_each_up;
                item.isActive = true;
                item.openLevel = mMount.GetOpenLevel(mountItem.MountID, i);
                mCells.Add(item);
            }
        }
        // A null inactive list returns before sorting, leaving only the open attributes in config
        // index order.
        List<Mount_UnActiveInfo> inactiveInfo = mMount.GetUnActiveList(id);
        if (inactiveInfo == null)
        {
            return;
        }
        for (int i = 0; i < inactiveInfo.Count; i++)
        {
            MOUNT_STAGE_CONFIG base1 = mMount.GetMountStageConfigByLevel(id, inactiveInfo[i].activeStage);
            if (base1 != null)
            {
                MountStarCell item = new MountStarCell();
                item.index = inactiveInfo[i].index;
                item.star = inactiveInfo[i].activeStage;
                item.value = base1.attrs[inactiveInfo[i].index].attr_base;
                item.addvalue = 0;
                item.isActive = false;
                item.openLevel = item.star;
                mCells.Add(item);
            }
        }
        mCells.Sort(SortByIndex);
    }
    /// <summary>
    /// Orders rows by openLevel ascending despite its name. For equal openLevel it returns 1, so
    /// rows that share an openLevel come out in no fixed order after List.Sort.
    /// </summary>
    public int SortByIndex(MountStarCell i, MountStarCell j)
    {
        if (i.openLevel < j.openLevel)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
    /// <summary>
    /// Rebuilds mCells and redraws the grid; Clear runs before Init so rows from the previous mount
    /// are dropped.
    /// </summary>
    public void RefreshStarCells(int id)
    {
        SetCellStarInfo(id);
        GridView.Clear();
        GridView.Init(mCells.Count, OnCreateGridCell);
        GridView.UpdateView(-1);

    }

    /// <summary>
    /// Runs every frame. The counters advance by the frame time in whole milliseconds, so a 0.016 s
    /// frame adds 16.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if(mCounterForRedPoint != null 
            &&mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            mCounterForRedPoint.Reset(false);
        }

        if (mCounterForBless != null 
            && mCounterForBless.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            RefreshBlessConter();
            mCounterForBless.Reset(false);
        }

        // Bless fly timeline, measured from mFlyBegin. Up to 0.25 s the effect follows the Bezier
        // path from EffectFly. From 0.25 s to 0.45 s the bar grows by mBlessDelta per second and
        // the effect is tweened on toward the new bless marker. After 0.45 s the effect hides,
        // returns to EffectNode, and the bar is set to mLastBless on every later frame until
        // OnSelectCell clears FireEffect. For example, mLastBless 0.30 and a new bless of 50 give
        // mBlessDelta 1.0, so about 0.2 is added over the 0.2 s window.
        if (FireEffect)
        {
            if (Time.realtimeSinceStartup - mFlyBegin > 0.25f && Time.realtimeSinceStartup - mFlyBegin <= 0.45f)
            {
                mProgressInrc = true;
                mFireSecond = true;
            }
            else if (Time.realtimeSinceStartup - mFlyBegin > 0.45f)
            {
               
                mProgressInrc = false;
                mFireSecond = false;
                if (mBreakEffectNodeBegin != null)
                {
                    mBreakEffectNodeBegin.SetActive(false);
                    mBreakEffectNodeBegin.transform.position = EffectNode.transform.position;
                    // The bar ends at mLastBless, which only BreakSet updates, so it shows the new
                    // bless only if BreakSet has run with the new data by then; otherwise it
                    // returns to the old value.
                    ProgressBar.value = mLastBless;
                }
            }
            else
            {
                mProgressInrc = false;
            }
            if (mProgressInrc)
            {
                ProgressBar.value += mBlessDelta * Time.deltaTime;
                if (mFireSecond)
                {
                    // MoveTo is issued on each frame of the second phase, each time with a 0.2 s
                    // duration.
                    iTween.MoveTo(mBreakEffectNodeBegin, mBreakEffectNodeEndSecond.transform.position, 0.2f);
                    if (EffectNodeProgressBar != null)
                    {
                        EffectNodeProgressBar.SetActive(true);
                    }
                }
            }
        }	

        // Two seconds after StopLoopEffect, a mount whose stars are no longer all full returns to
        // the upgrade page. The viewport, the selected list cell and the gold display are then
        // refreshed.
        if (mFireBreak)
        {
            if (Time.realtimeSinceStartup - mFireBreakTime > 2.0f)
            {
                UEHostMount.MountInfo.UnLockMount unlockMount = mMount.GetUnlockMountInfo(mCurSelMountID);
                if (unlockMount != null)
                {
                    if (!mMount.IsMountStarFull(unlockMount))
                    {
                        UpgradeSet(unlockMount);
                    }
                }
                UpdateViewPort();
                UpdateCurLeftScroll();
                RefreshGold();

                mFireBreak = false;
                mFireBreakTime = 0;
            }
        }
        // While shown, the upgrade and break buttons are enabled exactly when their cooldowns, 13
        // and 14, exist and have reached 0. SetEnable is called only when the state differs, and
        // this overrides any enabled state the page methods set.
        if (UpgradeBtn.IsShow())
        {
            UEHostCoolTime cooltime = UEGlobal.GetCoolTimeMan();
            if(cooltime != null)
            {
                bool enable = false;
                UEHostCoolTime.CoolTime time = cooltime.GetCoolTime(13);
                if (time != null 
                    && time.CurTime == 0)
                {
                    enable = true;
                }
                if(UpgradeBtn.IsEnable() != enable)
                {
                    UpgradeBtn.SetEnable(enable);
                }
            }
        }
        if (BreakBtn.IsShow())
        {
            UEHostCoolTime cooltime = UEGlobal.GetCoolTimeMan();
            if(cooltime != null)
            {
                bool enable = false;
                UEHostCoolTime.CoolTime time = cooltime.GetCoolTime(14);
                if (time != null 
                    && time.CurTime == 0)
                {
                    enable = true;
                }
                if (BreakBtn.IsEnable() != enable)
                {
                    BreakBtn.SetEnable(enable);
                }
            }
        }

        // Time-limit countdown: the remaining whole seconds are (period − counter) / 1000, so a
        // 7,200,000 ms period with 1,500 ms elapsed shows 7198 s. Once the counter is full, the
        // button and panel are hidden on every frame.
        if (mCounter != null && !mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            int timeCount = (int)((mCounter.period - mCounter.counter) / 1000);

            LimitActiveContentLabel.text = string.Format(UEGlobal.GetString("MOUNT_TIMELIMITCONTENT"), UIUtility.TimeToString(timeCount));


        }
        else if (mCounter != null && mCounter.IsFull())
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
        }

        
        // Auto upgrade repeats only while the box is checked and at least MOUNTAUTOUPGRADETIME
        // seconds have passed on the same clock that OnAutoUpgradeChecked stamps.
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked() && (BelraVex.BelraVexRoot.RealTime.RealTime - mLastAutoUpgrade > MOUNTAUTOUPGRADETIME))
        {
            OnAutoUpgradeChecked(true);
        }

        

    }
    /// <summary>
    /// Maps a result code to a notification: 1 and 3 are break results, 2 and 4 are upgrade
    /// results, and 5 is unlock success; any other code shows nothing. StopLoopEffect uses 3.
    /// </summary>
    public void ShowMsgTip(int type)
    {
        if (type == 1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BREAK_FAIL"), DlgTipMan.MessageType.SUCCES);
        }
        else if (type == 2)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_FAIL"), DlgTipMan.MessageType.ERROR);
        }
        else if (type == 3)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BREAK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);

        }
        else if (type == 4)
        {

            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_SUCCEED"), DlgTipMan.MessageType.SUCCES);
        }
        else if (type == 5)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UNLOCK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
        }
    }

    /// <summary>
    /// Acts only when id is the selected mount. It disables the switch button with the active
    /// label, marks only the host's ActiveMount cell as active and rebuilds the scroll list.
    /// </summary>
    public void UpdateSwitchBtn(int id)
    {
        UEHostMount mount = UEGlobal.GetHostMount();
        if (mount == null)
        {
            return;
        }
        if (id == mCurSelMountID)
        {
            SwitchShapeBtn.SetEnable(false);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
            for (int i = 0; i < cellData.Count; i ++)
            {

                if (cellData[i].mountID == mount.ActiveMount)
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
    /// Acts only on the selected mount. With a stamp, it disables the activation button, swaps the
    /// title for the countdown label, restarts the countdown and flags the mount's cell. With no
    /// stamp, it hides the button and panel and clears the flag. Both cases rebuild the scroll
    /// list.
    /// </summary>
    public void UpdateTimeLimitBtn(uint id)
    {
        uint stamp = mMount.GetActiveTimeStamp(id);

        if (id == mCurSelMountID && stamp > 0)
        {
            LimitTimeActiveBtn.SetEnable(false);
            LimitActiveTitleLabel.gameObject.SetActive(false);
            LimitActiveContentLabel.gameObject.SetActive(true);
            UpdateTimeStamp(id);
            for (int j = 0; j < cellData.Count; j ++ )
            {
                if(cellData[j].mountID == id)
                {
                    cellData[j].isTimeActive = true;
                    break;
                }
            }
            UpdateLeftScroll();

        }
        else if (id == mCurSelMountID && stamp == 0)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);

            UpdateTimeStamp(id);
            for (int j = 0; j < cellData.Count; j ++ )
            {
                if(cellData[j].mountID == id)
                {
                    cellData[j].isTimeActive = false;
                    break;
                }
            }
            UpdateLeftScroll();
        }
    }
    /// <summary>
    /// Plays tween 2 on the panel and restarts the star effect on each grid cell whose row index
    /// equals index. The match is on the attribute index from config, not the grid position, and
    /// only cells the grid currently holds are searched.
    /// </summary>
    public void FireUpgradeEffect(int index)
    {
        UEUITools.PlayTween(this, 2, true);

        List<DlgGridCell> cells = GridView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgMountStarCell cell = cells[i].GetComponent<DlgMountStarCell>();
            if (cell != null && cell.Data.index == index)
            {
                cell.FreeEffect();
                cell.FireStarEffect();
            }
        }

    }
    /// <summary>
    /// Clears BreakEffectNode before adding BREAKEFFECT, so repeated breaks do not stack effects.
    /// </summary>
    public void FireBreakEffect()
    {
        UIManager ui = UEGlobal.GetUIMan();
        if (ui == null)
        {
            return;
        }
        if (BreakEffectNode != null)
        {
            UEMonoTools.DestroyAllChildren(BreakEffectNode, false);
			if(UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
			{
				ui.AddEffect(BREAKEFFECT, BreakEffectNode.transform);
			}
        }
    }

    /// <summary>
    /// Hides the looping break effect, plays the tweens back, shows message 3 and arms the
    /// two-second follow-up in Tick. Nothing happens without EffectNode, and without a UI manager
    /// only the loop effect is hidden.
    /// </summary>
    public void StopLoopEffect()
    {
        if (EffectNode != null)
        {
            mBreakLoopEffectNode.SetActive(false);
            UIManager ui = UEGlobal.GetUIMan();
            if (ui == null)
            {
                return;
            }
            PlayTweenBack();
            ShowMsgTip(3);
            mFireBreakTime = Time.realtimeSinceStartup;
            mFireBreak = true;
        }

    }
    /// <summary>
    /// Plays tween 9 in the reverse of the direction UITweenPlay uses on entering the break state,
    /// and plays tween 10 forward.
    /// </summary>
    public void PlayTweenBack()
    {
        UEUITools.PlayTween(this, 9, false);
        UEUITools.PlayTween(this, 10, true);
    }

    /// <summary>
    /// Draws the stage marker row chosen by GetMountShineResult. It reads mCurSelMountID, not its
    /// argument, so SetCurMountID must run first, as every caller in this class does, and mNowPage
    /// must already hold the current page. On the locked page all markers use their not-reached
    /// slots; otherwise the first marker is always reached and each later one switches once
    /// MountLevel reaches it. For example, with unlock_stage 3, activate_effect_stage 6, max 10 and
    /// level 7, markers 1, 3 and 6 show as reached and 10 as pending.
    /// </summary>
    public void SetProgressLabel(int mountID)
    {
        MOUNTPROGRESS result = GetMountShineResult();
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mCurSelMountID);
        if(config == null)
        {
            return;
        }
        // The FOUR layout lives in ProgressRoot[2], with markers for 1, unlock_stage,
        // activate_effect_stage and the max stage in slot pairs 0/1, 2/3, 4/5 and 6/7.
        if (result == MOUNTPROGRESS.MOUNTPROGRESS_FOUR)
        {
            ProgressRoot[0].SetActive(false);
            ProgressRoot[1].SetActive(false);
            ProgressRoot[2].SetActive(true);
            if (mNowPage == 1)
            {
                ProgressRootSprite3[0].gameObject.SetActive(true);
                ProgressRootSprite3[2].gameObject.SetActive(true);
                ProgressRootSprite3[4].gameObject.SetActive(true);
                ProgressRootSprite3[6].gameObject.SetActive(true);
                ProgressRootSprite3[1].gameObject.SetActive(false);
                ProgressRootSprite3[3].gameObject.SetActive(false);
                ProgressRootSprite3[5].gameObject.SetActive(false);
                ProgressRootSprite3[7].gameObject.SetActive(false);


                ProgressRootLabel3[0].gameObject.SetActive(true);
                ProgressRootLabel3[2].gameObject.SetActive(true);
                ProgressRootLabel3[4].gameObject.SetActive(true);
                ProgressRootLabel3[6].gameObject.SetActive(true);
                ProgressRootLabel3[1].gameObject.SetActive(false);
                ProgressRootLabel3[3].gameObject.SetActive(false);
                ProgressRootLabel3[5].gameObject.SetActive(false);
                ProgressRootLabel3[7].gameObject.SetActive(false);

                ProgressRootSprite3[0].text = "1";
                ProgressRootSprite3[2].text = config.unlock_stage.ToString();
                ProgressRootSprite3[4].text = config.activate_effect_stage.ToString();
                ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();


            }
            else
            {
                ProgressRootSprite3[0].gameObject.SetActive(false);
                ProgressRootSprite3[1].gameObject.SetActive(true);
                ProgressRootLabel3[0].gameObject.SetActive(false);
                ProgressRootLabel3[1].gameObject.SetActive(true);
                UEHostMount.MountInfo.UnLockMount unlockMount = mMount.GetUnlockMountInfo(mCurSelMountID);
                if(unlockMount == null)
                {
                    return;
                }

                // At the max stage every marker is reached. The tests run from the highest stage
                // to the lowest, so only the first matching case applies.
                if (unlockMount.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(false);
                    ProgressRootSprite3[6].gameObject.SetActive(false);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(false);
                    ProgressRootLabel3[6].gameObject.SetActive(false);
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(true);
                    ProgressRootSprite3[7].gameObject.SetActive(true);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(true);
                    ProgressRootLabel3[7].gameObject.SetActive(true);
                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite3[5].text = config.activate_effect_stage.ToString();
                    ProgressRootSprite3[7].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else if (unlockMount.MountLevel >= config.activate_effect_stage)
                {
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(false);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(false);
                    ProgressRootLabel3[6].gameObject.SetActive(true);
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(true);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(true);
                    ProgressRootLabel3[7].gameObject.SetActive(false);
                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite3[5].text = config.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else if (unlockMount.MountLevel >= config.unlock_stage)
                {
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(true);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(true);
                    ProgressRootLabel3[6].gameObject.SetActive(true);
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(false);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(false);
                    ProgressRootLabel3[7].gameObject.SetActive(false);
                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite3[4].text = config.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    ProgressRootSprite3[2].gameObject.SetActive(true);
                    ProgressRootSprite3[4].gameObject.SetActive(true);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(true);
                    ProgressRootLabel3[4].gameObject.SetActive(true);
                    ProgressRootLabel3[6].gameObject.SetActive(true);
                    ProgressRootSprite3[3].gameObject.SetActive(false);
                    ProgressRootSprite3[5].gameObject.SetActive(false);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(false);
                    ProgressRootLabel3[5].gameObject.SetActive(false);
                    ProgressRootLabel3[7].gameObject.SetActive(false);
                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[2].text = config.unlock_stage.ToString();
                    ProgressRootSprite3[4].text = config.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
            }
        }
        else if (result == MOUNTPROGRESS.MOUNTPROGRESS_NOSHINE)
        {
            // The NOSHINE layout lives in ProgressRoot[0], with three markers for 1, unlock_stage
            // and the max stage in slot pairs 0/1, 2/3 and 4/5.
            ProgressRoot[0].SetActive(true);
            ProgressRoot[1].SetActive(false);
            ProgressRoot[2].SetActive(false);


            if (mNowPage == 1)
            {
                ProgressRootSprite1[0].gameObject.SetActive(true);
                ProgressRootSprite1[2].gameObject.SetActive(true);
                ProgressRootSprite1[4].gameObject.SetActive(true);
                ProgressRootSprite1[1].gameObject.SetActive(false);
                ProgressRootSprite1[3].gameObject.SetActive(false);
                ProgressRootSprite1[5].gameObject.SetActive(false);
                ProgressRootLabel1[0].gameObject.SetActive(true);
                ProgressRootLabel1[2].gameObject.SetActive(true);
                ProgressRootLabel1[4].gameObject.SetActive(true);
                ProgressRootLabel1[1].gameObject.SetActive(false);
                ProgressRootLabel1[3].gameObject.SetActive(false);
                ProgressRootLabel1[5].gameObject.SetActive(false);
                ProgressRootSprite1[0].text = "1";
                ProgressRootSprite1[2].text = config.unlock_stage.ToString();
                ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
            }
            else
            {
                ProgressRootSprite1[0].gameObject.SetActive(false);
                ProgressRootSprite1[1].gameObject.SetActive(true);
                ProgressRootLabel1[0].gameObject.SetActive(false);
                ProgressRootLabel1[1].gameObject.SetActive(true);
                UEHostMount.MountInfo.UnLockMount unlockMount = mMount.GetUnlockMountInfo(mCurSelMountID);
                if(unlockMount == null)
                {
                    return;
                }
                if (unlockMount.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite1[2].gameObject.SetActive(false);
                    ProgressRootSprite1[4].gameObject.SetActive(false);
                    ProgressRootLabel1[2].gameObject.SetActive(false);
                    ProgressRootLabel1[4].gameObject.SetActive(false);

                    ProgressRootSprite1[3].gameObject.SetActive(true);
                    ProgressRootSprite1[5].gameObject.SetActive(true);
                    ProgressRootLabel1[3].gameObject.SetActive(true);
                    ProgressRootLabel1[5].gameObject.SetActive(true);

                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite1[5].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else if (unlockMount.MountLevel >= config.unlock_stage)
                {
                    ProgressRootSprite1[2].gameObject.SetActive(false);
                    ProgressRootSprite1[4].gameObject.SetActive(true);
                    ProgressRootLabel1[2].gameObject.SetActive(false);
                    ProgressRootLabel1[4].gameObject.SetActive(true);
                    ProgressRootSprite1[3].gameObject.SetActive(true);
                    ProgressRootSprite1[5].gameObject.SetActive(false);
                    ProgressRootLabel1[3].gameObject.SetActive(true);
                    ProgressRootLabel1[5].gameObject.SetActive(false);
                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    ProgressRootSprite1[2].gameObject.SetActive(true);
                    ProgressRootSprite1[4].gameObject.SetActive(true);
                    ProgressRootLabel1[2].gameObject.SetActive(true);
                    ProgressRootLabel1[4].gameObject.SetActive(true);
                    ProgressRootSprite1[3].gameObject.SetActive(false);
                    ProgressRootSprite1[5].gameObject.SetActive(false);
                    ProgressRootLabel1[3].gameObject.SetActive(false);
                    ProgressRootLabel1[5].gameObject.SetActive(false);
                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[2].text = config.unlock_stage.ToString();
                    ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }

            }
        }
        else if (result == MOUNTPROGRESS.MOUNTPROGRESS_SHINE)
        {

            // SHINE uses the same three-marker layout in ProgressRoot[1]. GetMountShineResult
            // picks it when activate_effect_stage equals the max stage, so the effect marker and
            // the max marker coincide.
            ProgressRoot[0].SetActive(false);
            ProgressRoot[1].SetActive(true);
            ProgressRoot[2].SetActive(false);
            if (mNowPage == 1)
            {
                ProgressRootSprite2[0].gameObject.SetActive(true);
                ProgressRootSprite2[2].gameObject.SetActive(true);
                ProgressRootSprite2[4].gameObject.SetActive(true);
                ProgressRootSprite2[1].gameObject.SetActive(false);
                ProgressRootSprite2[3].gameObject.SetActive(false);
                ProgressRootSprite2[5].gameObject.SetActive(false);
                ProgressRootLabel2[0].gameObject.SetActive(true);
                ProgressRootLabel2[2].gameObject.SetActive(true);
                ProgressRootLabel2[4].gameObject.SetActive(true);
                ProgressRootLabel2[1].gameObject.SetActive(false);
                ProgressRootLabel2[3].gameObject.SetActive(false);
                ProgressRootLabel2[5].gameObject.SetActive(false);
                ProgressRootSprite2[0].text = "1";
                ProgressRootSprite2[2].text = config.unlock_stage.ToString();
                ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
            }
            else
            {
                ProgressRootSprite2[0].gameObject.SetActive(false);
                ProgressRootSprite2[1].gameObject.SetActive(true);
                ProgressRootLabel2[0].gameObject.SetActive(false);
                ProgressRootLabel2[1].gameObject.SetActive(true);
                UEHostMount.MountInfo.UnLockMount unlockMount = mMount.GetUnlockMountInfo(mCurSelMountID);
                if(unlockMount == null)
                {
                    return;
                }
                if (unlockMount.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite2[2].gameObject.SetActive(false);
                    ProgressRootSprite2[4].gameObject.SetActive(false);
                    ProgressRootLabel2[2].gameObject.SetActive(false);
                    ProgressRootLabel2[4].gameObject.SetActive(false);
                    
                    ProgressRootSprite2[3].gameObject.SetActive(true);
                    ProgressRootSprite2[5].gameObject.SetActive(true);
                    ProgressRootLabel2[3].gameObject.SetActive(true);
                    ProgressRootLabel2[5].gameObject.SetActive(true);
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite2[5].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else if (unlockMount.MountLevel >= config.unlock_stage)
                {
                    ProgressRootSprite2[2].gameObject.SetActive(false);
                    ProgressRootSprite2[4].gameObject.SetActive(true);
                    ProgressRootLabel2[2].gameObject.SetActive(false);
                    ProgressRootLabel2[4].gameObject.SetActive(true);
                    ProgressRootSprite2[3].gameObject.SetActive(true);
                    ProgressRootSprite2[5].gameObject.SetActive(false);
                    ProgressRootLabel2[3].gameObject.SetActive(true);
                    ProgressRootLabel2[5].gameObject.SetActive(false);
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[3].text = config.unlock_stage.ToString();
                    ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    ProgressRootSprite2[2].gameObject.SetActive(true);
                    ProgressRootSprite2[4].gameObject.SetActive(true);
                    ProgressRootLabel2[2].gameObject.SetActive(true);
                    ProgressRootLabel2[4].gameObject.SetActive(true);
                    ProgressRootSprite2[3].gameObject.SetActive(false);
                    ProgressRootSprite2[5].gameObject.SetActive(false);
                    ProgressRootLabel2[3].gameObject.SetActive(false);
                    ProgressRootLabel2[5].gameObject.SetActive(false);
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[2].text = config.unlock_stage.ToString();
                    ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
            }
        }


    }

    /// <summary>
    /// Opens the quick buy dialog for the stone the current page needs: the upgrade stone on page
    /// 2, the break stone on page 3. On page 1, or without a stage config, the dialog is opened but
    /// given no item. The unlock record is read unchecked, so the selected mount must be unlocked.
    /// </summary>
    public void FastBuyCallBack()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
        if (dlg != null)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (config == null)
            {
                return;
            }
            if (mNowPage == 2)
            {

                dlg.InitData((uint)config.up_star_need_item_id , -1);
            }
            else if (mNowPage == 3)
            {
                dlg.InitData(config.break_next_need_item_id, -1);
            }
        }
    }


    /// <summary>
    /// Disables the button at once so a second click cannot repeat the request. It then sends the
    /// time-limit activation when BeAcitveTimeLimit allows it, or otherwise falls back to the same
    /// switch request as OnSwitchShapeClick.
    /// </summary>
    public void LimitTimeActive()
    {
        LimitTimeActiveBtn.SetEnable(false);
        bool active = mMount.BeAcitveTimeLimit(mCurSelMountID);

        if (active)
        {
            UEC2SCmd.CmdMountTimeLimitActive((uint)mCurSelMountID);
        }
        else
        {
            OnSwitchShapeClick();
        }
    }
    /// <summary>
    /// Rewrites owned/needed on whichever stone label is active, checking the upgrade label first;
    /// this updates counts without redrawing the page.
    /// </summary>
    public void RefreshItemNum()
    {
        if(MountUpgradeStone.gameObject.activeSelf)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (config == null)
            {
                return;
            }
            int itemNum = UEGlobal.GetHostPackSet() == null ? 0 : 
                UEGlobal.GetHostPackSet().GetItemNum((uint)config.up_star_need_item_id);
            int needItemNum = config.up_star_need_item_num;
            MountUpgradeStone.text = string.Format("{0}/{1}", itemNum, needItemNum);
        }
        else if (MountBreakStone.gameObject.activeSelf)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            MOUNT_STAGE_CONFIG config = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (config == null)
            {
                return;
            }
            int itemNum = UEGlobal.GetHostPackSet() == null ? 0 : 
                UEGlobal.GetHostPackSet().GetItemNum(config.break_next_need_item_id);
            int needItemNum = config.break_next_need_item_num;
            MountBreakStone.text = string.Format("{0}/{1}", itemNum, needItemNum);
        }
    }

    /// <summary>
    /// Forwards a gold refresh to DlgMinionMain, but only while that dialog is shown.
    /// </summary>
    public void RefreshGold()
    {
        DlgMinionMain dlg = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshGold();
        }
    }
    /// <summary>
    /// activate_effect_stage decides the marker layout: 0 gives NOSHINE, a positive value equal to
    /// the max stage gives SHINE, and any other positive value gives FOUR. For example, an effect
    /// stage of 6 with max 10 gives FOUR, and 10 with max 10 gives SHINE.
    /// </summary>
    public MOUNTPROGRESS GetMountShineResult()
    {
        MOUNTPROGRESS reslut = MOUNTPROGRESS.MOUNTPROGRESS_DEFAULT;

        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mCurSelMountID);
        if(config == null)
        {
            return reslut;
        }
        if (config.activate_effect_stage > 0 && config.activate_effect_stage == mMount.GetMountMaxStage(mCurSelMountID))
        {
            reslut = MOUNTPROGRESS.MOUNTPROGRESS_SHINE;
        }
        else if (config.activate_effect_stage > 0)
        {
            reslut = MOUNTPROGRESS.MOUNTPROGRESS_FOUR;
        }
        else
        {
            reslut = MOUNTPROGRESS.MOUNTPROGRESS_NOSHINE;
        }
        return reslut;
    }

    /// <summary>
    /// Starts the bless gain animation; bless is the new value on the same 0–100 scale as BreakSet.
    /// The end markers are placed by centring the fill fraction on 0.5 and scaling by the bar
    /// width: with width 400 and mLastBless 0.30, the old marker sits 80 units left of the bar's x,
    /// and a new bless of 50 puts the second marker at the bar's x. The effect then travels along a
    /// Bezier curve for 0.25 s, and mBlessDelta is set so the 0.2 s fill window in Tick covers the
    /// gap.
    /// </summary>
    public void EffectFly(int bless)
    {
        UEUITools.PlayTween(this, 3, true);
        UIManager ui = UEGlobal.GetUIMan();
        if (ui == null)
        {
            return;
        }
		if(UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
		{
			ui.AddEffect(BLESSEFFECT, EffectNodeProgressBar.transform);
		}
        EffectNodeProgressBar.SetActive(false);
        FireEffect = true;
        mBreakEffectNodeBegin.SetActive(true);
        mBreakEffectNodeEnd.transform.localPosition = new Vector3((mLastBless - 0.5f) * ProgressBar.foregroundWidget.width + ProgressBar.transform.localPosition.x, ProgressBar.transform.localPosition.y, 0);

        Vector3 beginPos = mBreakEffectNodeBegin.transform.position;
        Vector3 endPos = mBreakEffectNodeEnd.transform.position;
        Vector3 delta = endPos - beginPos;
        // The first control point lies halfway along x at the start height, and the second lies at
        // the end x halfway up, which bends the path into a curve instead of a straight line.
        Vector3 controlPos1 = new Vector3(0.5f * delta.x + beginPos.x, beginPos.y, 0);
        Vector3 controlPos2 = new Vector3(endPos.x, beginPos.y + 0.5f * delta.y , 0);
        UEUITools.MoveOnRandomBezier(mBreakEffectNodeBegin, beginPos, endPos, controlPos1, controlPos2, 0.25f, 0f, iTween.EaseType.linear);
        mFlyBegin = Time.realtimeSinceStartup;
        mBreakEffectNodeEndSecond.transform.localPosition = new Vector3(((float)bless / 100 - 0.5f) * ProgressBar.foregroundWidget.width + ProgressBar.transform.localPosition.x, ProgressBar.transform.localPosition.y, 0);
        mBlessDelta = ((float)bless / 100 - mLastBless) / 0.2f;
    }

    /// <summary>
    /// Compares the breakable state of the new and previous mount, where breakable means unlocked
    /// with every star full and below the max stage. Moving into breakable from anything else plays
    /// tween 9 forward and shows the looping break effect. Moving out of breakable plays tween 9 in
    /// reverse and hides the effect, and staying on either side changes nothing. A mount without an
    /// unlock record counts as not breakable.
    /// </summary>
    public void UITweenPlay(int nowID, int preID = 0)
    {

        UEHostMount.MountInfo.UnLockMount curMount = mMount.GetUnlockMountInfo(nowID);
        UEHostMount.MountInfo.UnLockMount preMount = mMount.GetUnlockMountInfo(preID);
        if (curMount != null && mMount.IsMountStarFull(curMount) && mMount.GetMountMaxStage(curMount.MountID) != curMount.MountLevel
            && (preMount == null || (preMount != null && !mMount.IsMountStarFull(preMount)) 
                || (preMount != null && mMount.IsMountStarFull(preMount) && mMount.GetMountMaxStage(preMount.MountID) == preMount.MountLevel)))
        {
            UEUITools.PlayTween(this, 9, true);
            if (mBreakLoopEffectNode != null)
            {
                mBreakLoopEffectNode.SetActive(true);
            }
        }
        else if (preMount != null && mMount.IsMountStarFull(preMount) && mMount.GetMountMaxStage(preMount.MountID) != preMount.MountLevel)
        {
            if (curMount == null || (curMount != null && !mMount.IsMountStarFull(curMount)) 
                || (curMount != null && mMount.IsMountStarFull(curMount) && mMount.GetMountMaxStage(curMount.MountID) == curMount.MountLevel))
            {
                UEUITools.PlayTween(this, 9, false);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Decides whether the time-limited activation offer or its countdown is shown for mountID. It
    /// hides everything while the unlock button is visible or the mount can already be called.
    /// Either display needs a configured task completed at least time_limit_active_task_cnt times,
    /// page 1 or 2, and mountID as the selected mount. With no stamp and no time-limit list entry
    /// it shows the offer with time_limit in the title; with a stamp and a list entry it shows the
    /// countdown.
    /// </summary>
    public void SetLimitActiveShow(int mountID)
    {
        if (UnlockBtn.gameObject.activeSelf)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
            return;
        }

        LimitTimeActiveBtn.gameObject.SetActive(false);
        LimitTimeObj.SetActive(false);
        LimitActiveContentLabel.gameObject.SetActive(false);
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
        if(config == null)
        {
            return;
        }
        uint taskId = config.time_limit_active_task_tid;
        uint taskCount = config.time_limit_active_task_cnt;
        uint activeTime = config.time_limit;

        bool complete = false;
        // With no task configured, complete stays false, so neither the offer nor the countdown is
        // shown.
        if (taskId > 0)
        {
            UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(taskId);
            if(task == null)
            {
                return;
            }
            UEHostTask taskMan = UEGlobal.GetHostTaskMan();
            if(taskMan == null)
            {
                return;
            }
            if (taskMan.GetTaskCompleteCount(taskId) >= taskCount)
            {
                complete = true;
            }
        }
        uint stamp = mMount.GetActiveTimeStamp((uint)mountID);
        // index is the first cell flagged isActive; the activation button is disabled when that
        // cell is the mount being shown.
        int index = -1;
        for (int i = 0; i < cellData.Count; i++)
        {
            if (cellData[i].isActive)
            {
                index = i;
                break;
            }
        }
        if (mMount.CanCurMountBeCalled(mountID))
        {
            return;
        }
        else
        {
            // stamp is unsigned, so stamp <= 0 holds only when there is no stamp at all.
            if (complete && (mNowPage == 1 || mNowPage == 2)
                && mountID == mCurSelMountID && stamp <= 0 && !mMount.CanCurMountBeCalled(mountID) && !mMount.BeInTimeLimitActiveList(mountID))
            {
                LimitTimeActiveBtn.gameObject.SetActive(true);
                LimitTimeActiveBtn.SetEnable(true);
                LimitTimeObj.gameObject.SetActive(true);
                LimitActiveTitleLabel.gameObject.SetActive(true);
                LimitActiveTitleLabel.text = string.Format(UEGlobal.GetString("MOUNT_TIMELIMITTITLE"), activeTime);
            }
            else if (complete && (mNowPage == 1 || mNowPage == 2)
                && mountID == mCurSelMountID && stamp > 0 && !mMount.CanCurMountBeCalled(mountID) && mMount.BeInTimeLimitActiveList(mountID))
            {
                LimitTimeActiveBtn.gameObject.SetActive(true);
                if (index >= 0 && cellData[index].mountID == mountID)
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
                UpdateTimeStamp((uint)mountID);                 
            }
            else if (mNowPage == 3)
            {
                LimitTimeObj.gameObject.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Starts mCounter at the seconds left until the mount's stamp, measured against the server
    /// time and converted to milliseconds, so a stamp 3600 s ahead gives a 3,600,000 ms period.
    /// When the stamp is not ahead, mCounter is left unchanged.
    /// </summary>
    public void UpdateTimeStamp(uint id)
    {
        uint stamp = mMount.GetActiveTimeStamp(id);
        int value = (int)(stamp) - UEGlobal.GetGame().GetCurServStampTime();
        if (value > 0)
        {
            mCounter = new UECounter();
            mCounter.period = (uint)(value * 1000);
            mCounter.Reset(false);
        }
    }
    /// <summary>
    /// Selects every scroll cell whose mount id equals id and asks the view to reselect; an id of 0
    /// does nothing.
    /// </summary>
    public void Select(uint id)
    {
        if (id > 0)
        {
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i].mountID == id)
                {
                    ScrollView.SelectCell(i);
                    UpdateView();
                }
            }
        }
    }


    /// <summary>
    /// Shows the hover for the current stage's upgrade stone; it requires an unlock record and a
    /// stage config for the mount's level.
    /// </summary>
    public void UpgradeHover()
    {
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (data != null)
        {
            int itemID = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel).up_star_need_item_id;
            UIUtility.ShowIvtrItemHover((uint)itemID, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Shows the hover for the current stage's break stone, with the same requirement of a stage
    /// config for the mount's level.
    /// </summary>
    public void BreakHover()
    {
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (data != null)
        {
            uint itemID = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel).break_next_need_item_id;
            UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Redraws the selected mount each time the panel is shown. preID is left at 0, so UITweenPlay
    /// compares against whatever record GetUnlockMountInfo returns for 0.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        for (int i = 0; i < cellData.Count; i ++ )
        {
            if (cellData[i].mountID == mCurSelMountID)
            {
                RefreshData(cellData[i]);
                break;
            }
        }
    }
    /// <summary>
    /// Opens the mount help dialog on top of this panel.
    /// </summary>
    void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMountHelp>(false);
    }

    private void CheckRedPoint()
    {
        
    }
    /// <summary>
    /// Scans the unlocked list from its end and returns the highest index whose mount either has
    /// stars left to fill or is not at its max stage. When every unlocked mount is full at its max
    /// stage, it returns the unlocked count, one past the last unlocked index.
    /// </summary>
    public int GetFirstCanDo()
    {
        int index = 0;
        bool findTime = false;
        for (int i = mInfo.lstUnlockMount.Count - 1; i >= 0; i--)
        {

            UEHostMount.MountInfo.UnLockMount item = mInfo.lstUnlockMount[i];
            if (!mMount.IsMountStarFull(item) || (mMount.IsMountStarFull(item) && mMount.GetMountMaxStage(item.MountID) != item.MountLevel))
            {
                index = i;
                findTime = true;
                break;
            }



        }
        if (!findTime)
        {
            index += mInfo.lstUnlockMount.Count;
        }
        return index;
    }

    /// <summary>
    /// Navigates to the servant required by the 1-based slot index. It selects tab 0 of
    /// DlgMinionMain, then tab 3 of DlgServantPropertyMain, then in DlgServantCollection selects
    /// the position that servant holds in the host's servant list. Each step needs the previous
    /// dialog to exist, and ServantData must have been filled by LockedSet for the current mount.
    /// </summary>
    public void ClickServantCell(int index)
    {
        DlgMinionMain dlgMinion = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (dlgMinion != null && dlgMinion._gridViewTab != null)
        {

            dlgMinion._gridViewTab.SelectCell(0);

            DlgServantPropertyMain dlgServantProperty = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
            if (dlgServantProperty != null && dlgServantProperty._gridViewTab != null)
            {
                dlgServantProperty._gridViewTab.SelectCell(3);
                DlgServantCollection dlgServantCollection = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
                if (dlgServantCollection != null)
                {
                    UEHostServant hostServant = UEGlobal.GetHostServant();
                    if(hostServant == null)
                    {
                        return;
                    }
                    for (int i = 0; i < hostServant.LstServantItem.Count; i++ )
                    {
                        if (hostServant.LstServantItem[i].GetID() == ServantData[index - 1].id && dlgServantCollection.AllItemsView != null)
                        {
                            dlgServantCollection.AllItemsView.SelectCell(i);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the hover for unlock item slot index, which is 1-based, so slot 1 reads
    /// unlock_req_item[0].
    /// </summary>
    public void ClickItemCell(int index)
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mCurSelMountID);
        if(config == null)
        {
            return;
        }
        UIUtility.ShowIvtrItemHover(config.unlock_req_item[index - 1].unlock_req_item_tid, DlgEquipHover.From.Other);
    }
    /// <summary>
    /// Each servant and item button passes its fixed 1-based slot to the shared handler.
    /// </summary>
    public void OnClickServantCell1() 
    {
        ClickServantCell(1);
    }
    public void OnClickServantCell2() 
    {
        ClickServantCell(2);
    }
    public void OnClickServantCell3() 
    {
        ClickServantCell(3);
    }
    public void OnClickItemCell1() 
    {
        ClickItemCell(1);
    }
    public void OnClickItemCell2() 
    {
        ClickItemCell(2);
    }

    /// <summary>
    /// Shows the seconds remaining in the day as the one-day total minus the seconds passed today,
    /// so 86,400 minus 80,000 gives 6,400 s. Tick calls it on each firing of the 1000 ms bless
    /// counter, and BreakSet calls it on each draw.
    /// </summary>
    private void RefreshBlessConter()
    {
		if(BlessCounterLabel != null)
		{
			int counter = UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds();
			BlessCounterLabel.text = UIUtility.TimeToString(counter);
		}
    }
    /// <summary>
    /// Drops the config list, effect list and description dictionary; no member that reads them
    /// should run afterwards.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMountXmlData = null;
        mEffectList = null;

        mMountDesDict = null;
    }
}
