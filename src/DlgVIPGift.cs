/*
 * Lists VIP level gifts in a scroll view, with a state for each level. UpDateUI reads the host's
 * VIP info and config, marks each level from 1 upward as received, available or not yet reached,
 * and fills the view. OnCreateScrollCell passes each row its gift ID and state. UpDateUI also
 * records the first unreceived level and sets a flag, and Tick performs the scroll on a later
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public  class DlgVIPGift : DlgPanel
{
    public enum CellState
    {
        State_Todo,
        State_Buy,
        State_Done
    }

    public DlgScrollView ScrollView;

    private UEHostVip mVip;
    private List<int> mGiftID = new List<int>();
    private List<CellState> mGiftState = new List<CellState>();
    private int mScrollToIndex;

    public override void OnInit()
    {
        base.OnInit();
        UpDateUI();
    }

    public void UpDateUI()
    {
        UEHostUser user = UEGlobal.GetHostUser();

        if (user == null)
        {
            return;
        }

        mVip = user.VipInfo;
        if (mVip == null)
        {
            return;
        }

        VIP_CONFIG vip_config = UEDataUtil.GetVipConfig();
        if (vip_config == null)
        {
            return;
        }

        mGiftState.Clear();
        for (int i = 1; i < vip_config.level_conf.Length; i++)
        {
            if ((mVip.VipGiftReceived & (1 << i)) > 0)
            {
                mGiftState.Add(CellState.State_Done);
            }
            else
            {
                if (i > mVip.VipLevel)
                {
                    mGiftState.Add(CellState.State_Todo);
                }
                else
                {
                    mGiftState.Add(CellState.State_Buy);
                }
            }
        }

        mGiftID.Clear();
        for (int i = 1; i < vip_config.level_conf.Length; i++)
        {
            mGiftID.Add(vip_config.level_conf[i].award_content_id);
        }

        if (ScrollView != null)
        {
            ScrollView.Clear();
            // Below VIP 15 the view is initialised with 15 cells. From 15 upward it gets one cell
            // per configured level above 0.
            if (mVip.VipLevel < 15)
            {
                ScrollView.Init(15, OnCreateScrollCell);
            }
            else
            {
                ScrollView.Init(vip_config.level_conf.Length - 1, OnCreateScrollCell);
            }

            ScrollView.UpdateView();
            // GetIndexForBuy returns a level number, so subtracting 1 gives the row index. It
            // returns -1 when every level's bit is set, and then no scroll is requested.
            if (GetIndexForBuy() > 0)
            {
                mScrollToIndex = GetIndexForBuy() - 1;
                ScrollView._scrollTo = true;
            }

        }
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgVipGiftCell cell = item.GetComponent<DlgVipGiftCell>();
        if (cell != null)
        {
            cell.Init(mGiftID[index], index, mGiftState[index]);
        }
    }

    private int GetIndexForBuy()
    {
        int index = -1;
        VIP_CONFIG vip_config = UEDataUtil.GetVipConfig();
        if (vip_config == null)
        {
            return index;
        }

        UEHostUser user = UEGlobal.GetHostUser();
        if (user == null)
        {
            return index;
        }

        mVip = user.VipInfo;
        if (mVip == null)
        {
            return index;
        }

        for (int i = 1; i < vip_config.level_conf.Length; i++)
        {
            if ((mVip.VipGiftReceived & (1 << i)) == 0)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    protected override void Tick()
    {
        base.Tick();

        if (ScrollView != null && ScrollView._scrollTo)
        {
            // The scroll is deferred to Tick, and the flag is cleared so it happens only once per
            // request.
            ScrollView.ScrollToCell(mScrollToIndex);
            ScrollView._scrollTo = false;
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mGiftID = null;
        mGiftState = null;
    }
}
