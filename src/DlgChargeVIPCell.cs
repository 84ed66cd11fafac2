/*
 * Renders one ChargeVipData row in one of two layouts, chosen by open. The open layout splits
 * again on isReached. A reached row shows gift and bought state on the first row and a level icon
 * on the others; a not-reached row uses its own set of labels. The background sprite takes the
 * row's icon name and is grayed when isGray is false.
 */
using UnityEngine;

public class DlgChargeVIPCell : DlgGridCell
{
    public GameObject RootObj0;
    public GameObject RootObj;
    public GameObject HaveGotObj;
    public GameObject HaventGotObj;
    public GameObject GiftObj;
    public GameObject OtherObj;
    public GameObject HaveBoughtObj;
    public GameObject HaventBoughtObj;
    public UISprite BgSprite;
    public UISprite LevelLabel0;
    public UILabel PriDescLabel0;
    public UILabel PriNameLabel0;
    public GameObject IcoRecommand0;
    public UILabel PriDescLabel;
    public UILabel PriNameLabel;
    public GameObject IcoRecommand;
    public UISprite LevelLabelOther;
    public UILabel PriNameLabelNtGot;
    public UISprite LevelLabelNtGot;
    public UILabel PriDescLabelNtGot;

    /// <summary>
    /// index is the row's position in the page; only row 0 shows the gift and bought widgets.
    /// </summary>
    public void Init(DlgChargeVIP.ChargeVipData data, int index)
    {
        // Both root objects are required; without either, the cell is left unchanged.
        if(RootObj0 == null || RootObj == null)
        {
            return;
        }

        if(data.open)
        {
            RootObj0.SetActive(false);
            RootObj.SetActive(true);
            if(PriDescLabel != null)
            {
                PriDescLabel.text = data.vipPriDesc;
            }
            if(PriNameLabel != null)
            {
                PriNameLabel.text = data.vipPriName;
            }
            if (IcoRecommand != null)
            {
                IcoRecommand.SetActive(data.isRecommand > 0 ? true : false);
            }
            if (HaveGotObj != null && HaventGotObj != null)
            {
                if (data.isReached)
                {
                    HaveGotObj.SetActive(true);
                    HaventGotObj.SetActive(false);
                    // Row 0 of a reached page shows the gift widget and whether that level's gift
                    // is bought; other rows show the privilege's level icon.
                    if (index == 0)
                    {
                        GiftObj.SetActive(true);
                        OtherObj.SetActive(false);
                        if (data.isBought)
                        {
                            HaveBoughtObj.SetActive(true);
                            HaventBoughtObj.SetActive(false);
                        }else
                        {
                            HaveBoughtObj.SetActive(false);
                            HaventBoughtObj.SetActive(true);
                        }
                    }else
                    {
                        GiftObj.SetActive(false);
                        OtherObj.SetActive(true);
                        if (LevelLabelOther != null)
                        {
                            // The level is cast to uint for the icon lookup.
                            LevelLabelOther.spriteName = UIUtility.GetIconName((uint)data.vipLevel);
                        }
                    }
                }else
                {
                    HaveGotObj.SetActive(false);
                    HaventGotObj.SetActive(true);
                    if(PriNameLabelNtGot != null)
                    {
                        PriNameLabelNtGot.text = data.vipPriName;
                    }
                    if(LevelLabelNtGot != null)
                    {
                        LevelLabelNtGot.spriteName = UIUtility.GetIconName((uint)data.vipLevel);
                    }
                    if(PriDescLabelNtGot != null)
                    {
                        PriDescLabelNtGot.text = data.vipPriDesc;
                    }
                }
            }
        }else
        {
            // Closed rows, which come from page level 0, use the RootObj0 layout with level icon,
            // name, description and recommend marker.
            RootObj0.SetActive(true);
            RootObj.SetActive(false);
            if(LevelLabel0 != null)
            {
                LevelLabel0.spriteName = UIUtility.GetIconName((uint)data.vipLevel);
            }
            if (PriDescLabel0 != null)
            {
                PriDescLabel0.text = data.vipPriDesc;
            }
            if (PriNameLabel0 != null)
            {
                PriNameLabel0.text = data.vipPriName;
            }
            if (IcoRecommand0 != null)
            {
                IcoRecommand0.SetActive(data.isRecommand > 0 ? true : false);
            }
        }
        // isGray true means not grayed: rows on pages up to one above the user's level stay in
        // colour, and higher pages turn gray.
        if(BgSprite != null)
        {
            BgSprite.spriteName = data.icoRecommand;
            if(!data.isGray)
            {
                BgSprite.SetGray(true);
            }else
            {
                BgSprite.SetGray(false);
            }
        }
    }
}
