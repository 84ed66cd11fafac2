/*
 * Shows a health bar over a unit's head as one entry in a UEHeadDlgMan stack, and keeps it matched
 * to the owner's current and maximum HP on each tick. The manager supplies the bar object at
 * construction and calls Tick from its Update. Show asks the manager to restack entries through
 * UpdatePos. ShowOnce starts a countdown, and Tick runs it down by frame time and then hides the
 * bar. AlwaysShow blocks both ways of hiding. Tick picks the alpha from the owner's type, its
 * maximum HP and whether it is selected.
 */
using UnityEngine;

public class UEHeadDlgHp : UEHeadDlgBase
{
    DlgHPProgress mProgress;

    UIWidget mWidget;
    public bool AlwaysShow = false;
    private bool mWaitToHide = false;
    private float mHideDelay = 3f;
    private float mDelayTime = 0;

    private bool mIsCurrentSelect;

    public const float HP_COMMON_ALP = .6f;

	public UEHeadDlgHp(UEHeadDlgMan lableMan)
		:base(lableMan)
	{
        mProgress = lableMan.CreateDlgHp();

        mDlgObj = mProgress.gameObject;
        mWidget = mDlgObj.GetComponent<UIWidget>();
	}
	
    public override float GetHeight()
    {
        // Fixed height used by UpdatePos when stacking, so the bar's centre sits 8 above the top
        // of the visible entries below it.
        return 16;
    }

    public override void Show(bool isShows)
    {
        if (isShows)
        {
            // A bar that is already visible is left alone, so showing it again does not cancel a
            // pending timed hide.
            if (!IsShow())
            {
                mDlgObj.SetActive(true);
                mWaitToHide = false;
                HeadDlgMan.UpdatePos();
                Tick();
            }
        }
        else
        {
            if (!IsShow())
            {
                return;
            }
            if (AlwaysShow)
            {
                return;
            }
            mDlgObj.SetActive(false);
            mWaitToHide = false;
            HeadDlgMan.UpdatePos();
        }
    }

    public void ShowOnce()
    {
        if (AlwaysShow)
        {
            return;
        }

        if (!IsShow())
        {
            Show(true);
        }

        // The countdown is armed after Show(true) because Show clears mWaitToHide when it
        // activates the object.
        mWaitToHide = true;
        mDelayTime = mHideDelay;
    }

    public void SetSelect(bool select)
    {
        mIsCurrentSelect = select;
    }

    public override void Tick()
    {
        base.Tick();

        if (!IsShow())
        {
            return;
        }

        if (AlwaysShow)
        {
            mWaitToHide = false;
        }

        if (mWaitToHide)
        {
            // Example: with the 3 second delay at 60 frames per second, about 0.0167 is taken off
            // on each tick and the bar goes inactive after about 180 frames. No UpdatePos is
            // called here.
            mDelayTime -= Time.deltaTime;
            if (mDelayTime < 0)
            {
                mDlgObj.SetActive(false);
                mWaitToHide = false;
            }
        }

        if (HeadDlgMan.OwnerObj != null)
        {
            if (HeadDlgMan.OwnerObj is UEElsePlayer)
            {
                UEElsePlayer obj = HeadDlgMan.OwnerObj as UEElsePlayer;
                // A zero maximum leaves the bar's previous values in place, and the alpha below
                // then hides it.
                if (obj.MaxHP != 0)
                {
                    mProgress.SetValue(obj.CurHP, obj.MaxHP);
                }
                if (obj.MaxHP > 0)
                {
                    mWidget.alpha = HP_COMMON_ALP;
                }
                else
                {
                    mWidget.alpha = 0;
                }
            }

            if (HeadDlgMan.OwnerObj is UENPC)
            {
                UENPC obj = HeadDlgMan.OwnerObj as UENPC;
                if (obj.MaxHP != 0)
                {
                    mProgress.SetValue(obj.CurHP, obj.MaxHP);
                }
                if (obj.MaxHP > 0)
                {
                    if (mIsCurrentSelect)
                    {
                        mWidget.alpha = 1;
                    }
                    else
                    {
                        mWidget.alpha = HP_COMMON_ALP;
                    }
                }
                else
                {
                    mWidget.alpha = 0;
                }
            }
        }
    }

	public override void clear() {
        base.clear();
      AlwaysShow = false;
      SetSelect(false);
        if (mProgress!=null)
            mProgress.Clear();
	}
}
