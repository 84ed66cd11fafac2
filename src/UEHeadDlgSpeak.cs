/*
 * Shows a speech bubble over a head. Speak sets the text, shows the bubble and restarts the timer,
 * so repeated calls keep it visible. Tick hides it once it has been shown for mKeepTime seconds.
 */
using UnityEngine;

public class UEHeadDlgSpeak : UEHeadDlgBase
{
    private DlgBgLabel mDlgLabel;
    private float mDeltaTime = 0.0f;
    private float mKeepTime = 5.0f;
    public UEHeadDlgSpeak(UEHeadDlgMan lableMan)
        : base(lableMan)
    {
        mDlgLabel = lableMan.CreateDlgLabel();
        mDlgObj = mDlgLabel.gameObject;
    }

    public void Speak(string str)
    {
        mDeltaTime = 0.0f;
        mDlgLabel.SetText(str);
        HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Speak, true);
    }

    public override void Tick()
    {
        base.Tick();
        if (IsShow())
        {
            // Time only counts while the bubble is shown.
            mDeltaTime += Time.deltaTime;
            if (mDeltaTime >= mKeepTime)
            {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Speak, false);
                mDeltaTime = 0.0f;
            }
        }
    }

    public override float GetHeight()
    {
        return mDlgLabel.GetHeight();
    }

    public override void clear()
    {
        base.clear();
        mDlgLabel.SetText(string.Empty);
    }
}
