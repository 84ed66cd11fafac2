using UnityEngine;

/// <summary>
/// Sub-category cell in the grid of an opened DlgAchievementCell: icon, name and finished count of
/// one achievement sub-category, with a red point while one of its achievements has an award ready.
/// </summary>
public class DlgAchievementGridCell : DlgGridCell
{
    public UISprite _icon;
    public UILabel _name;
    public UILabel _progressLabel;

    protected DlgAdventureAchieve.SubCategory mSubCategory;

    public DlgAdventureAchieve.SubCategory SubCategory
    {
        get { return mSubCategory; }
    }

    public void Init(int index, DlgAdventureAchieve.SubCategory subCategory)
    {
        Index = index;
        mSubCategory = subCategory;
        if (subCategory == null)
        {
            return;
        }

        if (_icon != null)
        {
            _icon.spriteName = subCategory.typeIcon;
        }
        if (_name != null)
        {
            _name.text = subCategory.name;
        }
        if (_progressLabel != null)
        {
            _progressLabel.text = UIUtility.GetProgressText(subCategory.curFinishedCount, subCategory.maxCount);
        }

        bool hasRedPoint = false;
        UEHostTask task = UEGlobal.GetHostTaskMan();
        if (task != null)
        {
            for (int i = 0; i < subCategory.achievementList.Count; i++)
            {
                if (task.CanGetTaskAward(subCategory.achievementList[i]))
                {
                    hasRedPoint = true;
                    break;
                }
            }
        }
        ShowRedPoint(hasRedPoint, DlgButton.RedPointType.Yellow);
    }
}
