/*
 * Shows the host's battle statistics and both factions' scores against the win score, and opens
 * the ranking dialog for either faction. UpdateInfo reads all values from the battle manager and
 * can be called again to refresh. OnInit runs it once and wires the two buttons. Each button opens
 * DlgBattleRank, sets its faction, then requests battle info from the server.
 */
using UnityEngine;

public class DlgBattleRecord : DlgChild
{
    public UILabel KillLable;

    public UILabel DeathLabel;

    public UILabel PointLabel;

    public UISlider AttackProgress;

    public UILabel AttackLabel;

    public UISlider DefenceProgress;

    public UILabel DefenceLabel;

    public UILabel AttackKillLable;

    public UILabel DefenceKillLabel;

    public DlgButton AttackButton;

    public DlgButton DefenceButton;

    public override void OnInit()
    {
        base.OnInit();

        UpdateInfo();


        if ( AttackButton != null )
            AttackButton.SetOnClickCallback(AttackClickHandler);

        if (DefenceButton != null)
            DefenceButton.SetOnClickCallback(DefenceClickHandler);
    }

    private void AttackClickHandler()
    {
        DlgBattleRank rank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>();
        // The faction is set before the request is sent.
        if (rank != null)
            rank.SetFaction(UEBattleMan.BATTLE_FACTION.ATTACK);
        UEC2SCmd.GetBattleInfo();
    }

    private void DefenceClickHandler()
    {
        DlgBattleRank rank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>();
        if (rank != null)
            rank.SetFaction(UEBattleMan.BATTLE_FACTION.DEFENCE);
        UEC2SCmd.GetBattleInfo();
    }

    public void UpdateInfo()
    {
        UEBattleMan auc = UEGlobal.GetBattleMan();
        if (auc == null)
            return;
        if (KillLable != null)
            KillLable.text = auc.Kill_player_num.ToString();

        if (DeathLabel != null)
            DeathLabel.text = auc.Death_num.ToString();

        if (PointLabel != null)
            PointLabel.text = auc.Score.ToString();

        // The win score stays 0 when there is no field config.
        int WinScore = 0, Attacker = 0, Defencer = 0;
        
        BATTLE_FIELD_CONFIG config = auc.GetBattleFieldConfig();
        if (config != null)
            WinScore = config.win_score;

        // Scores are capped at the win score, so a label never exceeds it. With a win score of
        // 500, a score of 620 shows as 500/500 and the slider is full.
        Attacker = auc.AttackerScore > WinScore ? WinScore : auc.AttackerScore;
        Defencer = auc.DefencerScore > WinScore ? WinScore : auc.DefencerScore;

        if (AttackLabel != null )
            AttackLabel.text = Attacker + "/" + WinScore;
        if ( AttackProgress != null)
            AttackProgress.value = (float)Attacker / WinScore;

        if (DefenceLabel != null)
            DefenceLabel.text = Defencer + "/" + WinScore;
        if (DefenceProgress != null)
            DefenceProgress.value = (float)Defencer / WinScore;

        if (AttackKillLable != null)
            AttackKillLable.text = auc.AttackerKillPlayerNum.ToString();

        if (DefenceKillLabel != null)
            DefenceKillLabel.text = auc.DefencerKillPlayerNum.ToString();
    }
}
