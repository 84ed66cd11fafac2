/*
 * Level-up banner that shows the host player's level, plays an opening tween when enabled, then
 * closes itself a set time after the tween ends. It also reports NextTipTime to the tip tween
 * manager as the interval between tips.
 */
using UnityEngine;

public class DlgLevelUp : DlgPanel, UETipTweenMan.ITipTween
{
    public UILabel LevelLabel;
    public int FirstPlayTweenID = 1;

    public float NextTipTime = 1.0f;    //每条的播放的时间间隔

    public float _waitTime;
    private bool mFinish;
    private float mWaitLeft;

    protected override void Tick()
    {
        base.Tick();
        if (mFinish)
        {
            // _waitTime is public and sets the delay before closing; the countdown only starts
            // after the tween ends.
            mWaitLeft -= Time.deltaTime;
            // The test is strictly less than, so a _waitTime of 0 closes on the first tick after
            // the tween ends.
            if (mWaitLeft < 0)
            {
                FinishTween();
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (LevelLabel != null)
        {
            LevelLabel.text = UEGlobal.GetHostPlayerLevel().ToString();
        }
    }

    void OpenFinish()
    {
        mWaitLeft = _waitTime;
        mFinish = true;
    }

    void FinishTween()
    {
        Close();
    }

    #region UETipTweenMan.ITipTween
    public float GetNextTipTime()
    {
        return NextTipTime;
    }
    #endregion

    protected override void OnEnable()
    {
        base.OnEnable();
        mFinish = false;

        // OpenFinish is invoked by name when the tween finishes.
        UEUITools.PlayTween(this, FirstPlayTweenID, true, "OpenFinish");
    }
}
