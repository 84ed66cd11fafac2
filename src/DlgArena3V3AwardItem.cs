/*
 * Fills one award row: a win count label and up to two award icon and amount pairs from an
 * Arena_Award entry. The arena manager turns each award id into a sprite name. Bg1 and Bg2 are not
 * set here; the award grid toggles them.
 */
using UnityEngine;


/// <summary>
/// 竞技场3V3奖励子条目
/// </summary>
public class DlgArena3V3AwardItem : DlgChild
{
    //胜利次数标签
    public UILabel WinNumLabel;
    //奖励图标1
    public UISprite AwardIcon1;
    //奖励数量1
    public UILabel AwardNumLabel1;
    //奖励图标2
    public UISprite AwardIcon2;
    //奖励数量2
    public UILabel AwardNumLabel2;
    //背景1
    public GameObject Bg1;
    //背景2
    public GameObject Bg2;

    public void SetInfo(ARENA_CONFIG.Arena_Award info, int winNum)
    {
        // Without the arena manager nothing is updated, not even the win label.
        UEArenaMan arenaMan = UEGlobal.GetArenaMan();
        if (arenaMan == null)
        {
            return;
        }

        //胜利次数显示
        if (WinNumLabel != null)
        {
            WinNumLabel.text = string.Format(UEGlobal.GetString("ARENA_WIN"), winNum);
        }

        //奖励信息显示
        if (info.awards.Length >= 1 && info.awards[0].id != 0)
        {
            if (AwardIcon1 != null)
            {
                AwardIcon1.gameObject.SetActive(true);
                AwardIcon1.spriteName = arenaMan.GetAwardIconSpName(info.awards[0].id);
            }
            if (AwardNumLabel1 != null)
            {
                AwardNumLabel1.gameObject.SetActive(true);
                AwardNumLabel1.text = info.awards[0].mount.ToString();
            }
        }
        else
        {
            if (AwardIcon1 != null)
            {
                AwardIcon1.gameObject.SetActive(false);
            }
            if (AwardNumLabel1 != null)
            {
                AwardNumLabel1.gameObject.SetActive(false);
            }
        }
        // Same rule for the second slot. An entry with one award, or a zero id in slot 1, hides
        // the second pair.
        if (info.awards.Length >= 2 && info.awards[1].id != 0)
        {
            if (AwardIcon2 != null)
            {
                AwardIcon2.gameObject.SetActive(true);
                AwardIcon2.spriteName = arenaMan.GetAwardIconSpName(info.awards[1].id);
            }
            if (AwardNumLabel2 != null)
            {
                AwardNumLabel2.gameObject.SetActive(true);
                AwardNumLabel2.text = info.awards[1].mount.ToString();
            }
        }
        else
        {
            if (AwardIcon2 != null)
            {
                AwardIcon2.gameObject.SetActive(false);
            }
            if (AwardNumLabel2 != null)
            {
                AwardNumLabel2.gameObject.SetActive(false);
            }
        }
    }
}
