/*
 * Shows one skin's unlock options and its activation state, and keeps both current while the panel
 * is open. Init reads the skin config for a template id, sets up the gender tabs, and builds one
 * DlgSkinFashionCell per unlock duration the config prices. Tick calls upDataView about every half
 * second. upDataView rereads the unlock state, passes the forever-unlock flag to every cell, and
 * switches the activate button and the locked, timed and permanent roots. mTid, mBaseData and
 * mUnLockTypes are set by Init and read by the cell callback, the refresh and the activate button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class DlgSkinFashion : DlgChild
{
    public UILabel NameLabel;
    public DlgGridView ItemGridView;
    public GameObject TimeUnlockRoot;
    public UILabel TimeLabel;
    public GameObject UnLockRoot;
    public GameObject InLockRoot;
    public GameObject InActiveRoot;
    public DlgButton ActiveBtn;

    public DlgSimpleTabView _genderTabView;

    /// <summary>
    /// Config of the skin being shown; upDataView does nothing while it is null.
    /// </summary>
    private SKIN_CONFIG mBaseData = null;
    /// <summary>
    /// Milliseconds since the last refresh; Tick adds to it and resets it.
    /// </summary>
    private UECounter mCntFreshInfo = null;

    /// <summary>
    /// Cached forever-unlock and any-unlock flags. upDataView refreshes them on each pass, so
    /// ActiveBtnOnClick sees state at most about 500 ms old.
    /// </summary>
    private bool mIsUnlockfover = false;
    private bool mIsUnlock = false;

    private UInt32 mTid = 0;

    /// <summary>
    /// Unlock durations that have a positive item cost, in grid-cell order.
    /// </summary>
    private List<UEHostUserSkin.UNLOCK_TIME_LIMIT> mUnLockTypes = null;

    public override void OnInit()
    {
        base.OnInit();

        // The counter starts at zero here, so the first timed refresh comes after about 500 ms of
        // ticks.
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.Reset(false);

        if (_genderTabView != null)
        {
            _genderTabView.Init(OnCellSelected);
        }

        if (ActiveBtn != null)
        {
            ActiveBtn.SetOnClickCallback(ActiveBtnOnClick);
        }
    }

    /// <summary>
    /// Returns early without touching mTid or the grid if the user-skin service or the config is
    /// missing, so an earlier skin's state stays in place.
    /// </summary>
    public void Init(UInt32 tid)
    {
        var userSkin = UEGlobal.GetUserSkin();
        if (userSkin == null)
        {
            return;
        }

        mBaseData = userSkin.GetConfig(tid);

        mIsUnlockfover = userSkin.IsSkinUnlockFover(tid);
        mIsUnlock = UEGlobal.GetUserSkin().IsSkinUnlock(tid);

        if (mBaseData == null)
        {
            return;
        }

        if (NameLabel != null)
        {
            NameLabel.text = mBaseData.name;
        }

        // mTid is only assigned once the config is known to exist.
        mTid = tid;

        if (_genderTabView != null)
        {
            _genderTabView.UpdateView(-1);

            // 隐藏无法选择的性别Tab
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if (hostPlayer != null)
            {
                if (UEPlayerUtil.GetProfGenderOpenState(hostPlayer.Profession,0) != ProfGenderOpenState.OPEN)
                {
                    var cell = _genderTabView.GetCell(0);
                    if (cell != null)
                    {
                        cell.Hide();
                    }
                }
                if (UEPlayerUtil.GetProfGenderOpenState(hostPlayer.Profession,1)!= ProfGenderOpenState.OPEN)
                {
                    var cell = _genderTabView.GetCell(1);
                    if (cell != null)
                    {
                        cell.Hide();
                    }
                }
            }

            // With no tab chosen yet, the host's own gender is selected. Otherwise the current tab
            // is selected again with NotSelectIfIndexSame switched off for that one call and then
            // restored.
            if (_genderTabView.CurSelectlIndex < 0)
            {
                int genderSle = 0;
                if (hostPlayer != null)
                {
                    genderSle = UEGlobal.GetHostPlayer().Gender;
                }
                _genderTabView.SelectCell(genderSle, true);
            }
            else
            {
                _genderTabView.NotSelectIfIndexSame = false;
                _genderTabView.SelectCell(_genderTabView.CurSelectlIndex, true);
                _genderTabView.NotSelectIfIndexSame = true;
            }
        }

        // One entry per duration with a positive item count, always in the order seven, thirty,
        // forever. Example: costs 0, 2 and 5 give [THIRTY, FOREVER], so the grid gets 2 cells and
        // cell 0 is the thirty-day option.
        mUnLockTypes = new List<UEHostUserSkin.UNLOCK_TIME_LIMIT>();
        {
            if (mBaseData.unlock_item_num_seven > 0)
            {
                mUnLockTypes.Add(UEHostUserSkin.UNLOCK_TIME_LIMIT.SEVEN);
            }
            if (mBaseData.unlock_item_num_thirty > 0)
            {
                mUnLockTypes.Add(UEHostUserSkin.UNLOCK_TIME_LIMIT.THIRTY);
            }
            if (mBaseData.unlock_item_num_forever > 0)
            {
                mUnLockTypes.Add(UEHostUserSkin.UNLOCK_TIME_LIMIT.FOREVER);
            }
        }

        if (ItemGridView != null)
        {
            ItemGridView.Init(mUnLockTypes.Count, ItemCellCreate);
            ItemGridView.UpdateView();
        }

        upDataView();
    }

    /// <summary>
    /// Grid callback: binds the cell at index to the duration at the same position in mUnLockTypes.
    /// The bound check keeps indices past the list from being used.
    /// </summary>
    private void ItemCellCreate(DlgGridCell cell, int index)
    {
        DlgSkinFashionCell itemCell = cell as DlgSkinFashionCell;
        if (itemCell != null && index < mUnLockTypes.Count)
        {
            itemCell.SetInit(mTid, mBaseData, mUnLockTypes[index]);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCntFreshInfo != null)
        {
            // Frame time goes from seconds to whole milliseconds. At 60 fps each frame adds 16, so
            // the counter first exceeds 500 on the 32nd frame (512).
            int deltaTime = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)deltaTime);
            if (mCntFreshInfo.counter > 500)
            {
                upDataView();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    /// <summary>
    /// True when the host player currently wears this config's skin id.
    /// </summary>
    private bool isSkinActive()
    {
        var hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (hostPlayer.SkinID == mBaseData.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Needs the normal pack, the user-skin service, the config and the host player. If any of them
    /// is missing, nothing is updated.
    /// </summary>
    public void upDataView()
    {
        var hostInv = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        var userSkin = UEGlobal.GetUserSkin();
        var hostPlayer = UEGlobal.GetHostPlayer();

        if (userSkin == null || hostInv == null || mBaseData == null || hostPlayer == null)
        {
            return;
        }

        // Refresh IsUnlock
        mIsUnlock = UEGlobal.GetUserSkin().IsSkinUnlock(mTid);
        mIsUnlockfover = userSkin.IsSkinUnlockFover(mTid);
        if (ItemGridView != null)
        {
            // Each cell recounts the items it needs and switches its own label and button.
            for (int i = 0; i < ItemGridView.GetCellCount(); i++)
            {
                DlgSkinFashionCell cell = ItemGridView.GetCell(i) as DlgSkinFashionCell;
                if (cell != null)
                {
                    cell.Refresh(mIsUnlockfover);
                }
            }
        }

        // Three display states: unlocked and worn (worn marker shown, button hidden), unlocked but
        // not worn (button enabled), and locked (button shown but grayed).
        if ((UEGlobal.GetUserSkin().IsSkinUnlock(mTid)))
        {
            if (hostPlayer.SkinID == mBaseData.id)
            {
                if (InActiveRoot != null)
                {
                    InActiveRoot.SetActive(true);
                }
                if (ActiveBtn != null)
                {
                    ActiveBtn.Show(false);
                }
            }
            else
            {
                if (InActiveRoot != null)
                {
                    InActiveRoot.SetActive(false);
                }
                if (ActiveBtn != null)
                {
                    ActiveBtn.Show(true);
                    ActiveBtn.SetGray(false);
                }
            }

            if (InLockRoot != null)
            {
                InLockRoot.SetActive(false);
            }

            if (mIsUnlockfover)
            {
                if (TimeUnlockRoot != null)
                {
                    TimeUnlockRoot.SetActive(false);
                }
                if (UnLockRoot != null)
                {
                    UnLockRoot.SetActive(true);
                }
            }
            else
            {
                if (TimeUnlockRoot != null)
                {
                    TimeUnlockRoot.SetActive(true);
                }
                if (UnLockRoot != null)
                {
                    UnLockRoot.SetActive(false);
                }

                // The value stored in UnlockedFashon for this skin id is formatted as counter
                // time. If the skin has no entry, it stays 0.
                Int64 timepoint = 0;
                UEGlobal.GetUserSkin().UnlockedFashon.TryGetValue(mBaseData.id, out timepoint);
                TimeLabel.text = UIUtility.FormatCounterTime((int)timepoint, 0);
                TimeLabel.color = Color.green;
            }
        }
        else
        {
            if (InActiveRoot != null)
            {
                InActiveRoot.SetActive(false);
            }

            if (ActiveBtn != null)
            {
                ActiveBtn.Show(true);
                ActiveBtn.SetGray(true);
            }

            if (UnLockRoot != null)
            {
                UnLockRoot.SetActive(false);
            }

            if (TimeUnlockRoot != null)
            {
                TimeUnlockRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The locked case only shows an error notice. Otherwise the switch request carries the
    /// template id narrowed to 16 bits.
    /// </summary>
    private void ActiveBtnOnClick()
    {
        if (!mIsUnlock)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_ACTIVE_UNLOCK"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SCmd.CmdPlayerSwitchSkin((UInt16)mTid);
    }

    /// <summary>
    /// The selected tab index is passed to the demo player as the gender, so tab 0 and tab 1 must
    /// follow the gender numbering.
    /// </summary>
    private void OnCellSelected(DlgGridCell cell, int index)
    {
        var skinDemoPlayer = UEGlobal.GetUIMan().GetDialog<DlgSkinDemoPlayer>();
        if (skinDemoPlayer != null)
        {
            skinDemoPlayer.ChangeGender(index);
        }
    }
}
