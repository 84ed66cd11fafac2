/*
 * Hosts four equipment tabs. OnPostInit loads the tab captions from string keys, builds a
 * four-slot array of child panels and selects tab 0. Each tab selection goes through OnSelectTab
 * to ShowChild, which closes every other child and opens the chosen tab's dialog into its slot.
 * Tick refreshes the money label every frame and switches the add-money and help buttons by tab.
 * Close closes the children, and OnDestroy drops the array.
 */
using UnityEngine;

// 装备主界面
public class DlgEquipMain : DlgPanel
{
	public const int TAB_COUNT = 4;
	
	public DlgTabView _gridViewTab;

    public UILabel LabelMoney;
    public DlgButton ButtonMoneyAdd;
	public DlgButton HelpBtn;
	//  选项卡中每个子tab的面板；
	private DlgPanel[]	_childDlgs;

	private int _curTabIndex { get; set; }

	public enum ChildPanelEnum
	{
		equip = 0,
		reinfore = 1,
		forge = 2,		
		gem = 3,		
	}

	public override void OnPostInit()
	{			
		base.OnPostInit();
        if (ButtonMoneyAdd != null)
        {
            ButtonMoneyAdd.SetOnClickCallback(new DlgButton.ButtonDelegate(MoneyAddOnClick));
        }
		
		string[] tabTxts = new string[TAB_COUNT];
		for(int i = 0; i < tabTxts.Length; i++)
		{
			tabTxts[i] = UEGlobal.GetString ("EQUIP_TAB"+(i+1));
		}

		// The array must exist before Init registers OnSelectTab, because OnSelectTab ignores
		// selections while the array is null.
		_childDlgs = new DlgPanel[TAB_COUNT];
		_gridViewTab.Init(tabTxts, OnSelectTab);
		_gridViewTab.UpdateView(0);

		if (HelpBtn != null) {

			HelpBtn.SetOnClickCallback(HelpBtnHandler);
		}
	}

    public override void OnShow()
    {
        base.OnShow();
        DisplayMoney();
    }

	public override void OperateCall(string str)
	{	
		base.OperateCall(str);
		// int.Parse throws on non-numeric text. Numbers outside 0..3 are ignored, so "2" selects
		// the forge tab and "4" does nothing.
		int param = int.Parse(str);

        if (param < 0 || param >= TAB_COUNT)
        {
            return;
        }

        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell(param);
        }
	}

	protected override void Tick()
	{
		base.Tick();

        DisplayMoney();

		if (_gridViewTab != null)
		{
            if (ButtonMoneyAdd != null)
            {
                // The two buttons never show together: on tab 0 only help is visible, and on any
                // other tab only add-money is.
                ButtonMoneyAdd.Show(_gridViewTab.CurSelectlIndex != 0);
            }

			if (HelpBtn != null) {

				HelpBtn.Show(_gridViewTab.CurSelectlIndex == 0);
			}
		}
	}

    public void DisplayMoney()
    {
        if (LabelMoney != null && UEGlobal.GetHostTreasure() != null)
        {
            LabelMoney.text = UEGlobal.GetHostTreasure().GetMoneyStr();
        }
    }

    private void MoneyAddOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

	public void OnSelectTab(DlgGridCell item, int index)
	{
		if (_childDlgs == null)
		{
			return;
		}

		ShowChild((ChildPanelEnum)index);
	}

	/// <summary>
	/// Enum values serve as both tab index and array index, so their order has to match the
	/// captions loaded from EQUIP_TAB1..EQUIP_TAB4.
	/// </summary>
	private void ShowChild(ChildPanelEnum childType)
	{
		int tabIndex = (int)childType;
		for (int i = 0; i < TAB_COUNT; i++)
		{
			if (i != tabIndex && _childDlgs[i] != null)
			{
				_childDlgs[i].Close();
			}
		}

		if (childType == ChildPanelEnum.equip)
		{
			_childDlgs[tabIndex] = UEGlobal.GetUIMan().OpenDialog<DlgEquip>(false);
		}
		else if (childType == ChildPanelEnum.reinfore)
		{
			_childDlgs[tabIndex] = UEGlobal.GetUIMan().OpenDialog<DlgEquipReinforce>(false);
		}
		else if (childType == ChildPanelEnum.gem)
		{
			_childDlgs[tabIndex] = UEGlobal.GetUIMan().OpenDialog<DlgGemMain>(false);
		}
		else if (childType == ChildPanelEnum.forge)
		{
			_childDlgs[tabIndex] = UEGlobal.GetUIMan().OpenDialog<DlgEquipForge>(false);
		}
	}

	public DlgPanel OpenChild(ChildPanelEnum childType)
	{
		// The returned panel is whatever ShowChild last stored in that slot when a selection
		// reached OnSelectTab.
		_gridViewTab.SelectCell((int)childType, true);
		return _childDlgs[(int)childType];
	}

	public override void Close()
	{
		base.Close();
		for (int i = 0; i < TAB_COUNT; i++)
		{
			if (_childDlgs[i] != null)
			{
				_childDlgs[i].Close();
			}
		}
	}

	public DlgGridCell GetTabCell(ChildPanelEnum type)
	{
		if (_gridViewTab != null)
		{
			return _gridViewTab.GetCell((int)type);
		}
		return null;
	}

	private void HelpBtnHandler()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgEquipHelp>(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		_childDlgs = null;
	}
}
