/*
 * Represents one auction category tab. InitInfo turns a category entry into three type ids and a
 * label, and Select writes those ids into the auction manager and starts a condition search from
 * the first page.
 */
using UnityEngine;

// 拍卖分类页签
public class DlgAuctionType : MonoBehaviour
{
    public UILabel TypeNameLabel; // 标签名字

    private int AuctionType0;
    private int AuctionType1;
    private int AuctionType2;

    // 初始化拍卖分类标签信息
    public void InitInfo(UIDataAuctionType typeInfo)
    {
        // 填充参数信息
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Without a host player nothing is set, so the earlier ids and label remain.
        if (host == null)
        {
            return;
        }

        // A value of -1 at any level stands for the host player's profession, which is used in its
        // place.
        if (typeInfo.type1 == -1)
        {
            AuctionType0 = host.Profession;
        }
        else
        {
            AuctionType0 = typeInfo.type1;
        }

        if (typeInfo.type2 == -1)
        {
            AuctionType1 = host.Profession;
        }
        else
        {
            AuctionType1 = typeInfo.type2;
        }

        if (typeInfo.type3 == -1)
        {
            AuctionType2 = host.Profession;
        }
        else
        {
            AuctionType2 = typeInfo.type3;
        }

        if (TypeNameLabel != null)
        {
            TypeNameLabel.text = typeInfo.name;
        }
    }

    // 选中处理
    public void Select()
    {
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            man.CurMainType = AuctionType0;
            man.CurSubType = AuctionType1;
            man.CurLeafType = AuctionType2;

            // The page is reset so a newly selected category starts at its first page.
            man.CurPage = 0;

            man.CurSearchType = UEAuctionMan.SearchType.Condition;

            man.AuctionSearch();
        }
    }
}
