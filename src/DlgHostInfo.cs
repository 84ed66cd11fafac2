/*
 * Fills the host player's character sheet from the global host player object and reacts to its
 * buttons. OnInit wires each optional button to a handler. OnShow copies name, profession, stats,
 * fatigue, flowers, the VIP switch state and an adventure star row into the widgets once per
 * showing. Tick keeps the PK value, PK hint and kill-mode cooldown current every frame. Most
 * action handlers first refuse with an ARENA_FORBID notice when UEGlobal.IsServerCentral() is
 * true, then open another dialog or send a request through UEC2SCmd; the PK mode and PK value are
 * redrawn through RefreshPVPModel, RefreshPkValue and Tick.
 */
using UnityEngine;

public class DlgHostInfo : DlgPanel
{
    public UISprite _icon;
    public UILabel _nameLabel;
    public UILabel _professionLabel;
    public UISprite _prpfessionSp;
    public UILabel _powerLabel;
    public UILabel _vipLabel;
    public UILabel _hpLabel;

    public UILabel _dmgLabel;
    public UILabel _defLabel;
    public UILabel _attackLabel;
    public UILabel _armerLabel;
    public UILabel _luckDmgLabel;
    public UILabel _critRateLabel;
    public UILabel _impairLabel;
    public UILabel _critDmgLabel;
    public UILabel _impairCritDmgLabel;
    
    public UILabel CoolTimeLabel;
    public UISprite CoolTimeFlag;

    public UILabel PKValueLabel;
    public UILabel PKLevelLabel;
    public UILabel PKDetailLabel;

    public GameObject _peaceMode;
    public GameObject _killMode;
    public DlgButton _peaceChangeBtn;
    public DlgButton _killChangeBtn;

    public DlgButton _detailBtn;
    public DlgButton _adventureBtn;
    public DlgButton PKValueReduceBtn;
    public DlgButton FatigueReduceBtn;
    public DlgButton ChangeNameBtn;
    public DlgButton _fightPowerUpBtn;
    public DlgButton VipBtn;
    public UISprite VipInfoIco;

    /// <summary>
    /// FatigueLevel holds one object per fatigue level 0 to 2, and ShowFatigueInfo activates only
    /// the matching one; FatigueValue is indexed by the same level, and only the current level's
    /// label receives the number.
    /// </summary>
    public GameObject[] FatigueLevel = null;
    public UILabel[] FatigueValue = null;

    /// <summary>
    /// One grid cell is created per adventure star, and CreateAdventureStars gives each cell one of
    /// the three sprite names below.
    /// </summary>
    public DlgGridView _adventureStarGrid;
    public string grayStar;
    public string whiteStar;
    public string goldStar;

    public UILabel FlowerNum;
    public DlgButton FlowerBtn;
    public GameObject FlowerTipObj;

    /// <summary>
    /// Every wiring step is null-guarded, so a prefab may leave any of these buttons unassigned.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (_peaceChangeBtn != null)
        _peaceChangeBtn.SetOnClickCallback(OnPeaceChange);
        if (_killChangeBtn != null)
        _killChangeBtn.SetOnClickCallback(OnKillChange);
        if (_detailBtn != null)
            _detailBtn.SetOnClickCallback(OnDetailClick);
        if (_adventureBtn != null)
            _adventureBtn.SetOnClickCallback(OnAdventureClick);
        if (PKValueReduceBtn != null)
            PKValueReduceBtn.SetOnClickCallback(OnPKValueReduceClick);
        if (FatigueReduceBtn != null)
            FatigueReduceBtn.SetOnClickCallback(OnFatigueReduceClick);
        if (ChangeNameBtn != null)
            ChangeNameBtn.SetOnClickCallback(OnChangeNameClick);
        if (_fightPowerUpBtn != null)
            _fightPowerUpBtn.SetOnClickCallback(FightPowerUpBtnClick);
        if (VipBtn != null)
            VipBtn.SetOnClickCallback(VipBtnClick);

