/*
 * Fills one row of a faction's battle ranking from a battle_info entry and its zero-based
 * position.
 */
using UnityEngine;

public class DlgBattleRankCell : DlgGridCell {
    public UISprite RankSp1;
    public UISprite RankSp2;
    public UILabel RankLabel;
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel KillLabel;
    public UILabel ScoreLabel;

    public GameObject SelfFlag;

    /// <summary>
    /// rank is zero-based: index 0 appears as rank 1 in both rank sprites and in the label. The
    /// self flag shows only on the row whose role ID matches the host player.
    /// </summary>
    public void SetInfo(UEGSS2CBattleResult.battle_info info, int rank)
    {

        if (RankSp1 != null)
            RankSp1.spriteName = UEPlayerUtil.GetRankSprite(rank + 1);
        if (RankSp2 != null)
            RankSp2.spriteName = UEPlayerUtil.GetRankSprite(rank + 1);

        if ( RankLabel != null)
            RankLabel.text = (rank + 1).ToString();

        if (Icon != null)
            Icon.spriteName = UEPlayerUtil.GetHeadIcon(info.prof, info.gender);

        if (NameLabel != null)
            NameLabel.text = info.name;

        if (KillLabel != null)
            KillLabel.text = info.kill_player_num.ToString();

        if (ScoreLabel != null)
            ScoreLabel.text = info.score.ToString();

        if (SelfFlag != null)
            SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
    }
}
