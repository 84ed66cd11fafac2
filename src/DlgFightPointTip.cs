/*
 * Shows up to three fight-power categories from the manager's mFightPowerDifferList in a fixed
 * three-cell grid. Selecting a category opens that category's dialog and tab. OnInit takes a
 * snapshot of the list once; cell creation and selection both index into that snapshot by cell
 * position, and cells past its end stay untouched.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

class DlgFightPointTip : DlgPanel
{
    public const int SHOW_THREE_PANEL = 3;
    public DlgGridView _girdView = null;
    /// <summary>
    /// A snapshot of (type, value) pairs in the enumeration order of mFightPowerDifferList. It
    /// stays null when the manager or the list is missing.
    /// </summary>
    List<KeyValuePair<UEFightPowerMan.FPType, float>> mfighlist;

    public override void OnInit()
    {
        base.OnInit();
        if (UEGlobal.GetFightPowerMan() != null && UEGlobal.GetFightPowerMan().mFightPowerDifferList != null)
        {
            mfighlist = UEGlobal.GetFightPowerMan().mFightPowerDifferList.ToList<KeyValuePair<UEFightPowerMan.FPType, float>>();
        }
        if (_girdView != null)
        {
            // Always three cells, whatever the list's length.
            _girdView.Init(SHOW_THREE_PANEL, OnCreateGirdView, OnSelectGirdView);
            _girdView.UpdateView();
        }
    }
    void OnCreateGirdView(DlgGridCell cell,int index)
    {
        DlgFightPointCell tmp = cell as DlgFightPointCell;
        // Cells that are not a DlgFightPointCell, or that lie past the end of the list, are left
        // as they are.
        if (tmp != null && mfighlist != null && index < mfighlist.Count)
        {
            tmp.Init(mfighlist[index].Key, mfighlist[index].Value);
        }
    }

    void OnSelectGirdView(DlgGridCell cell, int index)
    {
        var fpMan = UEGlobal.GetFightPowerMan();
        if (null == fpMan)
        {
            return;
        }
        if (null == mfighlist || index >= mfighlist.Count)
        {
            return;
        }
        // Each type has a limit ID. While it is limited, an error tip shows and nothing opens.
        int limitID = fpMan.GetDialogLimitID(mfighlist[index].Key);

        if (UEGlobal.IsLimited(limitID))
        {
            UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(limitID), DlgTipMan.MessageType.ERROR);
            return;
        }
        // EQUIP opens DlgEquipMain at tab 1 and GEM at tab 3. MOUNT opens DlgMinionMain at tab 1,
        // SERVANT at tab 0 and WING at tab 2. SKILL opens DlgSkillMain without choosing a tab.
        switch (mfighlist[index].Key)
        {
            case UEFightPowerMan.FPType.EQUIP:
                DlgEquipMain equipDlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
                if (equipDlg != null)
                {
                    equipDlg._gridViewTab.UpdateView(1);
                }
                break;
            case UEFightPowerMan.FPType.GEM:
                DlgEquipMain gemDlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
                if (gemDlg != null)
                {
                    gemDlg._gridViewTab.UpdateView(3);
                }
                break;
            case UEFightPowerMan.FPType.MOUNT:
                DlgMinionMain mountDlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>(false);
                if (mountDlg != null)
                {
                    mountDlg._gridViewTab.UpdateView(1);
                }
                break;
            case UEFightPowerMan.FPType.SERVANT:
                DlgMinionMain servantDlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>(false);
                if (servantDlg != null)
                {
                    servantDlg._gridViewTab.UpdateView(0);
                }
                break;
            case UEFightPowerMan.FPType.SKILL:
                DlgSkillMain skillDlg = UEGlobal.GetUIMan().OpenDialog<DlgSkillMain>(false);
                break;
            case UEFightPowerMan.FPType.WING:
                DlgMinionMain wingDlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>(false);
                if (wingDlg != null)
                {
                    wingDlg._gridViewTab.UpdateView(2);
                }
                break;
            default:
                break;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the snapshot on destroy.
        mfighlist = null;
    }
}
