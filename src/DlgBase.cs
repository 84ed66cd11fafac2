/*
 * Gives panels and views a simple shown/hidden flag. Show and Hide call the DlgObject base and
 * then record the result in mIsShow, which IsShow reports and ToggleShow flips. Init clears the
 * flag only on its first call.
 */
using UnityEngine;

public class UIDefaultTweenID
{
    public const int PANEL = 0;
    public const int BASE_VIEW = -1;
    public const int FOLDING_VIEW = -2;
}

/// <summary>
/// Base类,Panel和View都属于该类，该类只有二态
/// </summary>
public class DlgBase : DlgObject
{
    protected bool mIsInited = false;
    protected bool mIsShow = false;

    public virtual void Init()
    {
        if (!mIsInited)
        {
            mIsInited = true;
            mIsShow = false;
        }
    }

    public override void Hide()
    {
        base.Hide();
        mIsShow = false;
    }

    public override bool Show()
    {
        base.Show();
        mIsShow = true;
        return true;
    }

    public void ToggleShow()
    {
        if (!IsShow())
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override bool IsShow()
    {
        return mIsShow;
    }
}
