/*
 * Skin list panel. OnInit fills a scroll view with the host's skins and selects the one the host
 * wears. Each selection decides which side dialog to show. Skins unlocked by equipment open
 * DlgSkinDetail and hide DlgSkinFashion; all others do the reverse. In both cases the preview
 * dialog receives the chosen skin id. SelectSkin and OperateCall let other code jump to a skin by
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgSkin : DlgPanel
{
    public DlgScrollView _scrollView;

    /// <summary>
    /// Backs the scroll view: view index i is mDatas[i]. It stays null when no skin data existed at
    /// init, and then the view is never set up.
    /// </summary>
    List<UIDataSkin> mDatas = null;

    public override void OnInit()
    {
        base.OnInit();
        mDatas = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().GetHostSkins() : null;
        if (_scrollView != null && mDatas != null)
        {
            _scrollView.NotSelectIfIndexSame = true;
            _scrollView.Init(mDatas.Count, OnCreateScrollCell, OnSelectScrollCell);
            // Starts on the worn skin, or on index 0 when none matches.
            _scrollView.UpdateView(GetHostSkinIndex());
        }
    }

    /// <summary>
    /// Linear search for the entry whose tid equals the host's SkinID. Returns 0 when there is no
    /// match, no data or no host.
    /// </summary>
    int GetHostSkinIndex()
    {
        if (mDatas != null && UEGlobal.GetHostPlayer() != null)
        {
            for (int i = 0; i < mDatas.Count; i++)
            {
                if (mDatas[i] != null && mDatas[i].tid == UEGlobal.GetHostPlayer().SkinID)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// NotSelectIfIndexSame is off only while UpdateView redraws the current index. It is back on
    /// before SelectAndScrollToCell targets that same index.
    /// </summary>
    public void UpdateView()
    {
        if (_scrollView != null)
        {
            _scrollView.NotSelectIfIndexSame = false;
            _scrollView.UpdateView(_scrollView.CurSelectlIndex);
            _scrollView.NotSelectIfIndexSame = true;
            _scrollView.SelectAndScrollToCell(_scrollView.CurSelectlIndex);
        }
    }

    void OnCreateScrollCell(DlgGridCell cell, int index)
    {
        DlgSkinCell _cell = cell as DlgSkinCell;
        // Guards against the view asking for an index past the end of the list.
        if (_cell != null && mDatas != null && mDatas.Count > index)
        {
            _cell.Init(mDatas[index]);
        }
    }

    void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        DlgSkinCell _cell = cell as DlgSkinCell;
        if (_cell == null || _cell.BaseConf == null)
        {
            return;
        }

        // The preview dialog gets the skin id before either side dialog is switched.
        DlgSkinDemoPlayer dlg = UEGlobal.GetUIMan().GetDialog<DlgSkinDemoPlayer>();
        if (dlg != null)
        {
            dlg.Init(_cell.SkinUIData.tid);
        }

        // Equipment-unlocked skins hide the fashion dialog and show the detail dialog for this
        // cell.
        if (_cell.BaseConf.unlock_type == (uint)UEHostUserSkin.UNLOCK_TYPE.EQUIP_UNLOCK)
        {
            DlgSkinFashion dlgSkin1 = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
            if (dlgSkin1 != null)
            {
                dlgSkin1.Hide();
            }

            DlgSkinDetail dlgD = UEGlobal.GetUIMan().GetDialog<DlgSkinDetail>();
            if (dlgD != null)
            {
                dlgD.Init(_cell);
                dlgD.Show();
            }
        }
        else
        {
            DlgSkinDetail dlgD = UEGlobal.GetUIMan().GetDialog<DlgSkinDetail>();
            if (dlgD != null)
            {
                dlgD.Hide();
            }

            DlgSkinFashion dlgSkin = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
            if (dlgSkin != null)
            {
                dlgSkin.Show();
                dlgSkin.Init(_cell.SkinUIData.tid);
            }
        }
    }

    /// <summary>
    /// Scrolls to the first entry with this tid; does nothing when the id isn't listed.
    /// </summary>
    public void SelectSkin(uint skinID)
    {
        if(mDatas == null)
        {
            return;
        }

        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i] != null && mDatas[i].tid == skinID)
            {
                if (_scrollView != null)
                {
                    _scrollView.SelectAndScrollToCell(i);
                }
                return;
            }
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        // str must be a decimal skin id. uint.Parse throws on anything else, after the base call
        // has already run.
        uint skinID = uint.Parse(str);
        SelectSkin(skinID);
    }

    public void Refresh()
    {
        if (_scrollView != null)
        {
            _scrollView.ReselectCurCell();
        }
    }

    /// <summary>
    /// Opening the panel stops any quick action of type UNLOCK_SKIN.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().StopCurAction(UEQuickActionMan.ActionType.UNLOCK_SKIN);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mDatas = null;
    }
}
