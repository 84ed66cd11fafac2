/*
 * Shows a paged leaderboard with a cache of server replies keyed by page index. ShowCurPage shows
 * the cached page, or requests it, and also fetches the pages on either side. Replies arrive
 * through HandleRankingData, which stores the page, derives the page count from maxsize, updates
 * the page label and redraws only when the reply is for the current page. Subclasses supply
 * RequestPageData and OnCreateScrollCell. The page buttons keep curIndex within 0 to
 * MAX_PAGE_COUNT - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgRankingBase : DlgPanel
{
    public DlgScrollView _scrollView;
    public DlgButton _nextPageBtn;//下一页按钮
    public DlgButton _lastPageBtn; //上一页按钮
    public UILabel _pageLabel;     //当前第几页
    public UILabel _hostRank;      //本人的排名
    public UILabel _noDataNotice;  //没有数据的提示  

    /// <summary>
    /// Zero-based index of the page on show.
    /// </summary>
    protected int curIndex = 0;

    //按页缓存的排行数据
    protected Dictionary<int, LANRAREL.GetIntimeTop_Re> _data = new Dictionary<int, LANRAREL.GetIntimeTop_Re>();
    /// <summary>
    /// Rows per page, used to derive the page count.
    /// </summary>
    protected int PAGE_CELL_COUNT = 20;
    /// <summary>
    /// Stays 1 until a reply carries a positive maxsize, so no page after page 0 is fetched ahead
    /// before then.
    /// </summary>
    protected int MAX_PAGE_COUNT = 1;
    /// <summary>
    /// Set by Init; it is -1 until then.
    /// </summary>
    protected int REQUEST_ID = -1;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        curIndex = 0;

        //设置ScrollView
        if (_scrollView != null)
        {
            // The list starts empty until page data arrives.
            _scrollView.Init(0, this.OnCreateScrollCell, null);
            _scrollView.UpdateView(-1);
        }

        //设置翻页按钮的回调
        if (_nextPageBtn != null)
        {
            this._nextPageBtn.SetOnClickCallback(this.OnClickNextPageBtnCallBack);
        }
        if (_lastPageBtn != null)
        {
            _lastPageBtn.SetOnClickCallback(this.OnClicLastPageBtnCallBack);
        }
        if (_hostRank != null)
        {
            _hostRank.text = "0";
        }
        if (_noDataNotice)
        {
            _noDataNotice.gameObject.SetActive(false);
        }
    }

    public void Init(int requestID)
    {
        // Clearing the cache makes a new request ID fetch fresh data. curIndex is reset in OnInit,
        // not here.
        _data.Clear();
        REQUEST_ID = requestID;
        ShowCurPage();
    }

    protected void OnClickNextPageBtnCallBack()
    {
        if (curIndex + 1 < MAX_PAGE_COUNT)
        {
            curIndex++;
            UpdatePageIndexShow();
            // The label is updated before the page is shown; a cached page redraws at once.
            ShowCurPage();
        }
    }

    protected void OnClicLastPageBtnCallBack()
    {
        if (curIndex > 0)
        {
            curIndex--;
            UpdatePageIndexShow();
            ShowCurPage();
        }
    }

    /// <summary>
    /// 显示当前页的数据
    /// </summary>
    protected void ShowCurPage()
    {
        if (_data.ContainsKey(curIndex))
        {
            RefreshUI();
        }
        else
        {
            // Only the cache is checked, so a page shown again before its reply arrives is
            // requested again.
            RequestPageData(curIndex);
        }

        //缓存上一页和下一页
        int last = curIndex - 1;
        if (last >= 0 && last < MAX_PAGE_COUNT)
        {
            if (!_data.ContainsKey(last))
            {
                RequestPageData(last);
            }
        }
        // Example: with 5 pages and curIndex 2, pages 1, 2 and 3 are made sure of.
        int next = curIndex + 1;
        if (next >= 0 && next < MAX_PAGE_COUNT)
        {
            if (!_data.ContainsKey(next))
            {
                RequestPageData(next);
            }
        }
    }

    protected virtual void OnCreateScrollCell(DlgGridCell item, int index)
    {
    }

    protected virtual void RequestPageData(int pageIndex)
    {
    }

    //手动申请当前数据
    public void RequestCurPageData()
    {
        RequestPageData(curIndex);
    }

    /// <summary>
    /// 处理排行数据
    /// </summary>   
    public void HandleRankingData(LANRAREL.GetIntimeTop_Re data)
    {
        if (data == null || _data == null)
        {
            return;
        }
        if (_data.ContainsKey(data.pageid))
        {
            // A newer reply for the same page replaces the cached one.
            _data[data.pageid] = data;
        }
        else
        {
            _data.Add(data.pageid, data);
        }

        if (data.maxsize > 0)
        {
            // Ceiling division. Example: maxsize 45 gives 45 / 20 = 2 with remainder 5, so 3
            // pages; maxsize 40 gives 2.
            MAX_PAGE_COUNT = data.maxsize % PAGE_CELL_COUNT == 0 ? data.maxsize / PAGE_CELL_COUNT : data.maxsize / PAGE_CELL_COUNT + 1;
        }
        UpdatePageIndexShow();
        // Pages fetched ahead are only stored, and drawn when the user turns to them.
        if (curIndex == data.pageid)
        {
            RefreshUI();
        }
    }

    /// <summary>
    /// 更新当前页码显示
    /// </summary>
    private void UpdatePageIndexShow()
    {
        // The page number is shown one-based, next to the total page count.
        _pageLabel.text = string.Format(UEGlobal.GetString("RANK_PAGE_INDEX"), (curIndex + 1).ToString(), MAX_PAGE_COUNT.ToString());
    }

    /// <summary>
    /// 刷新整个显示页
    /// </summary>
    protected void RefreshUI()
    {
        RefreshPageBtn();
        if (_scrollView != null && _data.ContainsKey(curIndex) && _data[curIndex] != null)
        {
            //没有数据时提示
            if (_data[curIndex].items.Count == 0)
            {
                if (_noDataNotice != null)
                {
                    _noDataNotice.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_noDataNotice)
                {
                    _noDataNotice.gameObject.SetActive(false);
                }
            }
            //初始化排行榜的scroll view
            _scrollView.Init(_data[curIndex].items.Count, this.OnCreateScrollCell, null);
            // The scroll view is rebuilt with this page's row count, and OnCreateScrollCell fills
            // each cell.
            _scrollView.UpdateView(-1);

            //保持ui的最新刷新
            if (_hostRank != null)
            {
                // A self rank of 0 shows the NO_RANK string instead of a number.
                if (_data[curIndex].selfrank == 0)
                {
                    _hostRank.text = UEGlobal.GetString("NO_RANK");
                }
                else
                {
                    _hostRank.text = _data[curIndex].selfrank.ToString();
                }
            }
        }
    }
    /// <summary>
    /// 刷新页面按钮
    /// </summary>
    public void RefreshPageBtn()
    {
        // One page disables both buttons. The first page disables previous, and the last page
        // disables next.
        if (MAX_PAGE_COUNT == 1)
        {
            _nextPageBtn.SetEnable(false, true);
            _lastPageBtn.SetEnable(false, true);
        }
        else
        {
            if (curIndex == 0)
            {
                _lastPageBtn.SetEnable(false, true);
                _nextPageBtn.SetEnable(true, true);
            }
            else if (curIndex + 1 == MAX_PAGE_COUNT)
            {
                _lastPageBtn.SetEnable(true, true);
                _nextPageBtn.SetEnable(false, true);
            }
            else
            {
                _lastPageBtn.SetEnable(true, true);
                _nextPageBtn.SetEnable(true, true);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // HandleRankingData checks for a null cache, so replies after destruction are ignored.
        _data = null;
    }
}
