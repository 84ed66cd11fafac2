using UnityEngine;

/// <summary>
/// Level-up banner that closes on its own: the opening tween calls OpenFinish, and the panel closes
/// once _waitTime has run down.
/// </summary>
public class DlgLevelUp : DlgPanel, UETipTweenMan.ITipTween
{
    public UILabel LevelLabel;
    public int FirstPlayTweenID = 1;

    public float NextTipTime = 1.0f;    //每条的播放的时间间隔

    public float _waitTime;
    private bool mFinish;

    protected override void Tick()
    {
        base.Tick();
        if (mFinish)
        {
            // _waitTime is public and is only counted down after the tween ends, so it sets the
            // delay before closing.
            _waitTime -= Time.deltaTime;
            if (_waitTime < 0)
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

        // OpenFinish is named as a string, so renaming that method breaks the callback.
        UEUITools.PlayTween(this, FirstPlayTweenID, true, "OpenFinish");
    }
}
