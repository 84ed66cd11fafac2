/*
 * Runs a three-tab panel, and each tab shows one sub-dialog: servant properties, mount or wing.
 * Choosing a tab closes the other two sub-dialogs before opening its own, so only one stays open.
 * OperateCall lets outside code pick a tab by a numeric string. The gold label is refreshed at
 * init and on every Tick. Pressing back closes the panel and a wider set of servant-related
 * dialogs.
 */
using System.Text;
using UnityEngine;

public class DlgMinionMain : DlgPanel
{
    public const int TAB_COUNT = 3;

    public DlgTabView _gridViewTab;
    public UILabel GoldLabel;
    public DlgButton GoldButton;
    public  override void OnPostInit()
    {
        base.OnPostInit();

        string[] tabNames = new string[TAB_COUNT];
        for(int i = 0; i < tabNames.Length; i++)
        {
            // Tab text keys are 1-based, so tabs 0 to 2 read MINION_TAB1 to MINION_TAB3.
            tabNames[i] = UEGlobal.GetString("MINION_TAB" + (i+ 1));
        }
        this._gridViewTab.Init(tabNames, OnSelectTab);
        // The panel starts on the first tab.
        this._gridViewTab.UpdateView(0);

        this.GoldButton.SetOnClickCallback(MoneyAddOnClick);

        this.RefreshGold();
    }

    private void MoneyAddOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Index 0 maps to DlgServantPropertyMain, 1 to DlgMount and 2 to DlgWing. Any other index
        // does nothing.
        if(index == 0)
        {
            UEGlobal.GetUIMan().CloseDialog<DlgMount>();
            UEGlobal.GetUIMan().CloseDialog<DlgWing>();
            UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>(false);
        }
        else if(index == 1)
        {
            UEGlobal.GetUIMan().CloseDialog<DlgServantPropertyMain>();
            UEGlobal.GetUIMan().CloseDialog<DlgWing>();
            UEGlobal.GetUIMan().OpenDialog<DlgMount>(false);
        }
        else if(index == 2)
        {
            UEGlobal.GetUIMan().CloseDialog<DlgServantPropertyMain>();
            UEGlobal.GetUIMan().CloseDialog<DlgMount>();
            UEGlobal.GetUIMan().OpenDialog<DlgWing>(false);
        }
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();
        // This also closes dialogs the tabs never open, such as DlgServantSummon and
        // DlgServantCollection.
        this.CloseOther();
    }

    private void CloseOther()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgServantMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgMount>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantInfo>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantPropertyMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantCollection>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantSummon>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantExpStone>();
        UEGlobal.GetUIMan().CloseDialog<DlgWing>();
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int index;
        // Non-numeric and out-of-range strings are ignored. For example, "2" selects the wing tab
        // and "3" is dropped.
        if(!int.TryParse(str, out index))
        {
            return;
        }

        if(index < 0 || index >= TAB_COUNT)
        {
            return;
        }

        if(this._gridViewTab != null)
        {
            this._gridViewTab.UpdateView(index);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Refreshing every tick keeps the label in step with any change to the host's money.
        this.RefreshGold();
    }

    public void RefreshGold()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if(this.GoldLabel != null && hostTreasure != null)
        {
            this.GoldLabel.text = hostTreasure.GetMoneyStr();
        }
    }


    //--------------------- Tab -----------------------
    public DlgButton GetServantTab()
    {
        if(this._gridViewTab != null)
        {
            // Cell 0 is the servant tab. Null is returned when no tab view is assigned.
            return this._gridViewTab.GetCell(0);
        }
        return null;
    }

}
