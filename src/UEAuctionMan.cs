/*
 * Holds the client-side auction-house browse state and turns it into server requests and list
 * cells. Init and GetDefaultLimitCondition set the default sort order and the level and quality
 * limits, and AuctionSearch packs the current sort, page, search type and filters into an
 * AuctionListWithFilters request sent through UEC2SDlv. The two GetAuctionInfo overloads build
 * AuctionInfo cells from either a server AuctionDetail or an auction mail, and
 * CheckHaveSoldAuciton scans AuctionList to set HaveSoldAuction. GetUnlockCash prices extra slots
 * past HostBarlock, and GetTax reads the auction tax for the player's VIP level.
 */
using System.Collections.Generic;
using LANRAREL.Rpcdata;
using LANRAREL;

public class UEAuctionMan 
{
    /// <summary>
    /// AuctionSearch casts these values to byte, so HIGHT_TO_LOW is sent as 0 and LOW_TO_HIGHT as
    /// 1. Reordering the members changes what is sent.
    /// </summary>
    public enum SORT_TYPE
    {
        HIGHT_TO_LOW,
        LOW_TO_HIGHT
    }

    /// <summary>
    /// Sent as cmd.sort_priority by byte cast: PRICE 0, QUALITY 1, USE_LEVEL 2.
    /// </summary>
    public enum PRIOR_TYPE
    {
        PRICE,
        QUALITY,
        USE_LEVEL
    }
    
    /// <summary>
    /// Chooses which filter group AuctionSearch fills in. Only the chosen group's mask bits are
    /// set.
    /// </summary>
    public enum SearchType
    {
        Condition,
        ItemName,
        SellerName
    }

    public struct SortCondition
    {
        public SORT_TYPE Price_sort;
        public SORT_TYPE Quality_sort;
        public SORT_TYPE Use_level_sort;
        public PRIOR_TYPE PriorType;
    }

    /// <summary>
    /// Lower (_l) and upper (_u) bounds for item level and quality, copied straight into the
    /// request's filter_info.
    /// </summary>
    public struct LimitCondition
    {
        public byte Item_level_l;
        public byte Item_level_u;
        public byte Item_quality_l;
        public byte Item_quality_u;
    }

    /// <summary>
    /// CheckHaveSoldAuciton treats both SOLD and OFF as cells needing attention.
    /// </summary>
    public enum AUCTIONCELL_STATE
    {
        LOCK,
        NOITEM,
        SELL,
        OFF,
        SOLD
    }

    /// <summary>
    /// Cells built from an AuctionDetail leave MailId, SoldItemId and SoldCash at 0. Cells built
    /// from a mail fill those fields from the mail and its title.
    /// </summary>
    public class AuctionInfo
    {
        public uint AuctionId;
        public ushort MailId;
        public AUCTIONCELL_STATE state;
        public uint Price;
        public uint Count;
        public uint SoldItemId;
        public uint SoldCash;
        public long EndTime;
        public RoleItem Item;
    }

    /// <summary>
    /// Bit flags ORed into cmd.filter_mask by AuctionSearch. Only NAME, LEVEL, QUALITY, CLASS and
    /// NAME_SELLER are ever set there.
    /// </summary>
    public const uint AUCTIONLIST_FILTERMASK_NAME           = 0x000001;
    public const uint AUCTIONLIST_FILTERMASK_LEVEL          = 0x000002;
    public const uint AUCTIONLIST_FILTERMASK_QUALITY        = 0x000004;
    public const uint AUCTIONLIST_FILTERMASK_CLASS          = 0x000008;
    public const uint AUCTIONLIST_FILTERMASK_IDS            = 0x000010;
    public const uint AUCTIONLIST_FILTERMASK_FIGHTVALUE     = 0x000020;
    public const uint AUCTIONLIST_FILTERMASK_SPEC_ROLE      = 0x000040;
	public const uint AUCTIONLIST_FILTERMASK_NAME_SELLER	= 0x000080;
    /// <summary>
    /// Base slot index in the GetUnlockCash price formula. Slot 16 itself costs 160 + 1*20 = 180.
    /// </summary>
    public const int INIT_BAR_LOCK = 16;