        // The flower button uses press down and press up instead of click, so its tip is visible
        // only while the button is held; the tip starts hidden.
        if (FlowerBtn != null)
        {
            FlowerBtn.SetOnPressDownCallback(FlowerBtnOnPressDown);
            FlowerBtn.SetOnPressUpCallback(FlowerBtnOnPressUp);
            ShowFlowerTip(false);
        }
    }

    private void FlowerBtnOnPressDown()
    {
        ShowFlowerTip(true);
    }

    private void FlowerBtnOnPressUp()
    {
        ShowFlowerTip(false);
    }

    private void ShowFlowerTip(bool isShow)
    {
        if (FlowerTipObj != null)
        {
            FlowerTipObj.SetActive(isShow);
        }
    }

    /// <summary>
    /// This is a one-time snapshot: stats that change while the panel is open stay stale until it
    /// is shown again, except the PK fields that Tick refreshes.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // If the host or its ExtProp is missing, nothing below runs, and every widget keeps the
        // text from the previous showing.
        if (host == null || host.ExtProp == null)
            return;

        if (_icon != null)
            _icon.spriteName = UEPlayerUtil.GetHeadIcon(host.Profession,host.Gender);

        if (_nameLabel != null)
            _nameLabel.text = host.Name;

        if (_professionLabel != null)
            _professionLabel.text = UEPlayerUtil.GetProfessionName(host.Profession);

        if (_prpfessionSp != null)
            _prpfessionSp.spriteName = UEPlayerUtil.GetProfIcon(host.Profession);

        if (_powerLabel != null)
            _powerLabel.text = host.FightPower.ToString();

        // The check uses UnityEngine.Object's bool conversion rather than a null comparison; the
        // level falls back to 0 when there is no VIP info.
        if(_vipLabel)
        {
            int vip = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
            _vipLabel.text = UIUtility.FormatVipText(vip.ToString());
        }

        if (_hpLabel != null)
            _hpLabel.text = host.MaxHP.ToString();

        if (_dmgLabel != null)
            _dmgLabel.text = host.ExtProp.dmgHigh.ToString();

        if (_defLabel != null)
            _defLabel.text = host.ExtProp.def.ToString();

        if (_attackLabel != null)
            _attackLabel.text = host.ExtProp.attack.ToString();

        if (_armerLabel != null)
            _armerLabel.text = host.ExtProp.armor.ToString();

        if (_luckDmgLabel != null)
            _luckDmgLabel.text = host.ExtProp.luckDmgRate.ToString();

        if (_critRateLabel != null)
            _critRateLabel.text = host.ExtProp.critRate.ToString();

        if (_impairLabel != null)
            _impairLabel.text = host.ExtProp.impairCritRate.ToString();

        // Both damage ratios are scaled by 100 and given a percent sign, so 1.5 shows as "150%";
        // the other stats are printed raw.
        if (_critDmgLabel != null)
            _critDmgLabel.text = (host.ExtProp.critDmgRatio * 100).ToString() + "%";

        if (_impairCritDmgLabel != null)
            _impairCritDmgLabel.text = (host.ExtProp.impairCritDmgRatio * 100).ToString() + "%";

        RefreshPVPModel();

        ShowFatigueInfo(UEPlayerUtil.GetFatigueLevel(host.Fatigue), host.Fatigue);

        // The star count is the sum of every entry in the finished-states array, so the grid holds
        // exactly one cell per star.
        if (_adventureStarGrid != null)
        {
            int[] stars = UEGlobal.GetAdventureLVFinishedStates();
            int sum = 0;
            for (int i = 0; i < stars.Length; i++)
            {
                sum += stars[i];
            }
            _adventureStarGrid.Init(sum, CreateAdventureStars, null);
            _adventureStarGrid.UpdateView(-1);
        }

        if (FlowerNum != null)
        {
            FlowerNum.text = host.Flowers.ToString();
        }

        if (VipBtn != null)
        {
            if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP))
            {
                VipBtn.Show();
            }
            else
            {
                VipBtn.Hide();
            }
        }

        if(VipInfoIco!=null)
        {
            VipInfoIco.gameObject.SetActive(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP));
        }
    }

    /// <summary>
    /// Colours a star by cumulative ranges over the first two state entries. With states {2,1,3},
    /// OnShow builds 6 cells: indices 0 and 1 turn gold (index &lt; 2), index 2 turns white (index
    /// &lt; 3), and indices 3 to 5 turn gray. Entries after the third still count toward OnShow's
    /// total and land in the gray range.
    /// </summary>
    void CreateAdventureStars(DlgGridCell cell, int index)
    {
        UISprite sp = cell.GetComponentInChildren<UISprite>();
        if (sp == null)
        {
            return;
        }
        int[] finishStates = UEGlobal.GetAdventureLVFinishedStates();
        // With fewer than three entries, the sprite keeps whatever name it already had.
        if (finishStates.Length < 3)
        {
            return;
        }

        if (index < finishStates[0])
        {
            sp.spriteName = goldStar;
        }
        else if (index < finishStates[0] + finishStates[1])
        {
            sp.spriteName = whiteStar;
        }
        else
        {
            sp.spriteName = grayStar;
        }
    }

    /// <summary>
    /// JUSTICE shows the peace group and CONSORTIA shows the kill group; any other mask leaves both
    /// groups as they were. Neither group is null-checked, so both must be assigned. Tick draws the
    /// cooldown only while the kill group is active.
    /// </summary>
    public void RefreshPVPModel()
    {       
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            sbyte pkMask = host.GetCurPKMask();
            if (pkMask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE)
            {
                _peaceMode.SetActive(true);
                _killMode.SetActive(false);
            }
            else if (pkMask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA)
            {
                _peaceMode.SetActive(false);
                _killMode.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The level decides both which indicator is shown and which label gets the value; labels for
    /// other levels keep their old text.
    /// </summary>
    public void ShowFatigueInfo(int level, int fatigue)
    {
        if (FatigueLevel == null || FatigueValue == null)
        {
            return;
        }
        // The loop covers exactly three levels, so a level outside 0 to 2 leaves every indicator
        // hidden.
        for (int i = 0; i <= 2; i++)
        {
            GameObject levelObj = i < FatigueLevel.Length ? FatigueLevel[i] : null;
            if (levelObj != null)
            {
                levelObj.SetActive(i == level);
            }
        }

        UILabel valueLabel = level < FatigueValue.Length ? FatigueValue[level] : null;
        if (valueLabel != null)
        {
            valueLabel.text = fatigue.ToString();
        }
    }
    /// <summary>
    /// When not blocked by the central-server check, opens DlgFightPointTip; the returned dialog is
    /// not used.
    /// </summary>
    private void FightPowerUpBtnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgFightPointTip dlg = UEGlobal.GetUIMan().OpenDialog<DlgFightPointTip>(false);
    }

    /// <summary>
    /// Opens the charge dialog and switches it to the VIP tab, but only if OpenDialog returned an
    /// instance.
    /// </summary>
    void VipBtnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        DlgChargeMain newdlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if(newdlg != null)
            newdlg.ClickTab(DlgChargeMain.ChargeTab.VIP);
    }

    /// <summary>
    /// Requires host level 30, a check that is skipped when there is no host, then asks the server
    /// for the CONSORTIA model. This is the model that RefreshPVPModel shows with _killMode. Unlike
    /// OnKillChange, this direction has no cooldown check. Nothing is redrawn here; the groups
    /// change only when RefreshPVPModel runs.
    /// </summary>
    private void OnPeaceChange()
    {        
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.Level < 30)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOST_CHANGE_PVPMODEL_ENOUGH_LV"),30.ToString()), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEC2SCmd.CmdSetPvPModel(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA);
    }

    /// <summary>
    /// Uses the same level-30 gate as OnPeaceChange, and is also blocked while the PK_REST cooldown
    /// has CurTime above zero. Only then does it request the JUSTICE model.
    /// </summary>
    private void OnKillChange()
    {      
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.Level < 30)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOST_CHANGE_PVPMODEL_ENOUGH_LV"),30.ToString()), DlgTipMan.MessageType.ERROR);
            return;
        }


        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan != null)
        {
            UEHostCoolTime.CoolTime tempCoolTime = coolTimeMan.GetCoolTime(PK_COOL_TIME_TYPE.PK_REST);
            if (tempCoolTime != null && tempCoolTime.CurTime > 0)
            {
                // The remaining time passed to TimeToString is CurTime divided by 1000 with
                // integer division; for example, 90500 becomes 90.
                int leftTime = tempCoolTime.CurTime/1000;
                string strTime = UIUtility.TimeToString(leftTime);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("PK_MODEL_CD"), strTime), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.CmdSetPvPModel(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE);
    }

    /// <summary>
    /// Opens DlgPlayerProp, the only dialog-opening handler here with no central-server check.
    /// </summary>
    private void OnDetailClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgPlayerProp>(false);
    }

    private void OnChangeNameClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEGlobal.GetUIMan().OpenDialog<DlgChangeName>(false);
    }

    /// <summary>
    /// Closes DlgHostMain and this panel before opening the adventure dialog, and selects the
    /// ADVENTURE tab only if that dialog exists and reports IsShow.
    /// </summary>
    private void OnAdventureClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().CloseDialog<DlgHostMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgHostInfo>();
        DlgAdventureMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>(false);
        if(dlg != null && dlg.IsShow())
            dlg.OpenSubPanel(DlgAdventureMain.TabType.ADVENTURE);
    }

    /// <summary>
    /// The cost is cost_per_pk_point multiplied by PKValue; for example, 20 per point with 5 points
    /// asks for 100. The confirmation box appears only when CheckCash returns true, and nothing
    /// here reports a false result. A missing config also returns silently, while a PK value of
    /// zero shows PK_VALUE_NO.
    /// </summary>
    private void OnPKValueReduceClick()
    {        
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
            return;

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            if (host.PKValue > 0)
            {
                UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
                if (hostTreasure != null)
                {
                    long tmpValue = 0;
                    if (hostTreasure.CheckCash(config.cost_per_pk_point * host.PKValue, ref tmpValue))
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("PK_VALUE_CLEAR_NEED_CASH"), host.PKValue,(config.cost_per_pk_point * host.PKValue)), string.Empty, CallbackClear);
                }

               
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("PK_VALUE_NO"),DlgTipMan.MessageType.ERROR);
            }
        }
    }

    /// <summary>
    /// Only the OK button sends the clear request; after that, Tick picks up the new PK value.
    /// </summary>
    public void CallbackClear(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
            UEC2SCmd.CmdClearPKValue();
    }

    /// <summary>
    /// Like the adventure button, this closes both host dialogs before opening DlgFatigueClear.
    /// </summary>
    private void OnFatigueReduceClick()
    {        
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().CloseDialog<DlgHostMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgHostInfo>();
        UEGlobal.GetUIMan().OpenDialog<DlgFatigueClear>(false);
    }
    /// <summary>
    /// Caches the last value written to CoolTimeLabel; starting at -1 makes the first countdown
    /// value always get written.
    /// </summary>
    private int mCoolTime = -1;
    /// <summary>
    /// The PK value and hint are rewritten every frame whatever the PK mode; the cooldown widgets
    /// are handled only in kill mode.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
            return;

        if (PKValueLabel != null)
            PKValueLabel.text = host.PKValue.ToString();

        
        if (PKDetailLabel != null)
        {           
            if (host.PKValue > 0)
            {
                PKDetailLabel.text = UEGlobal.GetString("PK_VALUE_HAVE");
            }
            else
            {
                PKDetailLabel.text = UEGlobal.GetString("PK_VALUE_NOT_HAVE");
            }
        }

        // activeInHierarchy is false whenever the kill group or any parent is hidden, so the
        // cooldown widgets freeze until the kill group becomes active again.
        if (_killMode.activeInHierarchy)
        {
            //pk冷却时间
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if (coolTimeMan != null)
            {
                // The cooldown counts as ended only when a PK_REST timer exists and its CurTime is
                // exactly 0. Without a timer, the label stays shown but its text is never updated.
                bool isCoolEnd = false;
                UEHostCoolTime.CoolTime tempCoolTime = coolTimeMan.GetCoolTime(PK_COOL_TIME_TYPE.PK_REST);
                if (tempCoolTime != null && tempCoolTime.CurTime == 0)
                {
                    isCoolEnd = true;
                }

                if (CoolTimeFlag != null )
                {
                    // The flag and the label are always set to opposite states, and SetActive runs
                    // only when the state actually changes.
                    if (CoolTimeFlag.gameObject.activeSelf != isCoolEnd)
                        CoolTimeFlag.gameObject.SetActive(isCoolEnd);
                }

                if (CoolTimeLabel != null && CoolTimeLabel.gameObject.activeSelf == isCoolEnd)
                    CoolTimeLabel.gameObject.SetActive(!isCoolEnd);

                if (!isCoolEnd && CoolTimeLabel != null && tempCoolTime != null)
                {
                    int leftTime = tempCoolTime.CurTime / 1000;
                     // The text is reassigned only when the whole-second value changes; for
                     // example, CurTime 59999 and 59001 both give 59, so no rewrite happens.
                     if (mCoolTime != leftTime)
                    {
                        mCoolTime = leftTime;
                        CoolTimeLabel.text = UIUtility.TimeToString(mCoolTime);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Updates only the PK value label, the same write Tick makes each frame, for callers that need
    /// it at once.
    /// </summary>
    public void RefreshPkValue()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
            return;

        if (PKValueLabel != null)
            PKValueLabel.text = host.PKValue.ToString();
    }
}
