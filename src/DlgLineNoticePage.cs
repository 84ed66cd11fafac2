/*
 * Pages through a list of notice URLs in an embedded web view, with up and down buttons and a page
 * label. The page buttons move mCurPage within the list, open that URL, and update the label and
 * button visibility. The web view follows the panel's show and hide. Ticking the checkbox turns
 * the page notice off, and unticking turns it back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLineNoticePage : DlgPanel
{
    public DlgButton PageDownBtn;
    public DlgButton PageUpBtn;

    public DlgCheckBox NotShowCheckBox;

    public UILabel PageLabel;
    public DlgWebView WebView;

    private int mCurPage = 0;
    private List<string> mUrlList = new List<string>();

    public override void OnInit()
    {
        base.OnInit();
        if (null != PageDownBtn)
        {
            PageDownBtn.SetOnClickCallback(OnClickPageDown);
        }
        if (null != PageUpBtn)
        {
            PageUpBtn.SetOnClickCallback(OnClickPageUp);
            PageUpBtn.gameObject.SetActive(false);
        }
        if (null != NotShowCheckBox)
        {
            NotShowCheckBox.SetOnCheckCallback(OnCheckHidePageNotice);
        }
        UpdateButton();
    }

    public override void OnShow()
    {
        base.OnShow();
        if (null != WebView && !WebView.IsShow())
        {
            WebView.Show();
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        if (null != WebView)
        {
            WebView.Hide();
        }
    }

    public void OnClickPageDown()
    {
        // Stops at the last page; with an empty list Count - 1 is -1, so this also returns.
        if (mCurPage >= mUrlList.Count - 1)
        {
            return;
        }
        mCurPage++;
        WebView.OpenURL(mUrlList[mCurPage]);
        // The page is shown one-based, e.g. the second of three pages reads 2/3.
        PageLabel.text = string.Format("{0}/{1}", mCurPage + 1, mUrlList.Count);
        UpdateButton();
    }

    public void OnClickPageUp()
    {
        if (mCurPage <= 0)
        {
            return;
        }
        mCurPage--;
        WebView.OpenURL(mUrlList[mCurPage]);
        PageLabel.text = string.Format("{0}/{1}", mCurPage + 1, mUrlList.Count);
        UpdateButton();
    }

    private void OnCheckHidePageNotice(bool bchecked)
    {
        UEPageNoticeUtil.SetCanShowPageNotice(!bchecked);
    }

    private void UpdateButton()
    {
        // With one page or none both buttons hide; otherwise up hides on the first page and down
        // on the last.
        if (mUrlList.Count <= 1)
        {
            PageUpBtn.Hide();
            PageDownBtn.Hide();
            return;
        }

        if (mCurPage <= 0)
        {
            PageUpBtn.Hide();
        }
        else
        {
            PageUpBtn.Show();
        }

        if (mCurPage >= mUrlList.Count - 1)
        {
            PageDownBtn.Hide();
        }
        else
        {
            PageDownBtn.Show();
        }
    }
}