    public uint TotalPage;
    /// <summary>
    /// Sent as cmd.begin. Init resets it to 0.
    /// </summary>
    public uint CurPage;
    public SortCondition CurSortConditon;
    public LimitCondition CurLimitConditon;
    public int CurMainType;
    public int CurSubType;
    public int CurLeafType;
    public string CurItemKeyworld;
    public string CurSellerKeyworld;
    public SearchType CurSearchType;

    /// <summary>
    /// Start at -1 and are not read or written anywhere else in this class.
    /// </summary>
    public int CacheMainType = -1;
    public int CacheSubType = -1;
    public int CacheLeafType = -1;
    
    public List<AuctionInfo> AuctionList = new List<AuctionInfo>();
    public bool HaveSoldAuction;
    /// <summary>
    /// First slot still to be paid for, taken as the starting term of the GetUnlockCash series.
    /// </summary>
    public int HostBarlock;
    
    public UEAuctionMan()
    {
        Init();
    }

    /// <summary>
    /// Resets only sort order, limits and page. Category, keywords and search type keep their
    /// values. The limits depend on the player's level at the moment of the call.
    /// </summary>
    public void Init()
    {
        CurSortConditon.PriorType = PRIOR_TYPE.PRICE;
        CurSortConditon.Price_sort = SORT_TYPE.LOW_TO_HIGHT;
        CurSortConditon.Quality_sort = SORT_TYPE.HIGHT_TO_LOW;
        CurSortConditon.Use_level_sort = SORT_TYPE.LOW_TO_HIGHT;
        CurLimitConditon = GetDefaultLimitCondition();
        CurPage = 0;
    }

    public int GetUnlockCash(int selectID)
    {
        int ret = 0;
        // Unlock cost grows by 20 per slot from 160, and the arithmetic series is summed. For
        // example, HostBarlock 16 and selectID 17 give first 180, last 200 and count 2, so 380.
        int firstlockcash = 160 + (HostBarlock - INIT_BAR_LOCK + 1) * 20;
        int needlockcash = 160 + (selectID - INIT_BAR_LOCK + 1) * 20;
        // If selectID is below HostBarlock the count is <= 0 and the cost is 0.
        int extendcount = selectID - HostBarlock + 1;
        if (extendcount > 0)
        {
            ret = (firstlockcash + needlockcash) * extendcount / 2;
        }
        return ret;
    }

    /// <summary>
    /// Picks the level interval containing the host player's level. If several match, the last one
    /// wins. If none match, the range is 1..100. For example, level 35 with an interval 30-39 gives
    /// Item_level_l 30 and Item_level_u 39. Quality is always 1..5.
    /// </summary>
    public LimitCondition GetDefaultLimitCondition()
    {
        LimitCondition condition;
        condition = new LimitCondition();
        int level = UEGlobal.GetHostPlayerLevel();

        int topLevel = 100;
        int lowLevel = 1;
        List<UIDataLevelInterval> lstLevelData = UIDataUtil.GetLstLevelInterval();
        for (int i = 0; i < lstLevelData.Count; i++)
        {
            if (lstLevelData[i].lowLevel <= level && 
                    lstLevelData[i].topLevel >= level)
            {
                topLevel = lstLevelData[i].topLevel;
                lowLevel = lstLevelData[i].lowLevel;
            }
        }
        
        condition.Item_level_l = (byte)lowLevel;
        condition.Item_level_u = (byte)topLevel;
        condition.Item_quality_l = 1;
        condition.Item_quality_u = 5;
        return condition;
    }

    /// <summary>
    /// The VIP level indexes level_conf directly. Tax stays 0 when there is no VIP config or the
    /// level is past the table's end.
    /// </summary>
    public float GetTax()
    {
        float tax = 0f;
        int vipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
        VIP_CONFIG conf = UEDataUtil.GetVipConfig();
        if (conf != null && vipLevel < conf.level_conf.Length)
        {
            tax = conf.level_conf[vipLevel].auction_tax;
        }
        return tax;
    }

