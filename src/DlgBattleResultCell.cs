/*
 * Fills one row of the battle result list. It shows the rank sprites and number from the
 * zero-based index, the head icon, the origin server name, the player name, kills, score,
 * experience and item count, plus a self marker on the host player's row.
 */
using UnityEngine;

public class DlgBattleResultCell : MonoBehaviour {
    public UISprite RankSp1;

    public UISprite RankSp2;

    public UILabel RankLabel;

    public UISprite Icon;

    public UILabel ServerNameLabel;

    public UILabel PlayerNameLabel;

    public UILabel KillNumLabel;

    public UILabel PointNumLabel;

    public UILabel ExpLabel;

    public UILabel ReputationLabel;

    public GameObject SelfFlag;

    public void Init(UEGSS2CBattleResult.battle_info info, int index)
    {
        // Index 0 displays as rank 1.
        if ( RankSp1 != null )
            UEUITools.SetSpriteName(RankSp1, UEPlayerUtil.GetRankSprite(index+1), true);
        if (RankSp2 != null )
            UEUITools.SetSpriteName(RankSp2, UEPlayerUtil.GetRankSprite(index + 1), true);

        if (RankLabel != null)
            RankLabel.text = (index + 1).ToString();

        if (Icon != null)
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon(info.prof, info.gender), false);


        if (ServerNameLabel != null)
        {
            UEServerMan servMan = UEGlobal.GetServerListMan();
            UEServerInfo servInfo = null;
            if (servMan != null)
            {
                // The server lookup uses the low 16 bits of the role ID, so 0x00020007 gives 7.
                int servId = (int)info.roleId & 0xFFFF;
                servInfo = servMan.GetServerInfoByOriginalClusterID(servId, false);
            }
                
            // When no server matches, the label keeps the text it already had.
            if ( servInfo != null )
                ServerNameLabel.text = servInfo.ServerName;
        }

        if (PlayerNameLabel != null)
            PlayerNameLabel.text = info.name;

        if (KillNumLabel != null)
            KillNumLabel.text = info.kill_player_num.ToString();

        if (PointNumLabel != null)
            PointNumLabel.text = info.score.ToString();

        if (ExpLabel != null)
            ExpLabel.text = info.exp.ToString();

        // The reputation label shows the entry's item count.
        if (ReputationLabel != null)
            ReputationLabel.text = info.item_num.ToString();

        if (SelfFlag != null)
            SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
    }
}
