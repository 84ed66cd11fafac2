/*
 * Shows the host's passive skills in a grid, fills a detail area for the selected skill, and sends
 * learn requests. OnInit takes the host user's passive skill manager and sets up a grid whose
 * cells are kept in mSkillCells. OnShow recaptures those cells, loads each one with the manager's
 * skill at the same index through UpdateShow, then selects the first cell. OnSelectSkill fills the
 * labels and chooses between the unlock button and the two upgrade buttons. Each button runs its
 * own checks before calling UEC2SCmd.CmdLearnSkill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DlgSkillPassive : DlgPanel
{
    /// <summary>
    /// Sets the number of cell slots; UpdateShow asks the manager for skill indices 0 through 9 by
    /// this count.
    /// </summary>
    public const int SKILL_CELL_COUNT = 10;

    public DlgSimpleGridView _gridViewSkill;

    public UILabel _desc;
    public UILabel _compDesc;
    public UILabel _name;
    public UILabel _lv;
    public DlgButton _upgradeBtn;
    public DlgButton _unlockSkillBtn;

    public UILabel _upgradeCostMoney;

    public UILabel _unlockLevel;

    
    /// <summary>
    /// Names the effect that PlayUpgradeEffect attaches over a cell; when this is empty, no effect
    /// is added.
    /// </summary>
    public string _effectPath;
    
    /// <summary>
    /// Holds the cells in the same order as the manager's skill list; they are stored by
    /// OnInitSkill and again in OnShow. This stays null if OnInit returned early.
    /// </summary>
    private DlgPassiveSkillCell[] mSkillCells;
    
    public DlgButton _contributeUpgradeBtn;
    public UILabel _contributeNum;
    
    /// <summary>
    /// This is null when no host user or manager existed at init. In that case UpdateShow,
    /// OnSelectSkill and OnUpgradeBtnClick return without doing anything.
    /// </summary>
    private UEPassiveSkillMan passiveSkillMan;
    
    public GameObject TipFullObj;
    
	[System.Serializable]
    public class BranchEffect 
	{
		public Color color;
		public string effetPathBig;
		public string effetPathSmall;
		public string effetPathLine;
	}
	
    public override void OnInit()
    {
        base.OnInit();

        // Without a host user or manager, the early returns skip all button wiring and the grid
        // setup.
        if(UEGlobal.GetHostUser() == null)
        {
            return;
        }
        passiveSkillMan = UEGlobal.GetHostUser().PassiveSkillMan;
        if (passiveSkillMan == null)
        {
            return;
        }

        if (_upgradeBtn != null)
        {
            _upgradeBtn.SetOnClickCallback(OnUpgradeBtnClick);
        }
        
        if(_contributeUpgradeBtn != null)
        {
            _contributeUpgradeBtn.SetOnClickCallback(OnContributeUpgradeBtnClick);
        }

        if (_unlockSkillBtn != null)
        {
            _unlockSkillBtn.SetOnClickCallback(OnUnlockBtnClick);
        }

        mSkillCells = new DlgPassiveSkillCell[SKILL_CELL_COUNT];
        if (_gridViewSkill != null)
        {
            _gridViewSkill.Init(OnInitSkill, OnSelectSkill);
            _gridViewSkill.UpdateView();
        }
    }

    /// <summary>
    /// Searches the slots one by one for a matching skill id. Slots without skill data are skipped,
    /// and no match returns null.
    /// </summary>
    public DlgPassiveSkillCell GetSkillCell(int skillId)
    {
        for (int i = 0; i < mSkillCells.Length; ++i)
        {
            if (mSkillCells[i].SkillData != null && mSkillCells[i].SkillData.GetSkillID() == skillId)
            {
                return mSkillCells[i];
            }
        }
        return null;
    }
    
    public void UpdateShow()
    {
        if (passiveSkillMan == null)
        {
            return;
        }
        
        if (mSkillCells != null)
        {
            for (int i = 0; i < mSkillCells.Length; ++i)
            {
                mSkillCells[i].Init(passiveSkillMan.GetSkillByIndex(i));
            }
        }
        
        if (_gridViewSkill != null)
        {
            _gridViewSkill.UpdateView();
        }
    }
    
    public void OnInitSkill(DlgGridCell cell, int index)
    {
        mSkillCells[index] = cell as DlgPassiveSkillCell;
    }

    void OnSelectSkill(DlgGridCell cell, int index)
    {
        DlgPassiveSkillCell skillCell = cell as DlgPassiveSkillCell;
        if (skillCell == null)
        {
            if (_desc != null)
            {
                _desc.text = "Error";
            }
            return;
        }
        UESkillPassive data = skillCell.SkillData;
        if (data == null)
        {
            return;
        }
        int skillID = data.GetSkillID();
        if (skillID <= 0)
        {
            return;
        }

        if (passiveSkillMan == null)
        {
            return;
        }

        // Costs are shown in red when the player cannot pay. Money is checked through the
        // treasure, and contribution is compared with GetHostUsingContribute, so a cost of 50
        // against 40 available is red.
        if (_upgradeCostMoney != null && UEGlobal.GetHostTreasure() != null)
        {
            _upgradeCostMoney.text = data.GetUpgradeCostMoney().ToString();
            _upgradeCostMoney.color = UEGlobal.GetHostTreasure().CheckMoney(data.GetUpgradeCostMoney(), false) ? Color.white : Color.red;
        }
        
        if (_contributeNum != null)
        {
            _contributeNum.text = data.GetUpgradeCostLeagueContribute().ToString();
            _contributeNum.color = data.GetUpgradeCostLeagueContribute() <= UEGlobal.GetHostUsingContribute() ? Color.white : Color.red;
        }

        string desc;
        string descComp;
        string name;
        string currLevel;
        string nextLevel;
        string maxLevel;
        data.GetDesc(out desc, out descComp, out name, out currLevel, out nextLevel, out maxLevel);
        if (_desc != null)
        {
            _desc.text = desc;
        }
        if (_compDesc != null)
        {
            _compDesc.text = descComp;
        }
        if (_name != null)
        {
            _name.text = name;
            UIUtility.AppendDebugID(_name, data.GetSkillID());
        }
        
        // TipFullObj is hidden first so a previous selection cannot leave it on. Below, it is
        // shown again only for an unlocked skill whose upgrade money cost is 0.
        if (TipFullObj != null)
        {
            TipFullObj.SetActive(false);
        }

        if (_lv != null)
        {
            _lv.text = UIUtility.GetLevelText(data.GetSkillLevel());
        }
        if (data.IsLocked())
        {
            if (_unlockLevel != null)
            {
                // When the unlock level exceeds the skill's max level limit, the message is
                // formatted with that unlock level. Otherwise a fixed unlock message is shown.
                if (data.GetUnlockLevel() > data.GetMaxLevelLimit())
                {
                    _unlockLevel.text = string.Format(UEGlobal.GetString("UNLOCK_PASSIVE_SKILL_LIMIT"), data.GetUnlockLevel().ToString()); 
                }
                else
                {
                    _unlockLevel.text = UEGlobal.GetString("UNLOCK_PASSIVE_SKILL"); 
                }
                
            }
            // A locked skill offers only the unlock button, while an unlocked skill offers both
            // upgrade buttons and hides unlock.
            if (_unlockSkillBtn != null)
            {
                _unlockSkillBtn.Show(true);
            }
            if (_upgradeBtn != null)
            {
                _upgradeBtn.Show(false);
            }
            if (_contributeUpgradeBtn != null)
            {
                _contributeUpgradeBtn.Show(false);
            }
        }
        else
        {
            // A zero money cost on the grid's currently selected unlocked skill is the only case
            // that shows TipFullObj.
            DlgPassiveSkillCell selectedCell = _gridViewSkill.GetSelectedCell() as DlgPassiveSkillCell;
            if(TipFullObj != null && selectedCell.SkillData != null && selectedCell.SkillData.GetUpgradeCostMoney() == 0)
            {
                TipFullObj.SetActive(true);
            }
            
            
            if (_unlockSkillBtn != null)
            {
                _unlockSkillBtn.Show(false);
            }
            if (_upgradeBtn != null)
            {
                _upgradeBtn.Show(true);
            }
            if(_contributeUpgradeBtn != null)
            {
                _contributeUpgradeBtn.Show(true);
            }
        }
    }
    
    /// <summary>
    /// The checks run in order: money, then player level, then max level limit, and the first
    /// failure stops the request. Passing all of them sends CmdLearnSkill with both flags false.
    /// </summary>
    void OnUpgradeBtnClick()
    {
        if (passiveSkillMan == null)
        {
            return;
        }
        
        DlgPassiveSkillCell skillCell = _gridViewSkill.GetSelectedCell() as DlgPassiveSkillCell;
        if (skillCell != null)
        {
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            UESkillPassive skillData = skillCell.SkillData;
            
            if (treasure == null || skillData == null)
            {
                return;
            }
            
            if (!treasure.CheckMoney(skillData.GetUpgradeCostMoney(), true))
            {
                return;
            }

            // The skill level must stay below the player level. A skill at level 19 with player
            // level 20 passes, but level 20 is refused with an error notice.
            if (skillData.GetSkillLevel() >= UEGlobal.GetHostPlayer().Level)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_ACHIVE_MAX_LIMIT"), DlgTipMan.MessageType.ERROR);   
                
                return;
            }
            
            // GetMaxLevelLimit is a separate cap. At or above it the request stops, and the notice
            // is sent with the SUCCES type rather than ERROR.
            if (skillData.GetMaxLevelLimit() <= skillData.GetSkillLevel())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("RELEATED_SKILL_LIMIT"), DlgTipMan.MessageType.SUCCES);   
                
                return;
            }

            UEC2SCmd.CmdLearnSkill(skillData.GetSkillID(), false, false);
        }
    }
    
    /// <summary>
    /// Runs the same level checks as OnUpgradeBtnClick but pays with league contribution instead of
    /// money. For example, a cost of 50 with 40 available is refused. A request that passes sets
    /// the third CmdLearnSkill flag to true.
    /// </summary>
    void OnContributeUpgradeBtnClick()
    {
        DlgPassiveSkillCell skillCell = _gridViewSkill.GetSelectedCell() as DlgPassiveSkillCell;
        if (skillCell != null && skillCell.SkillData != null)
        {
            UESkillPassive skillData = skillCell.SkillData;
            
            if (skillData == null)
            {
                return;
            }
            
            if (UEGlobal.GetHostUsingContribute() < skillCell.SkillData.GetUpgradeCostLeagueContribute())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_CONTRIBUTE_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);   
                return;
            }
            

            if (skillData.GetSkillLevel() >= UEGlobal.GetHostPlayer().Level)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_ACHIVE_MAX_LIMIT"), DlgTipMan.MessageType.ERROR);   
                
                return;
            }
            
            if(skillData.GetMaxLevelLimit() <= skillData.GetSkillLevel())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("RELEATED_SKILL_LIMIT"), DlgTipMan.MessageType.SUCCES);   
                
                return;
            }
            
            UEC2SCmd.CmdLearnSkill( skillData.GetSkillID(), false, true);
        }
    }

    /// <summary>
    /// Unlocking needs the prerequisite skill at the required level. If 5 is needed and the
    /// prerequisite is at 3, a notice formatted with 5 is shown and nothing is sent. Otherwise
    /// CmdLearnSkill goes out with the second flag true.
    /// </summary>
    void OnUnlockBtnClick()
    {
        DlgPassiveSkillCell skillCell = _gridViewSkill.GetSelectedCell() as DlgPassiveSkillCell;
        if (skillCell != null && skillCell.SkillData != null)
        {
            if (skillCell.SkillData.GetNeedPreSkillLevel() > skillCell.SkillData.GetPreSkillLevel())
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("NOT_ENOUGH_PREMISE_LEVEL"), skillCell.SkillData.GetNeedPreSkillLevel()), DlgTipMan.MessageType.SUCCES);   
                return;
            }

            UEC2SCmd.CmdLearnSkill(skillCell.SkillData.GetSkillID(), true, false);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Cells are recaptured from the grid before UpdateShow loads data into them. Selection
        // comes last so the select handler reads the new data.
        List<DlgGridCell> lst = _gridViewSkill.GetCellList();
        for (int i = 0; mSkillCells != null && i < lst.Count; ++i)
        {
            mSkillCells[i] = lst[i] as DlgPassiveSkillCell;
        }

        UpdateShow();
        
        if (_gridViewSkill != null)
        {
            _gridViewSkill.SelectCell(0, true);
        }
    }

    /// <summary>
    /// The effect is placed under the cell's EffectNode child. Nothing happens if no cell holds
    /// this skill id, if the node is absent, or if _effectPath is empty.
    /// </summary>
    public void PlayUpgradeEffect(int skillID)
    {
        

        DlgPassiveSkillCell cell = GetSkillCell(skillID);
        if (cell != null)
        {
            Transform trans = cell.transform.Find("EffectNode");
            if (trans != null && !string.IsNullOrEmpty(_effectPath))
            {
                UEGlobal.AddUIEffect(_effectPath, trans, null);

            }
        }
    }
    
    public void playUnlockSound()
    {
        UEUITools.PlayTween(gameObject, 3, true);
    }
    
    public void playLevelUpSound()
    {
        UEUITools.PlayTween(gameObject, 4, true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The cell references are dropped on destroy; UpdateShow checks the array for null before
        // using it.
        mSkillCells = null;
    }
}