    /// <summary>
    /// With ItemName or SellerName and an empty keyword, no mask bit is set and filter_mask is sent
    /// as 0. Both name searches share filter_namesubstr, and only the mask bit tells them apart.
    /// Category values are cast to byte.
    /// </summary>
    public void AuctionSearch()
    {
        AuctionListWithFilters cmd = new AuctionListWithFilters();
        cmd.roleid = UEGlobal.GetHostPlayerID();
        cmd.begin = CurPage;
        cmd.sort_type.price_sort = (byte)CurSortConditon.Price_sort;
        cmd.sort_type.quality_sort = (byte)CurSortConditon.Quality_sort;
        cmd.sort_type.level_sort = (byte)CurSortConditon.Use_level_sort;
        cmd.sort_priority = (byte)CurSortConditon.PriorType;

        uint filtermask = 0;
        switch (CurSearchType)
        {
            case SearchType.Condition:
                filtermask |= AUCTIONLIST_FILTERMASK_LEVEL;
                cmd.filter_info.item_level_l = CurLimitConditon.Item_level_l;
                cmd.filter_info.item_level_u = CurLimitConditon.Item_level_u;
            
                filtermask |= AUCTIONLIST_FILTERMASK_QUALITY;
                cmd.filter_info.item_quality_l = CurLimitConditon.Item_quality_l;
                cmd.filter_info.item_quality_u = CurLimitConditon.Item_quality_u;

                filtermask |= AUCTIONLIST_FILTERMASK_CLASS;
                cmd.filter_info.item_class0 = (byte)CurMainType;
                cmd.filter_info.item_class1 = (byte)CurSubType;
                cmd.filter_info.item_class2 = (byte)CurLeafType;
                break;
            case SearchType.ItemName:
                if (!string.IsNullOrEmpty(CurItemKeyworld))
                {
                    filtermask |= AUCTIONLIST_FILTERMASK_NAME;
                    cmd.filter_namesubstr = UEDataUtil.MarshalString(CurItemKeyworld);
                }
                break;
            case SearchType.SellerName:
                if (!string.IsNullOrEmpty(CurSellerKeyworld))
                {
                    filtermask |= AUCTIONLIST_FILTERMASK_NAME_SELLER;
                    cmd.filter_namesubstr = UEDataUtil.MarshalString(CurSellerKeyworld);
                }
                break;
        }
        cmd.filter_mask = filtermask;
        UEC2SDlv.AuctionGetListWithFilters(cmd);
    }

    /// <summary>
    /// Copies only the auction fields and the item reference from the detail, and stores the given
    /// state.
    /// </summary>
    public AuctionInfo GetAuctionInfo(AuctionDetail detail, AUCTIONCELL_STATE state)
    {
        return new AuctionInfo()
        {
            AuctionId = detail.info.auction_id,
            Price = detail.info.price,
            EndTime = detail.info.end_time,
            Count = detail.info.count,
            Item = detail.item,
            state = state
        };
    }

    /// <summary>
    /// For a null mail or header, the returned info has all defaults, with state LOCK as the enum's
    /// first member. Sold cash comes from either bound or plain attached cash depending on district
    /// config. Item is the first attachment, or null if that attachment is not a RoleItem.
    /// </summary>
    public AuctionInfo GetAuctionInfo(Mail mail, AUCTIONCELL_STATE state)
    {
        AuctionInfo info = new AuctionInfo();
        if (mail == null || mail.header == null)
        {
            return info;
        }
        UEMailMan.AUCTION_MAIL_TITLE title = UEMailMan.UnMarshAuctionTitle(mail.header.title);
        info.MailId = mail.header.id;
        info.state = state;
        if (UEDistrictConf.IsAuctionGetBindCash())
        {
            info.SoldCash = (uint)mail.attach_bind_cash;
        }
        else
        {
            info.SoldCash = (uint)mail.attach_cash;
        }
        
        info.AuctionId = title.auctionId;
        info.SoldItemId = title.soldItemId;
        info.Count = title.count;
        info.Price = title.price;
        if (mail.attach_objs.Count > 0)
        {
            info.Item = mail.attach_objs[0] as RoleItem;
        }
        return info;
    }

    /// <summary>
    /// Clears the flag first, so it stays false for an empty list. The scan stops at the first SOLD
    /// or OFF cell.
    /// </summary>
    public void CheckHaveSoldAuciton()
    {
        HaveSoldAuction = false;
        for (int i = 0; i < AuctionList.Count; ++i)
        {
            if (AuctionList[i].state == AUCTIONCELL_STATE.SOLD ||
                    AuctionList[i].state == AUCTIONCELL_STATE.OFF)
            {
                HaveSoldAuction = true;
                break;
            }
        }
    }
}
