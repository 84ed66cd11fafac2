/*
 * Shows the host player's two-branch skill tree: a tab grid picks the branch, a grid of skill
 * cells is filled from the skill rune manager, and selecting a cell fills the detail labels and
 * action buttons. OnInit wires every button, copies the grid's cells into mSkillCells and sets up
 * the two tabs, then calls SelectCurBranch. Tab selection and SelectCurBranch both end in
 * ShowBranch, which stores mBranch and mIsCurBranch, refreshes all cells through UpdateShow and
 * selects cell 0. UpdateShow, OnSelectSkill and the one-key upgrade read mBranch and mIsCurBranch,
 * so ShowBranch must run before they are used. Click handlers check level, money and items locally
 * and then send learn, activate or batch-learn commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgSkillActive : DlgPanel
{
    public const int SKILL_CELL_COUNT = 17;

    private class SkillUpgrade
    {
        public int skillId { set; get; }
        public SkillExpTypes.SKILL_LEARN skillLearn { set; get; }
        public int level { get; set; }
    }

    /// <summary>
    /// Serializable so each entry of BranchEffects can be set up in the inspector; GetBranchEffect
    /// picks one entry by real branch index, and SetBranchColor uses its color.
    /// </summary>
    [System.Serializable]
    public class BranchEffect
    {
        public Color color;
        public string effetPathBig;
        public string effetPathSmall;
        public string effetPathLine;
    }

    public DlgSimpleTabView _gridViewTab;
    public DlgSimpleGridView _gridViewSkill;
    public UILabel _desc;
    public UILabel _compDesc;
    public UILabel _name;
    public UILabel _lv;
    public UILabel _attackType;
    public UISprite _posIcon;

    public DlgButton _upgradeBtn;
    public DlgButton _activeRuneBtn;
    public DlgButton _unlockRuneBtn;
    public DlgButton _lockBtn;
    public DlgButton _onkeyUpgradeBtn;
    public DlgButton _changeBranchBtn;
    public UILabel _upgradeCostMoney;
    public UILabel _unlockCostMoney;
    public UILabel _unlockCostItemNum;
    public DlgInventoryItem _unlockCostItem;
    public DlgButton _unlockCostItemButton;
    public UILabel _unlockLabel;
    public UILabel _lockLabel;

    public GameObject UpgradeRuneObj;

    /// <summary>
    /// ShowBranchIcon writes elements 0 and 1, so the array needs at least two entries.
    /// </summary>
    public UISprite[] _professionIcon;
    public UIWidget[] BranchColorWidgets;
    public BranchEffect[] BranchEffects;
    public Color RuneIconUnlockColor;

    public DlgSkillPreview _skillPreview;

    /// <summary>
    /// playUnlockSound and playLevelUpSound pass the literal tween ids 3 and 4, so they play the
    /// same tweens as PlayActiveRuneTween and PlayUpgradeSkillTween only while these fields keep
    /// their default values.
    /// </summary>
    public int ActiveRuneTweenID = 3;
    public int UpgradeSkillTweenID = 4;

    public string _effectPath1;
    public string _effectPath2;
    public string _effectPath3;
    public UISprite _topIcon;
    public UISprite _bottomIcon;

    public DlgInventoryItem RuneUpgradeCostItem;
    public DlgButton RuneUpgradeCostItemBtn;
    public UILabel RuneUpgradeCostItemNum;
    public DlgButton RuneUpgradeBtn;

    public GameObject TipSkillObj;
    public GameObject TipRuneObj;
    public DlgButton ActiveRuneMarkBtn;
    public UILabel UpgradeRuneCostMoney;

    /// <summary>
    /// Filled once in OnInit from the skill grid; UpdateShow maps cell index i to a rune position
    /// on the current branch.
    /// </summary>
    private DlgSkillCell[] mSkillCells;
    private int mBranch; // 当前待加点的天赋
    /// <summary>
    /// Set together with mBranch in ShowBranch; when false, OnSelectSkill only shows information
    /// and leaves every action button hidden.
    /// </summary>
    private bool mIsCurBranch; // 是否当前天赋

    public override void OnInit()
    {
        base.OnInit();

        ShowBranchIcon();

        _upgradeBtn.SetOnClickCallback(OnUpgradeBtnClick);
        _activeRuneBtn.SetOnClickCallback(OnActiveBtnClick);
        _unlockRuneBtn.SetOnClickCallback(OnUnlockBtnClick);
        _onkeyUpgradeBtn.SetOnClickCallback(OnOnekeyUpgradeBtnClick);
        _changeBranchBtn.SetOnClickCallback(OnChangeBranchBtnClick);
        RuneUpgradeBtn.SetOnClickCallback(OnRuneUpgradeBtnClick);
        // The grid is updated before its cell list is read, and the list is copied once into
        // mSkillCells; a cell that is not a DlgSkillCell becomes a null entry because of the as
        // cast.
        _gridViewSkill.Init(OnInitSkill, OnSelectSkill);
        _gridViewSkill.UpdateView();
        List<DlgGridCell> cells = _gridViewSkill.GetCellList();
        mSkillCells = new DlgSkillCell[cells.Count];
        for (int i = 0; i < cells.Count; i++) {
            mSkillCells[i] = cells[i] as DlgSkillCell;
        }

        _gridViewTab.Init(OnSelectTab);
        List<DlgGridCell> cellstabs = _gridViewTab.GetCellList();
        // The first tab is initialised with branch 1 and the second with branch 2, and any further
        // tab is left as it is; OnSelectTab later passes the selected tab's _branch to ShowBranch.
        for (int i = 0; i < cellstabs.Count; i++)  {
            DlgSkillTabCell cell = cellstabs[i] as DlgSkillTabCell;
            if(i == 0) cell.Init(1);
            if (i == 1) cell.Init(2);
        }

        // Runs last because it leads to ShowBranch and UpdateShow, which need mSkillCells and both
        // grids to be set up already.
        SelectCurBranch();
    }
    public void PlayActiveRuneTween()
    {
        UEUITools.PlayTween(gameObject, ActiveRuneTweenID,true);
    }

    public void PlayUpgradeSkillTween()
    {
        UEUITools.PlayTween(gameObject, UpgradeSkillTweenID, true);
    }

    /// <summary>
    /// Linear search that returns the first cell whose skill ID matches, or null when none does;
    /// PlayUpgradeEffect checks for that null.
    /// </summary>
    public DlgSkillCell GetSkillCell(int skillId)
    {
        for(int i = 0; i < mSkillCells.Length; i++)
        {
            if (mSkillCells[i].SkillData.GetSkillID() == skillId)
                return mSkillCells[i];
        }
        return null;
    }

    /// <summary>
    /// Maps the profession to the sprites of the two branch icons, with index 0 for the first
    /// branch; mage and archer use the same pair. An unknown profession or a missing host player
    /// leaves the icons unchanged.
    /// </summary>
    public void ShowBranchIcon()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if(player != null)
        {
            switch(player.Profession)
            {
                case DataDef.PROF_WARRIOR:
                    _professionIcon[0].spriteName = "skill_wind_ico";
                    _professionIcon[1].spriteName = "skill_light_ico";
                    break;
                case DataDef.PROF_DEMON:
                    _professionIcon[0].spriteName = "skill_dark_ico";
                    _professionIcon[1].spriteName = "skill_fire_ico";
                    break;
                case DataDef.PROF_MAGE:
                    _professionIcon[0].spriteName = "skill_fire_ico";
                    _professionIcon[1].spriteName = "skill_ice_ico";
                    break;
                case DataDef.PROF_DANCER:
                    _professionIcon[0].spriteName = "skill_light_ico";
                    _professionIcon[1].spriteName = "skill_dark_ico";
                    break;
                case DataDef.PROF_ARCHER:
                    _professionIcon[0].spriteName = "skill_fire_ico";
                    _professionIcon[1].spriteName = "skill_ice_ico";
                    break;
                default:
                    break;
            }
        }
        
    }

    /// <summary>
    /// A branch of 0 goes straight to ShowBranch(0) without showing the tab grid. Otherwise tab
    /// index is branch minus one, so branch 2 selects tab 1. NotSelectIfIndexSame is cleared only
    /// around this UpdateView call and then set back to true.
    /// </summary>
    public void SelectCurBranch()
    {
        int branch = GetPlayerBranch();
        if (branch == 0)
        {
            ShowBranch(0);
        }
        else
        {
            _gridViewTab.Show();
            _gridViewTab.NotSelectIfIndexSame = false;
            _gridViewTab.UpdateView(branch - 1);
            _gridViewTab.NotSelectIfIndexSame = true;
        }
    }

    public void UpdateShow()
    {
        SetBranchColor();

        for(int i = 0; i < mSkillCells.Length; ++i)
        {
            // Cell 0 reads rune position 0 and every later cell is shifted by two, so positions 1
            // and 2 are skipped: cell 1 reads position 3 and cell 16 reads position 18.
            int pos = i;
            if(i >= 1)
            {
                pos += 2;
            }
            UESkillRune skillRune = UEGlobal.GetSkillRuneMan()!= null? UEGlobal.GetSkillRuneMan().GetSkillRune(mBranch, pos):null;
            // A missing rune is logged but still passed to Init, so that cell is initialised with
            // null.
            if (skillRune == null)
                BelraVex.UELogMan.LogError("skillRune == null, _branch == " + mBranch.ToString());
            mSkillCells[i].Init(skillRune, mIsCurBranch);
        }

        _gridViewSkill.UpdateView();

        // The change-branch button only shows while viewing a branch other than the player's own
        // and switching is allowed.
        _changeBranchBtn.Show(!mIsCurBranch && UEGlobal.CanChangeBranch());

        // One-key upgrade shows only on the player's own branch, and is hidden again when the
        // selected cell holds a rune. During ShowBranch this is still the previous selection,
        // because cell 0 is selected afterwards.
        _onkeyUpgradeBtn.Show(mIsCurBranch);
        if(_gridViewSkill != null)
        {
            DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
            if (skill != null && skill.SkillData.IsRune())
                _onkeyUpgradeBtn.Show(false);
        }
    }

    // 播放技能成长特效
    public void PlayUpgradeEffect(int skillID)
    {
        // Tries EffectNode1 with _effectPath1, then EffectNode2 with _effectPath2, then
        // EffectNode3 with _effectPath3. A node is passed over when it is missing or its path is
        // empty, and at most one effect is attached.
        PlayUpgradeSkillTween();
        DlgSkillCell cell = GetSkillCell(skillID);
        if (cell != null)
        {
            Transform effectNode = cell.transform.Find("EffectNode1");
            if(effectNode != null && !string.IsNullOrEmpty(_effectPath1))
            {
                UEGlobal.AddUIEffect(_effectPath1, effectNode);
            }else
            {
                effectNode = cell.transform.Find("EffectNode2");
                if (effectNode != null && !string.IsNullOrEmpty(_effectPath2))
                {
                    UEGlobal.AddUIEffect(_effectPath2, effectNode);
                }
                else
                {
                    effectNode = cell.transform.Find("EffectNode3");
                    if (effectNode != null && !string.IsNullOrEmpty(_effectPath3))
                    {
                        UEGlobal.AddUIEffect(_effectPath3, effectNode);
                    }
                }
            }
        }
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        // Shows the selected tab's name and background, hides them on the other of the first two
        // tabs, and hides the rune upgrade panel until OnSelectSkill shows it again for an
        // unlocked rune.
        DlgSkillTabCell skillTab = item as DlgSkillTabCell;
        skillTab._nameAndBg.SetActive(true);
        UpgradeRuneObj.gameObject.SetActive(false);

        for (int i = 0; i < 2; ++i)
        {
            if (index != i)
            {
                DlgSkillTabCell skillOtherTab = _gridViewTab.GetCell(i) as DlgSkillTabCell;
                skillOtherTab._nameAndBg.SetActive(false);
            }
        }
        ShowBranch(skillTab._branch);
    }

    // 技能树显示
    private void ShowBranch(int branch)
    {
        // Both fields are set before UpdateShow because it reads them to build the cells and to
        // choose which buttons to show.
        mBranch = branch;

        int curBranch = GetPlayerBranch();
        mIsCurBranch = curBranch == mBranch;

        UpdateShow();

        // Selecting the first cell fills the detail panel for the newly shown branch.
        _gridViewSkill.SelectCell(0, true);
    }

    private void SetBranchColor()
    {
        BranchEffect effect = GetBranchEffect();
        if (effect == null)
            return;
        
        for (int i = 0; i < BranchColorWidgets.Length; ++i)
        {
            if(BranchColorWidgets[i] != null)
                BranchColorWidgets[i].color = effect.color;
        }
    }

    public BranchEffect GetBranchEffect()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // mBranch is converted to a profession-specific index before lookup; a null array or an
        // out-of-range index returns null, and SetBranchColor then leaves the widget colors
        // unchanged.
        int realBansh = UEPlayerUtil.GetProfRealBranch(hostPlayer.Profession, mBranch);
        if (BranchEffects != null && realBansh >= 0 && realBansh < BranchEffects.Length)
            return BranchEffects[realBansh];
        return null;
    }

    public void OnInitSkill(DlgGridCell cell, int index)
    {
    }

    //点击技能图标后，显示具体技能信息（名称，描述，等级，锁定状态）
    private void OnSelectSkill(DlgGridCell cell, int index)
    {
        DlgSkillCell skill = cell as DlgSkillCell;
        // A cell without initialised data shows "Error" in the description and leaves the other
        // labels as they were.
        if(skill == null || !skill.IsDataInited())
        {
            if(_desc != null)
            {
                _desc.text = "Error";
            }
            return;
        }

        UESkillRune data = skill.SkillData;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (data == null || treasure == null)
            return;

        // Cost labels turn red when CheckMoney reports the player cannot pay and stay white
        // otherwise; this check passes false as its second argument, while the click handlers pass
        // true.
        if(_upgradeCostMoney != null)
        {
            _upgradeCostMoney.text = data.GetUpgradeCostMoney().ToString();
            _upgradeCostMoney.color = treasure.CheckMoney(data.GetUpgradeCostMoney(), false) ? Color.white : Color.red;
        }
        if (UpgradeRuneCostMoney != null)
        {
            UpgradeRuneCostMoney.text = data.GetUpgradeCostMoney().ToString();
            UpgradeRuneCostMoney.color = treasure.CheckMoney(data.GetUpgradeCostMoney(), false) ? Color.white : Color.red;
        }
        if (_unlockCostMoney != null)
        {
            _unlockCostMoney.text = data.GetUnlockCostMoney().ToString();
            _unlockCostMoney.color = treasure.CheckMoney(data.GetUnlockCostMoney(), false) ? Color.white : Color.red;
        }
        if (_unlockCostItem != null)
        {
            _unlockCostItem.SetItem(data.GetUnlockCostItemId());
        }
        if (_unlockCostItemButton != null)
        {
            _unlockCostItemButton.SetOnClickCallback(ItemBtnOnClick);
        }
        if (RuneUpgradeCostItemBtn != null)
        {
            RuneUpgradeCostItemBtn.SetOnClickCallback(RuneUpgradeItemBtnOnClick);
        }
        if (_unlockCostItemNum != null)
        {
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            int itemNum = pack.GetItemTotalNum(data.GetUnlockCostItemId());
            // Shows owned over required: owning 3 of a required 5 shows "3/5" in red, and owning 5
            // or more shows white.
            _unlockCostItemNum.text = itemNum + "/" + data.GetUnlockCostItemNum().ToString();
            _unlockCostItemNum.color = data.GetUnlockCostItemNum() <= itemNum ? Color.white : Color.red;
        }
        if(ActiveRuneMarkBtn != null)
        {
            ActiveRuneMarkBtn.gameObject.SetActive(false);
        }

        if (_lockLabel != null)
            _lockLabel.text = string.Format(UEGlobal.GetString("LV_OPEN"), data.GetUnlockLevel().ToString());

        string desc, compdesc, name, attackType, preview, action;
        data.GetDesc(out desc, out compdesc, out name, out attackType, out preview, out action);
        // A named preview action takes priority; without one the preview is chosen from the
        // branch, the button id and the rune position.
        if (!string.IsNullOrEmpty(preview))
        {
            _skillPreview.PlayActionName(preview);
        }
        else
        {
            _skillPreview.PlaySkillPreview(mBranch, data.btnId,data.runePos);
        }

        if (_desc != null)
        {
            _desc.text = desc;
        }

        if (_compDesc != null)
        {
            _compDesc.text = compdesc;
        }

        if (_name != null)
        {
            _name.text = name;
            UIUtility.AppendDebugID(_name, data.GetSkillID());
        }

        if (_lv != null)
        {
            _lv.text = UIUtility.GetLevelText(data.GetSkillLevel());
        }

        if (_attackType != null)
        {
            _attackType.text = attackType;
        }

        if(_posIcon != null)
        {
            _posIcon.spriteName = GetPosIconName(data.btnId);
        }

        #region 显示与隐藏补/学去按钮
        // Every action button is hidden first so only the ones chosen below appear; on another
        // player's branch the method returns here, leaving them all hidden.
        if (_activeRuneBtn != null)
            _activeRuneBtn.Show(false);
        if (_unlockRuneBtn != null)
            _unlockRuneBtn.Show(false);
        if (_lockBtn != null)
            _lockBtn.Show(false);
        if (_upgradeBtn != null)
            _upgradeBtn.Show(false);

        if (!mIsCurBranch)
            return;

        if (UpgradeRuneObj != null)
            UpgradeRuneObj.gameObject.SetActive(false);
        if (_onkeyUpgradeBtn != null)
            _onkeyUpgradeBtn.Show(mIsCurBranch);
        if (TipRuneObj != null)
            TipRuneObj.SetActive(false);
        if (TipSkillObj != null)
            TipSkillObj.SetActive(false);
        // Upgrade cost item and count are set for runes and plain skills alike, in the same owned
        // over required form as the unlock cost.
        if (RuneUpgradeCostItem != null)
        {
            RuneUpgradeCostItem.SetItem((uint)data.GetUpgradeCostItemId());
        }
        if (RuneUpgradeCostItemNum != null)
        {
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            int itemNum = pack.GetItemTotalNum((uint)data.GetUpgradeCostItemId());
            RuneUpgradeCostItemNum.text = itemNum + "/" + data.GetUpgradeCostItemNum().ToString();
            RuneUpgradeCostItemNum.color = data.GetUpgradeCostItemNum() <= itemNum ? Color.white : Color.red;
        }

        // An unlocked rune shows the upgrade panel, the max-level tip in place of the upgrade
        // button when maxed, and either the activate button or the active mark. A locked rune
        // shows the lock button while its unlock level is above the player level, and the unlock
        // button otherwise.
        if (data.IsRune())
        {
            if (_onkeyUpgradeBtn != null)
                _onkeyUpgradeBtn.Show(false);

            if (!data.IsLocked())
            {
                if (UpgradeRuneObj != null)
                    UpgradeRuneObj.gameObject.SetActive(true);
                if (TipRuneObj != null)
                {
                    if (data.IsUpgradeToMaxLevel())
                    {
                        TipRuneObj.SetActive(true);
                        RuneUpgradeBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        TipRuneObj.SetActive(false);
                        RuneUpgradeBtn.gameObject.SetActive(true);
                    }
                }

                if (!data.IsActived())
                {
                    _activeRuneBtn.Show(true);
                }
                else
                {
                    _activeRuneBtn.Show(false);
                    ActiveRuneMarkBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                if (skill.SkillData.GetUnlockLevel() > UEGlobal.GetPlayerLevel())
                {
                    _lockBtn.Show(true);
                }
                else
                {
                    _unlockRuneBtn.Show(true);
                }
            }
        }
        else
        {
            // A plain skill always gets the upgrade button; the tip is shown only when its upgrade
            // money cost is zero.
            if (data.GetUpgradeCostMoney() == 0 && TipSkillObj != null)
                TipSkillObj.SetActive(true);
            _upgradeBtn.Show(true);
        }
        #endregion

        // Runes on branch 0 cannot be unlocked: a notice is shown and the unlock and lock buttons
        // set above are hidden again.
        if(data.branch == 0 && data.IsRune())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("RUNE_FUNC_LOCKED"));
            _unlockRuneBtn.Show(false);
            _lockBtn.Show(false);
            return;
        }
    }

    private string GetPosIconName(int btnID)
    {
        // The button id is zero-based while the sprite number starts at 1, so btnID 0 gives
        // skill_skillPosition1_ico.
        return string.Format("skill_skillPosition{0}_ico", (btnID + 1));
    }

    private void OnUpgradeBtnClick()
    {
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (skill != null && treasure != null)
        {
            // Skill level is capped at the player level: a level 30 skill with a level 30 player
            // shows the limit notice and sends nothing.
            if (skill.SkillData.GetSkillLevel() >= UEGlobal.GetHostPlayer().Level)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_ACHIVE_MAX_LIMIT"));
                return;
            }

            // 金钱判断
            if (treasure.CheckMoney(skill.SkillData.GetUpgradeCostMoney(), true) == true)
            {
                UEC2SCmd.CmdLearnSkill(skill.SkillData.GetSkillID(), false, false);
            }

        }

    }

    private void OnRuneUpgradeBtnClick()
    {
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        if (skill != null)
        {
            // Checks run in order of level cap, rune max level, money and then item count, and the
            // learn command is sent only when all of them pass.
            if (skill.SkillData.GetSkillLevel() >= UEGlobal.GetHostPlayer().Level)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("RUNNE_ACHIVE_MAX_LIMIT"));
                return;
            }

            if (skill.SkillData.IsUpgradeToMaxLevel())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("RUNNE_UPGRADE_MAX_LIMIT"));
                return;
            }

            if (UEGlobal.GetHostTreasure() != null &&
                UEGlobal.GetHostTreasure().CheckMoney(skill.SkillData.GetUpgradeCostMoney(), true) == true)
            {
                UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int itemNum = pack.GetItemTotalNum((uint)skill.SkillData.GetUpgradeCostItemId());
                if (itemNum >= skill.SkillData.GetUpgradeCostItemNum())
                {
                    UEC2SCmd.CmdLearnSkill(skill.SkillData.GetSkillID(), false, false);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"));
                }
            }
        }
    }

    private void OnActiveBtnClick()
    {
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        if (skill != null)
        {
            // Sends the default skill ID with the rune position and skill type, not the current
            // skill ID.
            UEC2SCmd.CmdActivateRuneSkill(skill.SkillData.GetDefaultSkillID(), skill.SkillData.runePos, skill.SkillData.skillType);
        }
    }

    private void OnUnlockBtnClick()
    {
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // Checks money first, then the unlock item count, then the unlock level, and learns with
        // the second flag set to true, unlike the upgrade handlers.
        if (skill != null && treasure != null)
        {
            // 金钱判断
            if (treasure.CheckMoney(skill.SkillData.GetUnlockCostMoney(), true) == true)
            {
                UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int itemNum = pack.GetItemTotalNum(skill.SkillData.GetUnlockCostItemId());
                if (skill.SkillData.GetUnlockCostItemNum() <= itemNum)
                {
                    if (UIUtility.CheckPlayerLevel(skill.SkillData.GetUnlockLevel(), true))
                    {
                        UEC2SCmd.CmdLearnSkill(skill.SkillData.GetSkillID(), true, false);
                    }
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("RUNE_NOT_ENOUGH"));
                }
            }
        }
    }

    private void OnOnekeyUpgradeBtnClick()
    {
        UESkillRuneMan skillMgr = UEGlobal.GetSkillRuneMan();
		UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (skillMgr != null && treasure != null)
        {
            // Working copy of the player's money; UpgradeCostMoney takes it by reference, and the
            // confirmation later shows treasure.Money minus this value as the total cost.
            long _totalMoney = treasure.Money;

            int[] costarr = new int[5];
            // -1 marks a slot that UpgradeCostMoney has not answered yet.
            int[] resarr = new int[5] { -1, -1, -1, -1, -1 };
            // Each pass asks slots 0 to 4 in order. A result of 0 or 1 moves on to the next slot,
            // and any other result breaks out of the loop. The loop ends normally only after a
            // pass where all five slots return 1, and a slot that returned 1 is still asked again
            // on later passes.
            while (!((resarr[0] == 1) && (resarr[1] == 1)
                && (resarr[2] == 1) && (resarr[3] == 1) && (resarr[4] == 1)))
            {
                if (0 == (resarr[0] = skillMgr.UpgradeCostMoney(mBranch, 0, ref costarr[0], ref _totalMoney))
                    || resarr[0] == 1)
                    if (0 == (resarr[1] = skillMgr.UpgradeCostMoney(mBranch, 1, ref costarr[1], ref _totalMoney))
                    || resarr[1] == 1)
                        if (0 == (resarr[2] = skillMgr.UpgradeCostMoney(mBranch, 2, ref costarr[2], ref _totalMoney))
                        || resarr[2] == 1)
                            if (0 == (resarr[3] = skillMgr.UpgradeCostMoney(mBranch, 3, ref costarr[3], ref _totalMoney))
                            || resarr[3] == 1)
                                if (0 == (resarr[4] = skillMgr.UpgradeCostMoney(mBranch, 4, ref costarr[4], ref _totalMoney))
                                    || resarr[4] == 1)
                                    continue;
                break;
            }


            // Slots after the one that stopped the loop keep -1, so this case is reached when slot
            // 0 itself returned -1.
            if (resarr[0] == -1 && resarr[1] == -1 && resarr[2] == -1
                && resarr[3] == -1 && resarr[4] == -1)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("UPGRADE_SKILL_FAILED"));
                return;
            }
            // 金钱不足判断
            if (resarr[0] == 2 && costarr[0] == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_MONEY"));
                return;
            }

            // Every slot done with zero cost on every slot means there was nothing left to
            // upgrade.
            if (resarr[0] == 1 && resarr[2] == 1 && resarr[1] == 1
                && resarr[3] == 1 && resarr[4] == 1
                && costarr[0] == 0
                && costarr[1] == 0 && costarr[2] == 0
                && costarr[3] == 0 && costarr[4] == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ALL_SKILLS_ACHIEVE_MAX_LEVEL"));
                return;
            }

            // The shown cost is the simulated spend: 10000 money with 7500 left in _totalMoney
            // shows 2500. Confirming sends CmdBatchLearnSkill with no slots or costs attached.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("ONKEY_UPGRADE_COST"), treasure.Money - _totalMoney), string.Empty, CallbackOnKeyUpgrad);
        }
    }

    public void CallbackOnKeyUpgrad(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if(btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.CmdBatchLearnSkill();
        }
    }

    private void OnChangeBranchBtnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSwitchProf>(false);
    }

    /// <summary>
    /// Both SelectCurBranch and ShowBranch read the branch here; SelectCurBranch treats 0 as a
    /// separate case.
    /// </summary>
    private int GetPlayerBranch()
    {
        return UEGlobal.GetHostPlayer().Branch;
    }

    public override void OnShow()
    {
        base.OnShow();
        SetLayer(DlgCamLayer.UI_2D_Top);
    }

    /// <summary>
    /// Registered in OnSelectSkill; shows the hover for the selected cell's unlock cost item.
    /// </summary>
    private void ItemBtnOnClick()
    {
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        UIUtility.ShowIvtrItemHover(skill.SkillData.GetUnlockCostItemId(), DlgEquipHover.From.Other);
    }

    public void playUnlockSound()
    {
        UEUITools.PlayTween(gameObject, 3, true);
    }

    public void playLevelUpSound()
    {
        UEUITools.PlayTween(gameObject, 4, true);
    }

    private void RuneUpgradeItemBtnOnClick()
    {
        // Same as ItemBtnOnClick but for the upgrade cost item, whose id is cast to uint as in
        // OnSelectSkill.
        DlgSkillCell skill = _gridViewSkill.GetSelectedCell() as DlgSkillCell;
        UIUtility.ShowIvtrItemHover((uint)skill.SkillData.GetUpgradeCostItemId(), DlgEquipHover.From.Other);
    }
}
