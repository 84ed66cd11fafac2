/*
 * Search dialog that holds the condition panel and the keyword panel as children and shows one of
 * them per tab.
 */
using UnityEngine;

/// <summary>
/// 拍卖品搜索逻辑
/// </summary>
public class DlgAuctionSearch : DlgPanel
{
#region 控件，与prefab耦合，禁止修改此处控件名称
    public DlgSimpleTabView TabView;
    public DlgAuctionInquiry Inquiry;
    public DlgAuctionKeySearch KeySearch;
#endregion

    public override void OnInit()
    {
        base.OnInit();

        if (TabView != null)
        {
            TabView.Init(TabViewSelect);
            TabView.UpdateView(0);
        }
    }

    //tabview select,current there are inquiry and key search
    private void TabViewSelect(DlgGridCell cell, int index)
    {
        // Tab 0 shows Inquiry and hides KeySearch, and tab 1 does the reverse; any other index
        // changes nothing. Both children are only shown or hidden here, never closed.
        switch (index)
        {
            case 0 :
                {
                    if (Inquiry != null)
                    {
                        Inquiry.Show();
                    }
                    if (KeySearch != null)
                    {
                        KeySearch.Hide();
                    }
                    
                }break;
            case 1:
                {
                    if (Inquiry != null)
                    {
                        Inquiry.Hide();
                    }
                    if (KeySearch != null)
                    {
                        KeySearch.Show();
                    }
                } break;
        }
    }    
}
