/*
 * Draws one row of the title list from a title record, and keeps that record in info for the
 * list's select handler. The in-use marker, the recommended marker, the name, the text, image or
 * mixed display, the lock background and the red point are all set from that record. A null record
 * leaves the cell unchanged.
 */
using UnityEngine;

class DlgAdventureNameCell : DlgScrollCell
{
    public UETitleInfo info;

    public GameObject usingTitle;
    public GameObject Recommend;

    /// <summary>
    /// 锁定状态背景
    /// </summary>
    public UISprite lockedBg;
    public UISprite titleImg;
    public UILabel titleLabel;

    public void Init(UETitleInfo info)
    {
        if (info == null)
        {
            return;
        }

        this.info = info;

        // 当前称号正在使用
        if (usingTitle != null)
        {
            // Marked in use only when the title is both in use and usable.
            if (info.isUsing && info.CanUse)
            {
                usingTitle.active = true;
            }
            else
            {
                usingTitle.active = false;
            }
        }
        // 当前称号推荐使用
        if (Recommend != null)
        {
            // Recommended only for a usable title that is not in use and has the highest power.
            if (!info.isUsing && info.isHighestpower && info.CanUse)
            {
                Recommend.active = true;
            }
            else
            {
                Recommend.active = false;
            }
        }

        //动态处理配偶称号
        string name = info.name;
        // When ParseText finds the spouse marker, the name becomes a format string and the spouse
        // name fills it. With no marriage data, or an empty spouse name, a localised unknown
        // string is used instead.
        if (UIUtility.ParseText(ref name, "$<title_couples_name", ">", UIUtility.TextType.TITLE_COUPLES_NAME))
        {
            UEHostMarry m = UEGlobal.GetHostMerry();
            string spouse = m != null ? m.GetSpouseName() : UEGlobal.GetString("TITLE_SPOUSE_UNKNOW");
            if (string.IsNullOrEmpty(spouse))
            {
                spouse = UEGlobal.GetString("TITLE_SPOUSE_UNKNOW");
            }
            name = string.Format(name, spouse);
        }

        // 文字非特效称号
        if (info.type == 0)
        {
            if (!string.IsNullOrEmpty(name) && titleLabel != null)
            {
                titleImg.active = false;
                titleLabel.active = true;
                titleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
            }
        }
        // 图片称号
        else if (info.type == 1)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && titleImg != null)
            {
                titleImg.active = true;
                titleLabel.active = false;
                UEUITools.SetSpriteName(titleImg, info.imgPath, true);
            }
        }
        // 混合称号
        else if (info.type == 2)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && titleImg != null && !string.IsNullOrEmpty(name) && titleLabel != null)
            {
                titleImg.active = true;
                titleLabel.active = true;
                UEUITools.SetSpriteName(titleImg, info.imgPath, true);
                titleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
            }
        }

        // 是否锁定称号未解锁
        if (lockedBg != null)
        {
            // The locked background shows exactly when the title cannot be used.
            lockedBg.active = !info.CanUse;
        }

        // 称号红点
        ShowRedPoint(info.isRed && info.CanUse, DlgButton.RedPointType.New);
    }
}
