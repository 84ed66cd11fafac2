/*
 * Hosts the league tabs. OnPostInit builds four tab labels, creates the child slots, selects tab
 * 0, and fills the contribution and KP values. Selecting a tab closes the other open child dialogs
 * and opens that tab's dialog into its slot. It also switches between the reputation and KP
 * displays, showing KP only on tab 2. Close closes the children as well, and OperateCall selects a
 * tab from a numeric string.
 */
using System;
using UnityEngine;

using LANRAREL;

public class DlgLeagueMain : DlgPanel
{
    public const int TAB_COUNT = 4;

    public DlgTabView _gridViewTab;

    public UILabel ReputaionLabel;
    public DlgButton ContributionBtn;

    public UILabel KpLabel;
    public DlgButton KpBtn;

    public GameObject ReputaionObj;
    public GameObject KpObj;

    /// <summary>
    /// One child dialog slot per tab, indexed by the tab index. A slot keeps its dialog until a
    /// later selection of that tab replaces it.
    /// </summary>
    DlgPanel[] mChildDlgs;

    public override void OnShow()
    {
        base.OnShow();

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();

        // Without a host player or a league, the dialog shows an error and closes as soon as it is
        // shown.
        if (hostPlayer == null || hostPlayer.GetLeague() == null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"), DlgTipMan.MessageType.ERROR);

            Close();
        }
    }

    public override void OnPostInit()
    {
        base.OnPostInit();

        string[] displays = new string[TAB_COUNT];

        // Builds the keys LEAGUE_TAB1 to LEAGUE_TAB4 for i from 0 to 3.
        for (int i = 0; i < displays.Length; i++)
        {
            displays[i] = UEGlobal.GetString("LEAGUE_TAB" + (i + 1));
        }

        // The slots are created before the tab view is set up, because OnSelectTab returns without
        // doing anything while mChildDlgs is null.
        mChildDlgs = new DlgPanel[TAB_COUNT];

        _gridViewTab.Init(displays, OnSelectTab);
        _gridViewTab.UpdateView(0);

        if (ReputaionLabel != null)
        {
            ReputaionLabel.text = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION).ToString();
        }

        if (ContributionBtn != null)
        {
            ContributionBtn.SetOnClickCallback(OnHelpBtnCliked);
        }

        if (KpLabel != null)
        {
            UELeague league = UEGlobal.GetHostLeague();

            if (null != league && null != league.GetDetail())
            {
                KpLabel.text = league.GetDetail().GetReputation((int)LEAGUE_REPUTATION_INDEX.LEAGUE_REPUTATION_KP).ToString();
            }
        }

        if (KpBtn != null)
        {
            KpBtn.SetOnClickCallback(KpBtnOnClick);
        }
    }

    void KpBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueKPHelp>(false);
    }

    void ShowKp(bool isShow)
    {
        if (ReputaionObj != null)
        {
            ReputaionObj.SetActive(!isShow);
        }

        if (KpObj != null)
        {
            KpObj.SetActive(isShow);
        }
    }

    /// <summary>
    /// For any index other than 0 to 3, the other children are closed, nothing is opened and the KP
    /// display is left as it is.
    /// </summary>
    public void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }

        if (0 == index)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeague>(false);
            ShowKp(false);
        }
        else if (1 == index)
        {
            // The member tab requests member list page 0 before opening its dialog.
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);
            }

            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMemberMain>(false);
            ShowKp(false);
        }
        else if (2 == index)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueBoss>(false);
            ShowKp(true);
        }
        else if (3 == index)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueSacrifice>(false);
            ShowKp(false);
        }
    }

    /// <summary>
    /// Closes every stored child dialog after this panel closes.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (mChildDlgs == null)
        {
            return;
        }

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
    }

    public void OnHelpBtnCliked()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueHelp>(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mChildDlgs = null;
    }

    /// <summary>
    /// Selects a tab from the string. When parsing fails, TryParse sets index to 0, so "abc"
    /// selects tab 0 and "2" selects tab 2.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (string.IsNullOrEmpty(str) == true || _gridViewTab == null)
        {
            return;
        }

        int index = 0;

        Int32.TryParse(str, out index);

        _gridViewTab.SelectCell(index);
    }
}
