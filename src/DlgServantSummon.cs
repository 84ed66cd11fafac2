/*
 * Lets the player summon servants from the list of activated ones into the summon slots shown by
 * DlgServantSummonSlot, with a sort-tab panel and a flying-cell animation. Sort tabs are numbered
 * from 0, while the SORT_TYPE values used here start at 1, so index and type differ by one in each
 * direction. UpdateView rereads the activated servants, rebuilds the list, refreshes the slot
 * dialog and syncs the sort label and the selected tab. Summoning goes through OnSelectItemCell,
 * which sends the request and then calls PlayTweenCell. The animation's fade-finished callback
 * hides the flying cell again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgServantSummon : DlgPanel
{
	public DlgScrollView AllItemsView;
	public DlgButton FightBtn;
	public DlgContainer SortViewRoot;
	public DlgTabView SortView;
	public UILabel SortTypeLabel;//当前分类显示
	public DlgServantCell TweenCell;
	public float TweenAlphaTime = 0.2f;//过后会消失
	public float TweenPosTime = 1f;
	private string[] mTabNames;
	private List<UEHostServant.ServantItem> mServantItems;

	public override void OnInit()
	{
		base.OnInit();

        if (FightBtn != null)
        {
            FightBtn.SetOnClickCallback(FightBtnOnClick);
        }

		// The five tab names are read from string keys SERVANT_SORT_TAB1 to SERVANT_SORT_TAB5,
		// matching SORT_TYPE values 1 to 5.
		mTabNames = new string[5];
		for (int i = 0; i < mTabNames.Length; ++i)
		{
			mTabNames[i] = UEGlobal.GetString("SERVANT_SORT_TAB" + (i + 1));
		}
		if (SortView != null)
		{
            SortView.Init(mTabNames, new DlgGridViewBase.DelegateCellEvent(OnSelectTabSort));//tab select
			SortView.UpdateView(-1);
		}
		if (SortViewRoot != null)
			SortViewRoot.Hide();
		UEHostServant hostServant = UEGlobal.GetHostServant();
		if (hostServant == null) return;

		// Sorts by the current type before the first UpdateView. The flying cell starts hidden so
		// that PlayTweenCell will accept a move.
		hostServant.SortItemList(GetCurSortType(), false);
		UpdateView();
		if (TweenCell != null)
			TweenCell.Hide();
	}

	public void UpdateView()
	{
		UEHostServant servants = UEGlobal.GetHostServant();
		if (servants == null)
			return;
		mServantItems = servants.GetActivedServants();
		if (mServantItems != null && AllItemsView != null)
		{
            AllItemsView.Init(mServantItems.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateItemCell), new DlgGridViewBase.DelegateCellEvent(OnSelectItemCell));
			AllItemsView.UpdateView(-1);
		}

		var fightDlg = GetDialog<DlgServantSummonSlot>();
		if (fightDlg != null)
		{
			fightDlg.UpdateView();
		}

		//更新排序显示
		if (SortTypeLabel != null)
		{
			// Example: a type value of 3 selects tab and label index 2. Values outside 1 to 5
			// leave the label unchanged.
			int sortTabIndex = (int)GetCurSortType() - 1;
			if (mTabNames != null && sortTabIndex >= 0 && sortTabIndex < mTabNames.Length)
				SortTypeLabel.text = mTabNames[sortTabIndex];
		}
		if (SortView != null)
		{
			SortView.SelectCell((int)GetCurSortType() - 1, false);
		}
	}

	UEServantDef.SORT_TYPE GetCurSortType()
	{
		UEHostServant host = UEGlobal.GetHostServant();
		if (host == null)
			return UEServantDef.SORT_TYPE.SORT_BY_STAR;
		// Default and null sort types are shown as sort-by-star, and so is the case without a
		// host.
		if (host.CurSortType == UEServantDef.SORT_TYPE.SORT_BY_DEFAULT || host.CurSortType == UEServantDef.SORT_TYPE.SORT_NULL)
			return UEServantDef.SORT_TYPE.SORT_BY_STAR;
		return host.CurSortType;
	}
	void OnSelectTabSort(DlgGridCell cell, int index)
    {
        UEHostServant host = UEGlobal.GetHostServant();
        if (host == null) return;
        // Tab index 0 becomes sort type 1. The chosen type is handed to AutoSummonServant before
        // the view is rebuilt.
        UEServantDef.SORT_TYPE type = (UEServantDef.SORT_TYPE)(index + 1);
        host.AutoSummonServant(type);
        UpdateView();
    }

    void OnCreateItemCell(DlgGridCell cell, int index)
    {
        DlgServantCollectionCell itemCell = cell as DlgServantCollectionCell;
        if (itemCell != null)
        {
            itemCell.Init(mServantItems[index], false);
            itemCell.ShowCanSummon(true);
        }
    }

    void OnSelectItemCell(DlgGridCell cell, int index)
    {
        UEHostServant host = UEGlobal.GetHostServant();
        if (host == null) return;
        DlgServantCollectionCell itemCell = cell as DlgServantCollectionCell;
        if (itemCell != null && itemCell.Item != null && itemCell.Item.BaseConf != null && itemCell.CanSummon())
        {
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if (coolTimeMan == null) return;

            // Summoning is blocked while cool time 8 is missing or still above zero.
            UEHostCoolTime.CoolTime sumCoolTime = coolTimeMan.GetCoolTime(8);
            if (sumCoolTime == null || sumCoolTime.CurTime > 0) return;

            host.RequestSummonServant(itemCell.Item.BaseConf.id);
            // Animates from the tapped list index to the slot index that GetFreeSummonSlot reports
            // after the request.
            PlayTweenCell(index, host.GetFreeSummonSlot(), true);
        }
    }

    void FightBtnOnClick()
    {
        if (AllItemsView != null)
        {
            SortViewRoot.ToggleShow();
            if (SortViewRoot.IsShow())
            {
                UEUITools.PlayTween(SortViewRoot.gameObject, 1, true, false);
            } 
        }
    }
    /// <summary>
    /// isSummon chooses the direction. True flies from list cell fromIndex to slot toIndex; false
    /// flies from slot fromIndex back to list cell toIndex. A missing cell, a missing slot dialog
    /// or an animation already running cancels the move.
    /// </summary>
    public void PlayTweenCell(int fromIndex, int toIndex, bool isSummon)
	{
		if (TweenCell != null && TweenCell.IsShow())
			return;//禁止连续移动
		var fightDlg = GetDialog<DlgServantSummonSlot>();
		if (AllItemsView == null || fightDlg == null || fightDlg.ServantFightView == null)
			return;
		DlgServantCell fromCell;
		DlgServantCell toCell;
		if (isSummon)
		{
			fromCell = AllItemsView.GetCell(fromIndex) as DlgServantCell;
			toCell = fightDlg.ServantFightView.GetCell(toIndex) as DlgServantCell;
		}
		else
		{
			toCell = AllItemsView.GetCell(toIndex) as DlgServantCell;
			fromCell = fightDlg.ServantFightView.GetCell(fromIndex) as DlgServantCell;
		}
		if (fromCell == null || toCell == null)
			return;
		if (TweenCell != null)
		{
			TweenCell.Init(fromCell.Item, false);
			TweenCell.Show();
			StartToChange(TweenCell.transform, fromCell.GetCenterPos(), toCell.GetCenterPos());
		}		
	}

	public void StartToChange(Transform trans, Vector3 from, Vector3 to)
	{
		// Both animations reuse or add components on the flying cell and are reset first. The fade
		// runs reversed over TweenAlphaTime and calls OnChangeStoped when done. With the default
		// times, the cell is hidden after 0.2 s, before the 1 s move ends. The fade time, not the
		// move time, therefore decides when a new move is accepted.
		UIChangeAlpha alphaAnimation = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(trans.gameObject);
		alphaAnimation.Reset();
		alphaAnimation.target = trans;
		alphaAnimation.totalTime = TweenAlphaTime;
		alphaAnimation.delay = 0.0f;
		alphaAnimation.changeDirection = UIChangeBase.ChangeDirection.Reverse;
		alphaAnimation.eventReceiver = this.gameObject;
		alphaAnimation.callWhenFinished = "OnChangeStoped";
		alphaAnimation.StartToChange();
		//改变位置
		UIChangePosition changePositionChanging = UEMonoTools.GetOrAddComponent<UIChangePosition>(trans.gameObject);
		changePositionChanging.Reset();
		// Positions are world positions, taken from each cell's GetCenterPos.
		changePositionChanging.isLocal = false;
		changePositionChanging.fromPostion = from;
		changePositionChanging.toPostion = to;
		changePositionChanging.target = trans;
		changePositionChanging.totalTime = TweenPosTime;
		changePositionChanging.delay = 0.0f;
		changePositionChanging.changeDirection = UIChangeBase.ChangeDirection.Forward;
		changePositionChanging.StartToChange();
	}
	/// <summary>
	/// 需要总datas转换到目前list的cells，恢复选择状态
	/// </summary>
	public override DlgCellBase GetCellByID(uint id)
	{
		if (AllItemsView != null)
		{
			// Scans only the cells currently built in the list and returns the first whose servant
			// id equals id, or null.
			List<DlgGridCell> cells = AllItemsView.GetCellList();
			for (int i = 0; i < cells.Count; ++i)
			{
				if (cells[i] != null)
				{
					DlgServantCollectionCell serCell = cells[i] as DlgServantCollectionCell;
					if (serCell != null && serCell.Item != null && serCell.Item.GetID() == id)
					{
						return serCell;
					}
				}
			}
		}
		return null;
	}
	void OnChangeStoped()
	{
		if (TweenCell != null)
			TweenCell.Hide();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		mServantItems = null;
	}
}
