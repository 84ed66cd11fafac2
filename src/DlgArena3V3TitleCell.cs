/*
 * Shows one 3V3 rank title entry: its name, icon sprite, rank text and stars.
 */
using UnityEngine;

public class DlgArena3V3TitleCell : MonoBehaviour 
{
    public UISprite TitleIcon;  //段位图标
    public GameObject[] stars;  //小星星
    public UILabel TitleName;
    public UILabel LvLabel;

    public void SetInfo(UIDataArena3v3Title info)
    {
        if(null != TitleName)
        {
            TitleName.text = info.name;
        }
        if(null != TitleIcon)
        {
            TitleIcon.spriteName = info.iconSp;
        }
        if(null != LvLabel)
        {
            LvLabel.text = info.rank;
        }

        if(null != stars)
        {
            // Star i is visible when i < starLv. With five stars and starLv 3, the first three
            // show and the rest are hidden. Null slots are skipped.
            for(int i=0;i<stars.Length;i++)
            {
                if(null != stars[i])
                {
                    if(i < info.starLv)
                    {
                        stars[i].SetActive(true);
                    }
                    else
                    {
                        stars[i].SetActive(false);
                    }
                }
            }
        }
    }
}
