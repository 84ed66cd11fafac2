/*
 * Shows one reward in a grid cell. InitAward stores the reward type, count and item id, then sets
 * an icon and name for currency, money and point rewards. For item rewards it either fills the
 * shared inventory cell or falls back to the icon sprite with a quality-coloured frame. Clicking
 * the cell opens the item detail hover, but only for item rewards.
 */
using UnityEngine;

public class DlgAwardCell : DlgGridCell
{
    // 奖励图标
    public UISprite IconSprite;
    // 数量标签(附加在图标上的）
    public UILabel CountLabel;
    // 背景边框
    public UISprite FrameSprite;
    // 名字标签
    public UILabel NameLabel;

    // 奖励类型
    private AwardType mType;
    // 奖励物品ID
    private uint mItemTid;
    // 数量
    private long mCount;

    // 新的物品背包格子，统一背包格子
    public DlgInventoryItem itemCell;
    public GameObject itemObject;

    // 初始化
    public void InitAward(AwardType type, long count, uint itemTid = 0)
    {
        // Stored so that ShowAwardHover can later tell item rewards apart from the others.
        mType = type;
        mCount = count;
        mItemTid = itemTid;

        // The cell is shown first; the default branch hides it again for an unknown type.
        Show();

        // 特殊的图标直接使用图标，而物品特效用对应的
        switch (type)
        {
            case AwardType.BindCash:
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Diamond_Blue");
                SetName(UEGlobal.GetString("CASH"));
                break;
            case AwardType.Cash:
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Diamond_Gold");
                SetName(UEGlobal.GetString("CASH"));
                break;
            case AwardType.Money:
                SetSprite(UIAtlasMan.AtlasType.Item, "Gold");
                SetName(UEGlobal.GetString("MONEY"));
                break;
            case AwardType.Item:
                UEIvtrItem ivtrItem = UEDataUtil.GetIvrtInfo(itemTid);
                if (ivtrItem == null)
                {
                    // If the item template cannot be found, the method returns and leaves the icon
                    // and labels from any earlier call.
                    return;
                }
                if (itemCell == null)
                {
                    // Without an inventory cell, the icon sprite, frame colour and coloured item
                    // name are used in its place.
                    if (itemObject != null)
                        itemObject.SetActive(false);

                    SetSprite(UIAtlasMan.AtlasType.Item, ivtrItem.GetIconName());
                    if (FrameSprite != null)
                    {
                        FrameSprite.color = UEUtility.GetQualityColor32(ivtrItem.Quality);
                    }
                    SetName(ivtrItem.GetNameWithColor());
                }
                else
                {
                    if (itemObject != null)
                        itemObject.SetActive(true);
                    itemCell.SetItem(ivtrItem);
                }

                if (CountLabel != null)
                {
                    // A count of 1 or less shows no number; a count of 3 shows 3.
                    CountLabel.text = (count > 1) ? count.ToString() : string.Empty;
                    CountLabel.active = true;
                }
                // Returns early so the purple frame set below is not applied to items.
                return;
            case AwardType.AchievementPoint:
                // These three types set no name, so the name label keeps its previous text.
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Achievementnum");
                break;
            case AwardType.Exp:
                SetSprite(UIAtlasMan.AtlasType.Item, "EXP");
                break;
            case AwardType.Vitality:
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Strengthpoint");
                break;
            default:
                // The code after the switch still runs for a hidden cell.
                Hide();
                break;
        }


        if(itemObject != null)
            itemObject.SetActive(false);

        if (CountLabel != null)
        {
            CountLabel.text = (count > 1) ? count.ToString() : string.Empty;
            CountLabel.active = true;
        }

        if (FrameSprite != null)
        {
            // Every non-item reward gets the purple quality frame.
            FrameSprite.color = UEUtility.GetQualityColor32((int)ID_COLOR.PURPLE);
            FrameSprite.active = true;
        }
    }

    private void SetSprite(UIAtlasMan.AtlasType atlasType, string spriteName)
    {
        if (IconSprite != null)
        {
            IconSprite.atlas = UEGlobal.GetAtlasMan().GetAltas(atlasType);
            IconSprite.spriteName = spriteName;
        }
    }

    private void SetName(string name)
    {
        if (NameLabel != null)
        {
            NameLabel.text = name;
        }
    }

    // 物品奖励的话，可以点击图标打开属性面板
    protected override void OnClick()
    {
        base.OnClick();

        ShowAwardHover();
    }

    public void ShowAwardHover()
    {
        // Only item rewards have a hover; clicking any other type does nothing further.
        if (mType == AwardType.Item)
        {
            UIUtility.ShowIvtrItemHover(mItemTid, DlgEquipHover.From.Other);
        }
    }
}
