/*
 * Plays this panel's tween from the start each time it is shown, and closes the panel when the
 * tween finishes.
 */
using UnityEngine;

public class DlgDungeonVictory : DlgPanel
{
    public UIPlayTween Playtween;

    public override void OnShow()
    {
        base.OnShow();
        Playtween.ResetTween();
        Playtween.onFinished.Add(new EventDelegate(TweenFinish));
        Playtween.Play();
    }

    private void TweenFinish()
    {
        Close();
    }
}
