/*
 * Client panels and list cells for a player's league (guild). The apply-list panel pages through
 * applications, sorts them and fills one alternating-colour cell per applicant; each cell accepts
 * or rejects one applicant, and the panel also holds the auto-recruit switch and its minimum
 * level. The boss panel builds one cell per boss from the boss manager, and each cell checks
 * reputation costs, call time and authority before tracking the boss guide task. The rename and
 * create panels validate a name and the player's currency before sending a command, optionally
 * through an OK/Cancel confirmation box. The dinner classes show dinner level and donation cost
 * and start dinner navigation.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 帮会申请列表
/// </summary>
public class DlgLeagueApplyList : DlgPanel
{
    public DlgScrollView LeaguesScrollView;
    public UILabel TipLabel;
 
    private LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueApplyInfo> mRpcDataVector;
    //显示分页
    public DlgButton PageDownBtn;
    public DlgButton PageUpBtn;
    public UILabel PageLabel;
    public uint Page;
    public uint PageTotal;
    //自动招募开关
    public DlgCheckBox AutoJoinInCheckBox;
    public DlgButton AllRefuseBtn;
    //自动招募等级范围
    public UISlider LevelSlider;
    private const int MinLevel = 20;
    protected EventDelegate mSliderDelegate;
    public UILabel LevelLabel;
    public UILabel LevelTipLabel;
    private int NowLevel;
    private int MaxLevel;
    public DlgButton CloseBtn;
    public DlgButton ShowBtn;
    public GameObject SliderRoot;
    public GameObject AutoRoot;

    

    /// <summary>
    /// Setting the level also refreshes both level labels and moves the slider to match, so every
    /// assignment to it, from data or from the slider, keeps the UI in step.
    /// </summary>
    protected int LevelSet
    {
        get { return this.NowLevel; }
        set 
        {
            this.NowLevel = value;
            UpdateUI();
        }
    }

    /// <summary>
    /// Accumulates frame time in Tick; once more than 500 ms has built up, the level labels and
    /// slider are redrawn and the counter is reset.
    /// </summary>
    UECounter mCntFreshInfo;

    public override void OnInit()
    {
        base.OnInit();
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = 10000;
        mCntFreshInfo.Reset();
       

        //创建Cell
        LeaguesScrollView.Init(0, OnCreateGridCell);
        LeaguesScrollView.UpdateView();

        this.TipLabel.gameObject.SetActive(false);
        if (this.AllRefuseBtn != null)
        {
            this.AllRefuseBtn.SetOnClickCallback(OnAllRefuseBtnClicked);
        }

        if (this.AutoJoinInCheckBox != null)
        {
            this.AutoJoinInCheckBox.SetOnCheckCallback(OnAutoJoinChecked);
        }

        // The applicant list starts empty here; SetData later rebuilds it with the real count and
        // sets the real level from the league's settings.
        this.LevelSet = MinLevel;
        MaxLevel = 100;
        this.mSliderDelegate = new EventDelegate(SliderValueChange);
      
        if (this.SliderRoot != null)
        {
            this.SliderRoot.SetActive(false);
        }
        if (this.CloseBtn != null)
        {
            this.CloseBtn.SetOnClickCallback(this.OnCloseSliderClicked);
        }

        if (this.ShowBtn != null)
        {
            this.ShowBtn.SetOnClickCallback(this.OnShowSliderClicked);
        }
    }

    //设置数据
    public void SetData()
    {
        // Returns without touching the UI when the player has no league or its detail is not
        // loaded yet, so the panel keeps whatever it last showed.
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        UELeagueDetail detail = league.GetDetail();
        if (detail == null)
        {
            return;
        }

        // Page is zero-based while PageTotal is a count, so the last page is PageTotal - 1.
        Page = league.ApplyPageNow;
        PageTotal = league.ApplyPageTotal;

        //页码
        if (this.PageLabel != null)
        {
            // With no pages the label still reads "1/1"; otherwise the page is shown one-based,
            // e.g. Page 2 of PageTotal 5 reads "3/5".
            if (PageTotal == 0)
            {
                this.PageLabel.text = "1/1";
            }
            else
            {
                this.PageLabel.text = string.Format("{0}/{1}", Page + 1, PageTotal);
            }
        }

        //翻页
        if (PageUpBtn != null)
        {
            if (Page == 0)
            {
                this.PageUpBtn.SetEnable(false, true);
            }
            else
            {
                this.PageUpBtn.SetEnable(true, true);
            }
            this.PageUpBtn.SetOnClickCallback(this.OnPageUpClicked);
        }
        if (this.PageDownBtn != null)
        {
            // Next is disabled on the last page (Page + 1 == PageTotal) and when there are no
            // pages at all.
            if (Page + 1 == PageTotal || PageTotal == 0)
            {
                this.PageDownBtn.SetEnable(false, true);
            }
            else
            {
                this.PageDownBtn.SetEnable(true, true);
            }
            this.PageDownBtn.SetOnClickCallback(this.OnPageDownClicked);
        }
        // Keeps a reference to the detail's list; the sort below reorders that list and
        // OnCreateGridCell indexes into it.
        mRpcDataVector = league.GetDetail().GetLeagueApplyList();
        // The tip label is shown only when there are no applications.
        if (mRpcDataVector.Count == 0 && this.TipLabel != null)
        {
            this.TipLabel.gameObject.SetActive(true);
        }
        else if (this.TipLabel != null)
        {
            this.TipLabel.gameObject.SetActive(false);
        }
        RpcDataComparer comparer = new RpcDataComparer();
        mRpcDataVector.Sort(comparer);
        // Re-initialising the scroll view with the new count recreates the cells, each filled by
        // OnCreateGridCell from the sorted list.
        LeaguesScrollView.Init(mRpcDataVector.Count, OnCreateGridCell) ;
        LeaguesScrollView.UpdateView();

        // Only members with the recruit right see the auto-recruit controls and can use the
        // show-slider and refuse-all buttons.
        if (detail.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
        {
            this.AutoRoot.SetActive(true);
            this.ShowBtn.SetEnable(true, true);
            this.AllRefuseBtn.SetEnable(true, true);
        }
        else
        {
            this.AutoRoot.SetActive(false);
            this.ShowBtn.SetEnable(false, true);
            this.AllRefuseBtn.SetEnable(false, true);
        }

        this.AutoJoinInCheckBox.SetChecked(league.GetDetail().GetLeagueInfo().auto_join_switch > 0 ? true : false, true);
        // The level from the server goes through the setter, which redraws the labels and slider.
        this.LevelSet = league.GetDetail().GetLeagueInfo().auto_join_level_min;
        UpdateUI();

    }

    /// <summary>
    /// Orders newer applications first: a later apply_time gives -1. It never returns 0, so equal
    /// times give 1 whichever way round they are passed.
    /// </summary>
    private int SortByApplyTime(LANRAREL.Rpcdata.LeagueApplyInfo i, LANRAREL.Rpcdata.LeagueApplyInfo j)
    {
        return (i.apply_time > j.apply_time ? -1 : 1);
    }

    /// <summary>
    /// Called by the scroll view for each visible row; index is the row's position in the sorted
    /// mRpcDataVector.
    /// </summary>
    private void OnCreateGridCell(DlgGridCell cell, int index)
    {
        DlgLeagueApplyListCell leaguelistcell = cell as DlgLeagueApplyListCell;
        if (leaguelistcell != null)
        {
            leaguelistcell.Init(mRpcDataVector[index] as LANRAREL.Rpcdata.LeagueApplyInfo);

            // Alternates row backgrounds: even rows (0, 2, …) show Back1, odd rows show Back2.
            if (index % 2 == 0)
            {
                if (leaguelistcell.Back1 != null)
                {
                    leaguelistcell.Back1.SetActive(true);
                }
                if (leaguelistcell.Back2 != null)
                {
                    leaguelistcell.Back2.SetActive(false);
                }
            }
            else
            {
                if (leaguelistcell.Back1 != null)
                {
                    leaguelistcell.Back1.SetActive(false);
                }
                if (leaguelistcell.Back2 != null)
                {
                    leaguelistcell.Back2.SetActive(true);
                }
            }
        }
    }

    //翻页
    public void OnPageUpClicked()
    {
        // Asks the league manager for the previous page; the list is redrawn when SetData runs
        // again.
        if (Page - 1 >= 0 && UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueApplyList(Page - 1);
        }
    }

    public void OnPageDownClicked()
    {
        // Asks the league manager for the next page; SetData disables this button on the last
        // page.
        if (Page + 1 <= PageTotal && UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueApplyList(Page + 1);
        }
    }

    //全部拒绝
    public void OnAllRefuseBtnClicked()
    {
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RefuseAllApply();
        }
    }

    //自动招募开关
    public void OnAutoJoinChecked(bool isChecked)
    {
        // Only switching off is sent at once, with switch value 0. Switching on is sent with value
        // 1 when the slider is closed or the panel closes.
        if (!isChecked && UEGlobal.GetLeagueMan()!=null)
        {
            UEGlobal.GetLeagueMan().SetLeagueAutoJoin((byte)NowLevel, 0);
        }
    }

    //slider
    private void SliderValueChange()
    {
        // Maps the slider's 0–1 value onto levels 20 to MaxLevel (100 after OnInit), rounding to
        // the nearest level: 0.5 gives round(0.5 × 80) + 20 = 60, and 0.33 gives round(26.4) + 20
        // = 46.
        LevelSet = (int)Math.Round((double)((this.LevelSlider.value) * (MaxLevel - MinLevel)), 0) + MinLevel;
        
    }

    private void UpdateSlider()
    {
        // Skips the update while the pointer is over the thumb, so a drag in progress is not
        // pulled back to the stored level.
        if (UICamera.hoveredObject == null ||
                UICamera.hoveredObject != this.LevelSlider.thumb.gameObject)
        {
            // The change handler is removed while the value is set and added again afterwards, so
            // this programmatic move does not run SliderValueChange, which would set LevelSet and
            // call back into this method.
            LevelSlider.onChange.Clear();
            // Inverse of SliderValueChange: level 60 gives (60 - 20) / (100 - 20) = 0.5.
            LevelSlider.value = (float)(LevelSet - MinLevel) / (float)(MaxLevel - MinLevel);
            LevelSlider.onChange.Add(this.mSliderDelegate);
        }
    }

    protected virtual void UpdateUI()
    {
        if (this.LevelLabel != null)
        {
            // Called from the LevelSet setter and every 500 ms from Tick.
            this.LevelLabel.text = string.Format("Lv.{0}", this.LevelSet);
        }

        if (this.LevelTipLabel != null)
        {
            this.LevelTipLabel.text = string.Format(UEGlobal.GetString("LEAGUE_AUTO_JOIN_LEVEL"), LevelSet);
        }

        UpdateSlider();
    }

    private void OnCloseSliderClicked()
    {
        if (this.SliderRoot != null)
        {
            this.SliderRoot.SetActive(false);
        }

        // Closing the slider sends the chosen level with the switch on (1), but only while the
        // check box is ticked.
        if(this.AutoJoinInCheckBox.IsChecked() && UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().SetLeagueAutoJoin((byte)this.NowLevel, 1);
        }
    }

    private void OnShowSliderClicked()
    {
        if (this.SliderRoot != null)
        {
            this.SliderRoot.SetActive(true);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if(this.mCntFreshInfo != null)
        {
            // Converts this frame's time from seconds to whole milliseconds, e.g. 0.0167 s becomes
            // 16, so at about 60 frames a second the refresh runs roughly every 32 frames.
            int elapseTime = (int)(Time.deltaTime * 1000f);
            this.mCntFreshInfo.IncCounter((uint)elapseTime);
            if(this.mCntFreshInfo.counter > 500)
            {
                this.UpdateUI();
                this.mCntFreshInfo.Reset();
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        UELeagueDetail detail = league.GetDetail();
        if (detail == null)
        {
            return;
        }
        // Members without the recruit right cannot change auto-recruit, so nothing is sent for
        // them when the panel closes.
        if (!detail.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
        {
            return;
        }
        // Saves the current level with the switch on when the panel closes while auto-recruit is
        // ticked, as the close-slider button does.
        if (this.AutoJoinInCheckBox.IsChecked() && UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().SetLeagueAutoJoin((byte)this.NowLevel, 1);
        }
        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.mSliderDelegate = null;
    }
}

/// <summary>
/// One applicant row: shows the applicant's data and sends accept or reject for that applicant's
/// role id.
/// </summary>
public class DlgLeagueApplyListCell : DlgScrollCell
{
    public UISprite ProfIcon;
    public UILabel PlayerName;
    public UILabel PlayerPorf;
    public UILabel Level;
    public UILabel ApplyTime;
    public UILabel FightValue;
    public DlgButton YesBtn;
    public DlgButton NoBtn;

    public GameObject Back1;
    public GameObject Back2;

    private LANRAREL.Rpcdata.LeagueApplyInfo mApplyInfo;
    /// <summary>
    /// Stores the record first, so a null record leaves the labels as they were and the buttons
    /// without new callbacks.
    /// </summary>
    public void Init(LANRAREL.Rpcdata.LeagueApplyInfo leagueApplyInfo)
    {
        mApplyInfo = leagueApplyInfo;
        if (mApplyInfo == null)
        {
            return;
        }
        if (PlayerName != null)
        {
            PlayerName.text = UEDataUtil.UnmarshalString(mApplyInfo.name);
        }
        if (PlayerPorf != null)
        {
            PlayerPorf.text = UEPlayerUtil.GetProfessionName(mApplyInfo.prof);
        }
        if (Level != null)
        {
            Level.text = UIUtility.GetLevelText(mApplyInfo.level);
        }
        if (FightValue != null)
        {
            FightValue.text = leagueApplyInfo.fight_value.ToString();
        }
        if (ApplyTime != null)
        {
            // Time since the application, measured against the current UTC time.
            TimeSpan ts = DateTime.UtcNow.Subtract(UETimeUtil.MakeTime((int)mApplyInfo.apply_time, DateTimeKind.Utc));
            // An apply_time of zero shows the offline text instead of an age. Otherwise only the
            // largest non-zero unit is shown: 1 day 3 hours shows the day text with 1, and 5
            // minutes 20 seconds shows the minute text with 5. Below one second no branch matches
            // and the label keeps its previous text.
            if (mApplyInfo.apply_time == 0)
            {
                
                ApplyTime.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_OFFLINE"));
            }
            else if (ts.Days > 0)
            {
                ApplyTime.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_DAY"), ts.Days)
                    ;
            }
            else if (ts.Hours > 0)
            {
                ApplyTime.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_HOUR"), ts.Hours);
            }
            else if (ts.Minutes > 0)
            {
                ApplyTime.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_MINUTE"), ts.Minutes );
            }
            else if (ts.Seconds > 0)
            {
                ApplyTime.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_SECOND"), ts.Seconds);
            }
        }
        if (YesBtn != null)
        {
            this.YesBtn.SetOnClickCallback(this.YesBtnOnClick);
        }
        if (NoBtn != null)
        {
            this.NoBtn.SetOnClickCallback(this.NoBtnOnClick);
        }

        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        // Members whose caste ranks below the threshold read from the rights table get both
        // buttons disabled; the click handlers check the same threshold again.
        LEAGUE_CASTES caste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
        if (caste < (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[1, 2])
        {
           
            this.YesBtn.SetEnable(false, true);
            this.NoBtn.SetEnable(false, true);
        }

        if (ProfIcon != null)
        {
            ProfIcon.spriteName = (string)UEPlayerUtil.GetProfIcon ( mApplyInfo.prof );
        }
    }

    private void YesBtnOnClick()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        // Checks the caste again at click time and shows an error instead of sending when the
        // member ranks too low.
        LEAGUE_CASTES caste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
        if (caste < (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[1, 2])
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RIGHTS_NOT_OK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if(UEGlobal.GetLeagueMan() != null)
        {
            // true accepts this applicant; NoBtnOnClick sends the same request with false to
            // reject.
            UEGlobal.GetLeagueMan().RequestLeagueAuditApply(this.mApplyInfo.roleid, true);
        }
    }

    private void NoBtnOnClick()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        LEAGUE_CASTES caste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
        if (caste < (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[1, 2])
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RIGHTS_NOT_OK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueAuditApply(this.mApplyInfo.roleid, false);
        }
    }
}

/// <summary>
/// Lists the league's bosses, one cell per entry in the boss manager's list, fetched once when the
/// panel opens.
/// </summary>
public class DlgLeagueBoss : DlgPanel
{
    public DlgScrollView BossScrollView;
    private List<UELeagueBoss> mLstBoss = null;
    public override void OnInit()
    {
        base.OnInit();
        if (BossScrollView != null && UEGlobal.GetLeagueBossMan() != null)
        {
            mLstBoss = UEGlobal.GetLeagueBossMan().GetBossLst();
            if (mLstBoss != null)
            {
                BossScrollView.Init(mLstBoss.Count, OnCreateCell);
                BossScrollView.UpdateView();
            }
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgLeagueBossCell bossCell = cell as DlgLeagueBossCell;
        // Guards against a missing list and out-of-range indexes before passing the boss to the
        // cell.
        if (bossCell != null && mLstBoss != null && index >= 0 && index < mLstBoss.Count)
        {
            bossCell.SetData(mLstBoss[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mLstBoss = null;
    }
}

/// <summary>
/// Adds nothing to DlgLeagueActivityBase; its regions are empty.
/// </summary>
public class DlgLeagueBossActivity : DlgLeagueActivityBase
{
    #region overrideMethod
    #endregion

    #region ownMethod
    #endregion
}


/// <summary>
/// One boss row: shows the boss's name, reward, costs and state, and handles the call button.
/// </summary>
public class DlgLeagueBossCell : DlgGridCell
{
    private UELeagueBoss mLeagueBoss = null;
    public UILabel BossName;
    public UILabel CostKp;
    public UILabel CostLeagueRepuMoney;
    public UILabel AwardDesc;
    public DlgButton CallBtn;
    public UITexture BackTexture;
    public GameObject[] StateObjs;
    public override void OnInit()
    {
        base.OnInit();
        if (CallBtn != null)
        {
            CallBtn.SetOnClickCallback(OnClickCallBtn);
        }
    }

    /// <summary>
    /// Compares the league's kingdom reputation with the boss's KP cost. When the league or its
    /// detail is missing it returns true, so the check passes. The error notice is shown only when
    /// showNotify is true, as on a click; Refresh uses the silent form.
    /// </summary>
    private bool IsKpEnough(bool showNotify = false)
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league != null && league.GetDetail() != null)
        {
            int kp = league.GetDetail().GetReputation((int)LeagueRepClass.LEAGUE_REP_KINGDOM);
            if (kp < mLeagueBoss.GetCostKp())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_LESS_KP"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same check as IsKpEnough, but for the league's money reputation against the boss's money
    /// cost.
    /// </summary>
    private bool IsLeagueRepuMoneyEnough(bool showNotify = false)
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league != null && league.GetDetail() != null)
        {
            int money = league.GetDetail().GetReputation((int)LeagueRepClass.LEAGUE_REP_MONEY);
            if (money < mLeagueBoss.GetCostLeagueRepuMoney())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_LESS_LEAUGE_REPU_MONEY"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: KP, then money, then whether this is the boss's call time, then the
    /// player's authority. The first failure shows its notice and stops, and a call only tracks the
    /// boss's guide task and records a guild event.
    /// </summary>
    private void OnClickCallBtn()
    {
        if (UEGlobal.GetLeagueActivityMan() != null && mLeagueBoss != null)
        {
            if (!IsKpEnough(true))
            {
                return;
            }

            if (!IsLeagueRepuMoneyEnough(true))
            {
                return;
            }

            if (UEGlobal.GetLeagueActivityMan().IsInCallBossTime(mLeagueBoss.GetBossWarTime()))
            {
                if (UELeagueActivityMan.HasAuthority())
                {
                    if (mLeagueBoss != null)
                    {
                        UEHostTask.TrackTask(mLeagueBoss.GetGuideTaskID());
                        UELeague league = UEGlobal.GetHostLeague();
                        if (league != null)
                        {
                            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.CALL_BOSS, league.GetId(), league.GetLevel());
                        }
                    }
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_NO_AUTHORITY"), DlgTipMan.MessageType.ERROR);
                }
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_TIME_ERROR"), DlgTipMan.MessageType.ERROR);
            }
        }
    }

    public void SetData(UELeagueBoss leagueBoss)
    {
        mLeagueBoss = leagueBoss;
        Refresh();
    }

    private void Refresh()
    {
        if (mLeagueBoss != null)
        {
            if (BossName != null)
            {
                BossName.text = mLeagueBoss.GetBossName();
            }

            if (AwardDesc != null)
            {
                AwardDesc.text = mLeagueBoss.GetAwardDesc();
            }

            if (CostKp != null)
            {
                CostKp.text = mLeagueBoss.GetCostKp().ToString();
                // Cost labels turn red when the league's reputation is below the cost.
                UIUtility.SetLabelRed(CostKp, !IsKpEnough());
            }

            if (CostLeagueRepuMoney != null)
            {
                CostLeagueRepuMoney.text = mLeagueBoss.GetCostLeagueRepuMoney().ToString();
                UIUtility.SetLabelRed(CostLeagueRepuMoney, !IsLeagueRepuMoneyEnough());
            }

            if (CallBtn != null)
            {
                // The call button is greyed for players without authority; it can still be
                // clicked, and OnClickCallBtn then shows the no-authority notice.
                CallBtn.SetGray(!UELeagueActivityMan.HasAuthority());
            }

            if (BackTexture != null)
            {
                // Loads the background asynchronously; OnTextureLoaded applies it when it arrives.
                UEGlobal.GetUIAsset(mLeagueBoss.GetBossIconPath(), OnTextureLoaded);
            }

            ShowState(mLeagueBoss.GetState());
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (BackTexture != null)
        {
            BackTexture.mainTexture = obj as Texture;
            if (mLeagueBoss != null)
            {
                // A finished boss's background is shown in grey.
                BackTexture.SetGray(mLeagueBoss.GetState() == UELeagueBoss.BossState.Finish);
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (mLeagueBoss != null && BackTexture != null)
        {
            BackTexture.mainTexture = null;
            // Releases the asset loaded in Refresh, using the same path and callback.
            UEUITools.ReleaseAsset(mLeagueBoss.GetBossIconPath(), OnTextureLoaded, true);
        }
    }

    /// <summary>
    /// Shows only the state object whose index equals the state's numeric value, e.g. a state of
    /// value 1 activates StateObjs[1] and hides the rest. A null array or null entries are skipped.
    /// </summary>
    private void ShowState(UELeagueBoss.BossState state)
    {
        if (StateObjs != null)
        {
            for (int i = 0; i < StateObjs.Length; i++)
            {
                if (StateObjs[i] != null)
                {
                    StateObjs[i].SetActive(i == (int)state);
                }
            }
        }
    }
}

public class DlgLeagueBossPush : DlgLeagueActivityPush
{
    #region overrideMethod
    /// <summary>
    /// Starts navigation at once when ready is pressed.
    /// </summary>
    protected override void ReadyBtnOnClick()
    {
        StartNavgate();
    }

    /// <summary>
    /// Left empty, so this push picks no target.
    /// </summary>
    protected override void ChooseTarget()
    {
    }

    /// <summary>
    /// Left empty, so this push shows no notice.
    /// </summary>
    protected override void ShowNotify()
    {
    }
    #endregion

    #region ownMethod
    #endregion
}
public class DlgLeagueChangeName : DlgPanel
{
    /// <summary>
    /// 帮会新名字
    /// </summary>
    public UIInput NameInput;

    /// <summary>
    /// 改名所需元宝
    /// </summary>
    public UILabel MoneyLabel;

    /// <summary>
    /// 确认改名按钮
    /// </summary>
    public DlgButton SureBtn;

    public override void OnInit()
    {
        base.OnInit();

        if(this.MoneyLabel != null)
        {
            // Shows the rename cost from the special-ID config; OnClickChangeName reads the same
            // value again when charging.
            this.MoneyLabel.text = UEDataUtil.GetSpecialIDConfig().rename_league_cash.ToString();
        }

        if(this.SureBtn != null)
        {
            this.SureBtn.SetOnClickCallback(this.OnClickChangeName);
        }
    }

    private void OnClickChangeName()
    {
        if(UEGlobal.GetHostLeague() == null || this.NameInput == null)
        {
            return;
        }
        // Newlines are stripped before checking, so input that is only newlines counts as empty.
        string name=UEUITools.RemoveNewLine(NameInput.value);
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RENAME_NAME_EMPTY"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // Renaming to the league's current name is refused before any currency check.
        if(UEGlobal.GetHostLeague().GetName() == name)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RENAME_SAME_NAME"), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if(treasure == null)
        {
            return;
        }

        int cash = UEDataUtil.GetSpecialIDConfig().rename_league_cash;
        long unbindcost = 0;
        // The same cash amount shown in MoneyLabel must be available before the name is checked
        // further.
        if(!treasure.CheckCash(cash, ref unbindcost, true, true))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RENAME_CASH_LACK"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (!UEGlobal.CheckNameBadWords(name.ToString()))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (UEGlobal.GetLeagueMan() != null && !UEGlobal.GetLeagueMan().CheckNameNum(NameInput.value))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // With the cash double-check switch on, the rename is sent only after OK. The cost and the
        // cleaned name travel through the box as info1 and info2, and cash is checked again on OK,
        // before the command is sent.
        if(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            string strMessage = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_LEAGUERENAME"), cash);
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, strMessage, string.Empty,
                delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
                {
                    if(witchbth == DlgMsgBox.MB_BUTTON.OK)
                    {
                        if(!treasure.CheckCash((int)info1, ref unbindcost, true, true))
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RENAME_CASH_LACK"), DlgTipMan.MessageType.ERROR);
                            return;
                        }
                        UEC2SCmd.LeagueRename((string)info2);
                        this.Close();
                    }
                }, cash, name);
        }
        else
        {
            // Without the double-check the rename is sent at once and the panel closes without
            // waiting for the server.
            UEC2SCmd.LeagueRename(name);
            this.Close();
        }
    }
}

public class DlgLeagueCreate : DlgPanel
{
    public UIInput NameInput;
    public UILabel CostMoneyLabel;
    public UILabel CostCashLabel;
    public DlgButton MoneyCreateBtn;
    public DlgButton CashCreateBtn;
    public override void OnInit()
    {
        base.OnInit();
        
        // Both buttons send the same create command, with false for the money path and true for
        // the cash path.
        MoneyCreateBtn.SetOnClickCallback(MoneyCreateBtnOnClick);
        CashCreateBtn.SetOnClickCallback(CashCreateBtnOnClick);
        if (UEGlobal.GetLeagueMan() != null)
        {
            CostMoneyLabel.text = UEGlobal.GetLeagueMan().GetCreateLeagueCostMoney().ToString();
            CostCashLabel.text = UEGlobal.GetLeagueMan().GetCreateLeagueCostCash().ToString();
        }
    }

    /// <summary>
    /// Checks run in order: manager present, player not fighting, name valid, then enough money;
    /// only then is the command sent.
    /// </summary>
    private void MoneyCreateBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() == null)
        {
            return;
        }
        if (!FightingStateCheck())
        {
            return;
        }
        // The command gets the name with newlines stripped, while CheckInput checks the raw input.
        string name=UEUITools.RemoveNewLine(NameInput.value);
        if (CheckInput() && UEGlobal.GetHostTreasure() != null
            && UEGlobal.GetHostTreasure().CheckMoney(UEGlobal.GetLeagueMan().GetCreateLeagueCostMoney(), true))
        {
            UEC2SCmd.CreateLeague(name, false);
        }
    }

    private void CashCreateBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() == null)
        {
            return;
        }

        if (!FightingStateCheck())
        {
            return;
        }

        string name=UEUITools.RemoveNewLine(NameInput.value);
        if (CheckInput() && UEGlobal.GetHostTreasure() != null)
        {
            long costCash = UEGlobal.GetLeagueMan().GetCreateLeagueCostCash();
            long unbindCash = 0;
            // Cash must be sufficient before any confirmation; with the double-check switch on,
            // the command is sent only after OK, with the name passed as info1.
            if (UEGlobal.GetHostTreasure().CheckCash(costCash, ref unbindCash, false, true))
            {
                if(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
                {
                    string strMessage = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_CREATELEAGUE"), costCash);
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, strMessage, string.Empty,
                           delegate(DlgMsgBox.MB_BUTTON witchBtn, object info1, object info2, object info3)
                           {
                               if (witchBtn == DlgMsgBox.MB_BUTTON.OK)
                               {
                                   UEC2SCmd.CreateLeague((string)info1, true);
                               }
                           }, name);
                }
                else
                {
                    UEC2SCmd.CreateLeague(name, true);
                }
            }
        }
    }
    
    /// <summary>
    /// Rules in order: name present, no bad words, league manager present, name passes the
    /// manager's CheckNameNum, player meets the required level. Each failure but the missing
    /// manager shows a notice; the level check shows its own.
    /// </summary>
    private bool CheckInput()
    {
        if (NameInput == null || string.IsNullOrEmpty(NameInput.value))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_CREATE_NO_NAME"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (!UEGlobal.CheckNameBadWords(NameInput.value))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (UEGlobal.GetLeagueMan()==null)
        {
            return false;
        }
        if (!UEGlobal.GetLeagueMan().CheckNameNum(NameInput.value))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        if (!UIUtility.CheckPlayerLevel(UEGlobal.GetLeagueMan().GetCreateLeagueRequireLevel(),true))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creating a league is refused while the player is fighting. A missing host player also
    /// returns false, without a notice.
    /// </summary>
    private bool FightingStateCheck()
    {
        UEHostPlayer npc = UEGlobal.GetHostPlayer();
        if (npc == null)
        {
            return false;
        }

        if (npc.Fighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_OP_CREATE_IN_FIGHTING"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        return true;
    }
}

/// <summary>
/// Dinner activity panel: shows the dinner level and donation cost and sends a donation on click.
/// </summary>
public class DlgLeagueDinner : DlgLeagueActivityBase
{
    public UILabel Level;
    public UILabel CostCash;
    public DlgButton DonateBtn;

    #region overrideMethod
    public override void OnInit()
    {
        base.OnInit();
        if (DonateBtn != null)
        {
            DonateBtn.SetOnClickCallback(DonateBtnOnClick);
        }
    }

    private void DonateBtnOnClick()
    {
        // Sends the donation with no local cash check.
        UEC2SCmd.LeagueDinnerDonate();
    }

    public override void Refresh()
    {
        base.Refresh();
        // The base class holds the activity; the fields are filled only when it is a dinner, and
        // otherwise they are left as they were.
        UELeagueDinner dinner = mLeagueActivity as UELeagueDinner;
        if (dinner != null)
        {
            if (Level != null)
            {
                Level.text = UIUtility.GetLevelText(dinner.GetDinnerLevel());
            }
            if (CostCash != null)
            {
                CostCash.text = dinner.GetDonateCost().ToString();
            }
        }
    }
    #endregion
}

public class DlgLeagueDinnerPush : DlgLeagueActivityPush
{
    #region overrideMethod
    /// <summary>
    /// Sets the dinner's navigation-waiting flag before sending the dinner activity request with
    /// both extra values 0.
    /// </summary>
    protected override void ChooseTarget()
    {
        UELeagueDinner.IsWaitingNav = true;
        UEC2SDlv.SetLeagueActivity(UELeagueActivityMan.LeagueActivityType.Dinner, 0, 0);
    }

    protected override void ShowNotify()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DINNER_NOT_READY"), DlgTipMan.MessageType.ERROR);
    }
    #endregion
}
