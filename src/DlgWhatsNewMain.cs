/*
 * Hosts up to four what's-new pages behind a tab view. OnPostInit asks UELatestGame to reassign
 * its news, builds tabs from its titles, and closes itself if there are none. Selecting tab i
 * hides the other open pages, opens the page class for i and gives it the i-th news record.
 * Closing this panel closes every page it opened.
 */
using UnityEngine;
using BelraVex;

public class DlgWhatsNewMain : DlgPanel
{
    public DlgTabView TabView;

    private DlgNewsBase[] ChildNews;
    private UELatestGame mLatestGame;

    public enum TabType
    {
        NEWS_ONE = 0,
        NEWS_TWO,
        NEWS_THREE,
        NEWS_FOUR,

        COUNT,
    }

    public override void OnPostInit()
    {
        base.OnPostInit();

        mLatestGame = UEGlobal.GetLatestGame();
        if (mLatestGame == null)
        {
            return;
        }
        mLatestGame.NewsReAssignment();

        string[] titles = mLatestGame.GetTitleNames();
        if (titles == null || titles.Length == 0)
        {
            Close();
            return;
        }
        // Capped at four because only four page classes exist. Six titles give four slots, yet
        // TabView still gets all six, and SelectCellBack ignores a selection at index 4 or above.
        int length = titles.Length >= 4 ? 4 : titles.Length;
        ChildNews = new DlgNewsBase[length];
        TabView.Init(titles, SelectCellBack);
        TabView.UpdateView(0);
    }

    private void SelectCellBack(DlgGridCell cell, int index)
    {
        // A page is opened lazily on first selection and stays in ChildNews so OnClose can close
        // it.
        if (ChildNews == null || index >= ChildNews.Length)
        {
            return;
        }
        for (int i = 0; i < ChildNews.Length; ++i)
        {
            if (ChildNews[i] != null && i != index)
            {
                ChildNews[i].Hide();
            }
        }
        switch (index)
        {
            case 0:
                {
                    ChildNews[index] = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew1>(false);
                }
                break;
            case 1:
                {
                    ChildNews[index] = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew2>(false);
                }
                break;
            case 2:
                {
                    ChildNews[index] = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew3>( false);
                }
                break;
            case 3:
                {
                    ChildNews[index] = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNew4>( false);
                }
                break;
        }

        if (ChildNews[index] != null)
        {
            ChildNews[index].InitActivity(mLatestGame.GetWhatsNewDataByIndex(index));
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        if (ChildNews == null)
        {
            return;
        }

        for (int i = 0; i < ChildNews.Length; ++i)
        {
            if (ChildNews[i] != null)
            {
                ChildNews[i].Close();
            }
        }
    }

    public void OpenSubPanel(TabType tabType)
    {
        // Tabs outside the view's cell range are ignored.
        if (tabType < 0 || tabType >= (TabType)TabView.GetCellCount())
        {
            return;
        }

        TabView.UpdateView((int)tabType);
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int value = 0;
        // A non-numeric string is ignored; a number is treated as a tab index.
        if (int.TryParse(str, out value))
        {
            OpenSubPanel((TabType)value);
        }
    }

    public DlgGridCell GetTab(TabType tab)
    {
        if (TabView != null)
        {
            return TabView.GetCell((int)tab);
        }
        return null;
    }
}
