/*
 * Shows the free league war result: experience, score and kp from the result message, with the
 * close button wired to Close.
 */
using UnityEngine;

public class DlgLeagueWarResult : DlgPanel
{
    public UILabel LeagueName;
    public UILabel Exp;
    public UILabel Score;
    public UILabel Kp;

    public DlgButton ExistBtn;

    private UEGSS2CLeagueFreeWarResult mCmd;

    public override void OnInit()
    {
        base.OnInit();
        if (ExistBtn != null)
        {
            ExistBtn.SetOnClickCallback(Close);
        }
    }

    public void SetResult(UEGSS2CLeagueFreeWarResult cmd)
    {
        // A null result is stored too, which also stops the tick from writing the name.
        mCmd = cmd;
        if (mCmd == null)
        {
            return;
        }
        if (Exp != null)
        {
            Exp.text = mCmd.exp.ToString();
        }
        if (Score != null)
        {
            Score.text = mCmd.score.ToString();
        }
        if (Kp != null)
        {
            Kp.text = mCmd.kp.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // The winner's league name is re-read every tick, so the label follows whatever the league
        // manager returns for that id.
        if (LeagueName != null && mCmd != null && UEGlobal.GetLeagueMan() != null)
        {
            LeagueName.text = UEGlobal.GetLeagueMan().GetLeagueName(mCmd.winner);
        }
    }
}
