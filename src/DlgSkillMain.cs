/*
 * Runs the skill screen as a three-tab panel. Each tab shows one child dialog (active, passive or
 * blood skills) and hides the other two. Setup opens the active dialog, wires the buttons and
 * selects tab 0, and OnSelectTab then decides which child and which extra buttons are visible.
 * Tick keeps the money and contribution labels current. Hiding or closing this panel hides or
 * closes all three children too, and OperateCall lets outside code jump to a tab by passing its
 * index as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgSkillMain : DlgPanel
{
    public const int ADVENTURE_LEVEL_DIVIDE = 3;

    public DlgSimpleTabView _gridViewTab;
    public UILabel _moneyLabel;

    public DlgButton _goldButton;
    public DlgButton HelpBtn;

    public UILabel _leagueContributeNum;
    public DlgButton LeagueContributeBtn;
    
    public DlgButton ChangeBranchBtn;
    
    /// <summary>
    /// Holds the last money value written to the label. Starting at -1 forces the first Tick to
    /// write the label for any balance other than -1.
    /// </summary>
    private long mPreMoney = -1;
    
    public override void OnPostInit()
    {
        base.OnPostInit();
        UEGlobal.GetUIMan().OpenDialog<DlgSkillActive>(false);
        UEGlobal.GetUIMan().HideDialog<DlgSkillPassive>();

        if (_goldButton != null)
        {
            _goldButton.SetOnClickCallback(new DlgButton.ButtonDelegate(OnGoldBtnClick));
        }
        _gridViewTab.Init(OnSelectTab);

        List<DlgGridCell> list = _gridViewTab.GetCellList();
        _gridViewTab.SelectCell(0, true);

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }
        
        if (LeagueContributeBtn != null)
        {
            LeagueContributeBtn.SetOnClickCallback(LeagueContributeBtnOnClick);
        }
        
        if (null != ChangeBranchBtn)
        {
            ChangeBranchBtn.SetOnClickCallback(ChangeBranchBtnOnClick);
        }
    }
    
    /// <summary>
    /// Index 0 is the active tab, 1 the passive tab and 2 the blood tab; any other index changes
    /// nothing. The contribution button appears only on tabs 1 and 2. The branch button appears
    /// only on tab 0, and only when UEGlobal.CanChangeBranch returns true.
    /// </summary>
    void OnSelectTab(DlgGridCell item, int index)
    {
        DlgTabCell cell = item as DlgTabCell;
        if (index == 0)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgSkillActive>(false);
            UEGlobal.GetUIMan().HideDialog<DlgSkillBlood>();
            LeagueContributeBtn.Show(false);
            UEGlobal.GetUIMan().HideDialog<DlgSkillPassive>();
            
            if (null != ChangeBranchBtn)
            {
                ChangeBranchBtn.Show(UEGlobal.CanChangeBranch());
            }
        }
        else if (index == 1)
        {
            UEGlobal.GetUIMan().HideDialog<DlgSkillActive>();
            UEGlobal.GetUIMan().HideDialog<DlgSkillBlood>();
            LeagueContributeBtn.Show(true);
            UEGlobal.GetUIMan().OpenDialog<DlgSkillPassive>(false);
            
            if (null != ChangeBranchBtn)
            {
                ChangeBranchBtn.Show(false);
            }
        }
        else if (index == 2)
        {
            UEGlobal.GetUIMan().HideDialog<DlgSkillActive>();
            UEGlobal.GetUIMan().HideDialog<DlgSkillPassive>();
            LeagueContributeBtn.Show(true);
            UEGlobal.GetUIMan().OpenDialog<DlgSkillBlood>(false);
            
            if (null != ChangeBranchBtn)
            {
                ChangeBranchBtn.Show(false);
            }
        }
    }
    
    protected override void Tick()
    {
        base.Tick();

        UEHostPlayer p = UEGlobal.GetHostPlayer();
        UEHostTreasure t = UEGlobal.GetHostTreasure();
        if (p == null || t == null)
            return;

        // The money text is rebuilt only when the balance has changed, so a balance that stays at
        // 500 across frames skips GetMoneyStr. The contribution label below is rewritten every
        // frame regardless.
        if (mPreMoney != t.Money)
        {
            mPreMoney = t.Money;

            if (_moneyLabel != null)
            {
                _moneyLabel.text = t.GetMoneyStr();
            }
        }
        
        if (_leagueContributeNum != null)
        {
            _leagueContributeNum.text = UEGlobal.GetHostUsingContribute().ToString();
        }
    }
    
    /// <summary>
    /// Each tab getter returns the grid cell at the same fixed index OnSelectTab uses, or null when
    /// no tab view is assigned.
    /// </summary>
    public DlgGridCell GetActiveSkillTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(0);
        }
        return null;
    }
    
    public DlgGridCell GetPassiveSkillTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(1);
        }
        return null;
    }
    
    public DlgGridCell GetBloodSkillTab()
    {
        if (_gridViewTab != null)
        {
            return _gridViewTab.GetCell(2);
        }
        return null;
    }
    
    public void OnGoldBtnClick()
    {
        Close();
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }
    
    /// <summary>
    /// The children are opened as separate dialogs through the UI manager, so each one is hidden
    /// here alongside this panel. OnClose does the same with CloseDialog.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        UEGlobal.GetUIMan().HideDialog<DlgSkillActive>();
        UEGlobal.GetUIMan().HideDialog<DlgSkillPassive>();
        UEGlobal.GetUIMan().HideDialog<DlgSkillBlood>();
    }

    public override void OnClose()
    {
        base.OnClose();
        UEGlobal.GetUIMan().CloseDialog<DlgSkillActive>();
        UEGlobal.GetUIMan().CloseDialog<DlgSkillPassive>();
        UEGlobal.GetUIMan().CloseDialog<DlgSkillBlood>();
    }
    
    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSkillHelp>(false);
    }
    
    private void LeagueContributeBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueHelp>(false);
    }
    
    private void ChangeBranchBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSwitchProf>(false);
    }
    
    /// <summary>
    /// The text is read as a tab index, so "2" selects the blood tab. Text that is not a number
    /// leaves tabIndex at 0, which selects the active tab.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (string.IsNullOrEmpty(str) || _gridViewTab == null)
        {
            return;
        }
        int tabIndex = 0;
        int.TryParse(str, out tabIndex);
        _gridViewTab.SelectCell(tabIndex, true);
    }
}
