/*
 * Shows a scrollable notice with one button. SetNotice stores a click callback, sets the text and
 * shows the panel, and returns false without showing if no text view is bound. A click runs the
 * callback, if any, and then hides the panel.
 */
using System;
using BelraVex;
using UnityEngine;

public class DlgNotice : DlgPanel
{
    public UILabel Title;
    public DlgScrollTextView Notice;
    public DlgButton Button;
    private Action mOnClickCallBack;


    public override void OnCreate()
    {
        base.OnCreate();
        if (Button != null)
        {
            Button.SetOnClickCallback(OnClick);
        }
    }

    
    public bool SetNotice(string notice, Action callback)
    {
        if (null == Notice)
        {
            return false;
        }
        mOnClickCallBack = callback;
        if (Notice != null)
        {
            Notice.SetText(notice);
        }
        Show();
        return true;
    }

    private void OnClick()
    {
        if (mOnClickCallBack != null)
        {
            mOnClickCallBack();
        }
        Hide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the callback reference so it is not held past the panel's life.
        mOnClickCallBack = null;
    }
}
