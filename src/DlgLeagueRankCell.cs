/*
 * Fills one ranking row from a KillerInfo entry and its zero-based position in the list.
 */
using UnityEngine;

public class DlgLeagueRankCell : DlgGridCell
{
    public UISprite RankSp1;
    public UISprite RankSp2;
    public UILabel RankLabel;
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel KillLabel;
    public UILabel ScoreLabel;
    public GameObject SelfFlag;

    public void SetInfo(UEGSS2CLeagueKillerTopList.KillerInfo info, int rank)
    {
        if(RankSp1 != null)
        {
            // Display ranks are one-based, so list index 0 shows rank 1 and uses the sprite for
            // rank 1.
            RankSp1.spriteName = UEPlayerUtil.GetRankSprite(rank + 1);
        }
        if(RankSp2 != null)
        {
            RankSp2.spriteName = UEPlayerUtil.GetRankSprite(rank + 1);
        }
        if(RankLabel != null)
        {
            RankLabel.text = (rank + 1).ToString();
        }
        if(Icon != null)
        {
            Icon.spriteName = UEPlayerUtil.GetHeadIcon(info.prof, info.gender);
        }
        if(NameLabel != null)
        {
            NameLabel.text = info.name;
        }
        if(KillLabel != null)
        {
            KillLabel.text = info.kills.ToString();
        }
        if(ScoreLabel != null)
        {
            ScoreLabel.text = info.score.ToString();
        }
        if(SelfFlag != null)
        {
            // The self marker appears only on the row whose roleId matches the host player's id.
            SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
        }
    }
}
