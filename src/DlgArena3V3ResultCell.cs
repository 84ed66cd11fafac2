/*
 * Fills one row of the 3V3 arena result list from a player's battle entry: rank icons for the
 * winning side, a 1-based position, head icon, server name, player name, damage, and the damage
 * share as a percentage label and slider. Every widget reference is optional and is skipped when
 * unassigned, and Init can be called again to refill the row.
 */
using UnityEngine;

public class DlgArena3V3ResultCell : MonoBehaviour
{
    public UILabel IndexLabel;
    public UISprite Icon;
    public UILabel ServerNameLabel;
    public UILabel NameLabel;
    public UILabel DamageLabel;
    public UILabel PrecentLabel;
    public UISlider PrecentSlider;
    public UISprite RankIcon1;
    public UISprite RankIcon2;

    public void Init(UEGSS2CArenaResult.battle_info info, int index, long totalDamage, bool win)
    {
        // Rank icons show only for the winning side. The index is 0-based, so both the rank sprite
        // and the position label use index + 1.
        if (null != RankIcon1)
        {
            RankIcon1.gameObject.SetActive(win);
        }
        if (null != RankIcon2)
        {
            RankIcon2.gameObject.SetActive(win);
        }
        if (win)
        {
            if (null != RankIcon1)
            {
                UEUITools.SetSpriteName(RankIcon1,UEPlayerUtil.GetRankSprite(index + 1), true);
            }
            if (null != RankIcon2)
            {
                UEUITools.SetSpriteName(RankIcon2, UEPlayerUtil.GetRankSprite(index + 1), true);
            }
        }
        if (null != IndexLabel)
        {
            IndexLabel.text = (index + 1).ToString();
        }

        if (null != Icon)
        {
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon(info.prof, info.gender), false);
        }

        if(null != ServerNameLabel)
        {
            UEServerMan servMan = UEGlobal.GetServerListMan();
            UEServerInfo servInfo = null;
            if (servMan != null)
            {
                // The low 16 bits of roleId are passed as the original cluster ID. If no server
                // matches, the label keeps its previous text.
                int servNum = (int)(info.roleId & 0xffff);
                servInfo = servMan.GetServerInfoByOriginalClusterID(servNum, false);
            }
            if (servInfo != null)
                ServerNameLabel.text = servInfo.ServerName;
        }
        if (null != NameLabel)
        {
            NameLabel.text = info.name;
        }

        if (null != DamageLabel)
        {
            DamageLabel.text = info.damage.ToString();
        }

        // A zero total gives 0 instead of dividing by zero. For example, damage 250 of 1000 gives
        // 0.25, shown as "25%" with the slider at a quarter; 1 of 3 shows "33.33%".
        float percent = 0;
        if (totalDamage == 0)
        {
            percent = 0;
        }
        else
        {
            percent = (float)info.damage / totalDamage;
        }
        if (null != PrecentLabel)
        {
            PrecentLabel.text = (System.Math.Round(percent * 100, 2)).ToString() + "%";
        }
        
        if (null != PrecentSlider)
        {
            PrecentSlider.value = percent;
        }
    }
}
