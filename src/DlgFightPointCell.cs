/*
 * Fills one row of the fight-power tip. It shows the localized name of an FPType, the player's
 * current power of that type, a five-star grid with the first starsNum stars visible, and a star
 * description. Init must store starsNum before building the grid, because OnCreateStar reads it
 * for each cell.
 */
using UnityEngine;
using System.Text;

class DlgFightPointCell : DlgScrollCell
{
    public UILabel FightPointNameLabel;
    public UILabel FightPointValueLabel;
    public UILabel starDecLabel;
    public DlgGridView starsGirdView;
    private int starsNum;

    public void Init(UEFightPowerMan.FPType mFPType, float mFightValue)
    {
        var fpMan = UEGlobal.GetFightPowerMan();
        if (null == fpMan)
        {
            return;
        }
        // Set before the star grid is built, since OnCreateStar depends on it.
        starsNum = fpMan.getStarNum(mFPType);
        string mFightTypeName = string.Empty;
        switch (mFPType)
        {
            case UEFightPowerMan.FPType.EQUIP:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_EQUIP");
                break;
            case UEFightPowerMan.FPType.GEM:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_GEM");
                break;
            case UEFightPowerMan.FPType.MOUNT:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_MOUNT");
                break;
            case UEFightPowerMan.FPType.SERVANT:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_SERVANT");
                break;
            case UEFightPowerMan.FPType.SKILL:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_SKILL");
                break;
            case UEFightPowerMan.FPType.WING:
                mFightTypeName = UEGlobal.GetString("FIGHT_POWER_HELPER_WING");
                break;
            default:
                break;
        }
        if (starsGirdView != null)
        {
            // The grid always has five cells; OnCreateStar decides which are visible.
            starsGirdView.Init(5, OnCreateStar, null);
            starsGirdView.UpdateView();
        }
        if (FightPointNameLabel != null)
        {
            FightPointNameLabel.text = mFightTypeName;
        }
        if (FightPointValueLabel != null)
        {
                      // The value comes from the manager's getFightMyPower for this type.
                      FightPointValueLabel.text =  fpMan.getFightMyPower(mFPType).ToString();
        }
        if (starDecLabel != null)
        {
            // The key is built from the star count; 3 stars gives "FIGHT_POWER_HELPER_STAR_3".
            starDecLabel.text = UEGlobal.GetString("FIGHT_POWER_HELPER_STAR_" + starsNum);
        }

    }
    void OnCreateStar(DlgGridCell cell,int index)
    {
        var pBtn = cell.GetCellComponent<UISprite>(0);
        if (pBtn != null)
        {
            // With starsNum 3, stars 0 to 2 are shown and stars 3 and 4 are hidden. With starsNum
            // 0, all stars are hidden.
            if (index < starsNum)
            { 
                pBtn.gameObject.SetActive(true);
            }
            else
            {
                pBtn.gameObject.SetActive(false); 
            }
        }
    }
   
}
