/*
 * A tab host for observing another player, with one tab whose child panel is DlgObserve.
 * OnPostInit shows fatigue, allocates one slot per tab and starts the tab view on tab 0.
 * OnSelectTab closes the other tabs' children and opens the chosen one. OnClose releases the
 * observe manager's data and closes every open child.
 */
using UnityEngine;
using System;

class DlgObserveMain : DlgPanel {
	public const int TAB_COUNT = 1;
	
	public enum ChildPanelEnum
	{
		equip,
	};
	
	public DlgTabView _gridViewTab;
	public UILabel _fatigue;
	
	private DlgPanel[] _childDlgs;
	public long mElsePlayerID;
	
	public override void OnPostInit()
	{
		base.OnPostInit();

		setFatigue ();
		mElsePlayerID = UEObserveMan.Get().ObservePlayerId;

		string[] tabStr = new string[TAB_COUNT];
		for (int i = 0; i < tabStr.Length; ++i)
		{
			tabStr[i] = UEGlobal.GetString("EQUIP_TAB" + (i + 1));
		}
		_childDlgs = new DlgPanel[TAB_COUNT];
		
		_gridViewTab.Init(tabStr, OnSelectTab);
		_gridViewTab.UpdateView(0);
		
	}
	
	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OperateCall(String str)
	{
		base.OperateCall(str);
		
		// Int32.Parse throws on non-numeric text; numbers outside 0 to TAB_COUNT - 1 are ignored.
		int index = Int32.Parse(str);
		if (index < 0 || index >= TAB_COUNT)
		{
			return;
		}

		if (_gridViewTab != null)
		{
			_gridViewTab.SelectCell(index, true);
		}
	}

    protected override void Tick()
    {
        base.Tick();
    }

	public void OnSelectTab(DlgGridCell item, int index)
	{
		// Ignores selections made before OnPostInit has allocated the child array.
		if (_childDlgs == null)
		{
			return;
		}
		
		ShowChild((ChildPanelEnum)index);
	}
	
	private void ShowChild(ChildPanelEnum childType)
	{
		int index = (int)childType;
		
		for (int i = 0; i < TAB_COUNT; ++i)
		{
			if (i != index && _childDlgs[i] != null)
			{
				_childDlgs[i].Close();
			}
		}
		
		if (index == 0)
		{
			_childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgObserve>(false);
		}
	}

	public DlgPanel OpenChild(ChildPanelEnum childType)
	{
		_gridViewTab.UpdateView((int)childType);
		// Returns null if selecting the tab did not open a child panel.
		return _childDlgs[(int)childType];
	}

	public override void OnClose() 
	{
		UEObserveMan.Get().Release();
		
		for (int i = 0; i < TAB_COUNT; ++i)
		{
			if (_childDlgs[i] != null)
			{
				_childDlgs[i].Close();
			}
		}
		
		base.OnClose();
	}

	public void setFatigue()
	{
		// The cast to int drops any fraction before display.
		_fatigue.text = ((int)UEObserveMan.Get().fatigue).ToString();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		_childDlgs = null;
	}

	private int _curTabIndex
	{
		get;
		set;
	}
}
