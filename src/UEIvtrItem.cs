/*
 * Base class for inventory items. It holds the common properties (template id, count, bind and
 * processing masks, pile limit, quality) and the behaviour shared by every kind of item.
 * CreateItem is the entry point: it asks the data manager for the template's essence type and
 * builds the matching subclass, whose constructor loads its essence and calls InitItemCommonData.
 * CreateItem then sets the count and passes any detail blob to SetItemInfo. The stacking helpers
 * keep Count within PileLimit, the bind and ProcType masks decide what may be done with the item,
 * and detail requests to the server are throttled through mUpdating and mUpdateSendTime.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEIvtrItem
{
    /// <summary>
    /// The setter is protected; the base constructor sets ICID_INVALID, and each subclass
    /// constructor then sets its own class id.
    /// </summary>
    public IVTR_ITEMCLASS ClassID
    {
        get;
        protected set;
    }

    public uint Tid
    {
        set;
        get;
    }

    public uint ExpireDate
    {
        set;
        get;
    }

    /// <summary>
    /// The (tid, expire) constructor does not set Count, so it starts at 0 until CreateItem or a
    /// caller sets it.
    /// </summary>
    public int Count
    {
        set;
        get;
    }

    /// <summary>
    /// Bit 0 is read by IsBind and changed by SetBind; bit 2 is read by IsPickBind.
    /// </summary>
    public uint BindState
    {
        set;
        get;
    }

    public string Name
    {
        set;
        get;
    }

    public int Quality
    {
        set;
        get;
    }

    public int SellPrice
    {
        set;
        get;
    }

    /// <summary>
    /// A value above 1 makes the item stackable; it stays 0 until InitItemCommonData copies
    /// pile_num_max into it.
    /// </summary>
    public int PileLimit
    {
        set;
        get;
    }

    public int MaxHoldNum
    {
        set;
        get;
    }

    /// <summary>
    /// Bit mask tested by the CanBe methods: bit value 1 makes CanBeSold false, 2 makes CanBeMailed
    /// false, 32 makes CanBeDestroyed false and 512 makes CanBeAuctioned false.
    /// </summary>
    public uint ProcType
    {
        set;
        get;
    }

    public int AuctionClass0
    {
        set;
        get;
    }

    public int AuctionClass1
    {
        set;
        get;
    }

    public int AuctionClass2
    {
        set;
        get;
    }

    public bool NeedDetail
    {
        set;
        get;
    }

    public bool DetailDataReady
    {
        set;
        get;
    }

    public bool Frozen
    {
        set;
        get;
    }

    //是否显示new图标
    public bool ShowNewTag
    {
        set;
        get;
    }

    //on ground display model
    protected uint mDropModel;
    protected uint mIconFile;
    /// <summary>
    /// Time of the last detail request and whether a request is outstanding; GetDetailDataFromSev
    /// uses both to throttle sending.
    /// </summary>
    protected uint mUpdateSendTime;
    protected bool mUpdating;

    public UEIvtrItem(uint tid, uint expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_INVALID;
        Tid = tid;
        ExpireDate = expire;

        NeedDetail = false;
        mUpdating = false;
        mUpdateSendTime = 0;
    }

    /// <summary>
    /// Copies every field, including the throttle state, so a copy made while a request is pending
    /// also counts as pending.
    /// </summary>
    public UEIvtrItem(UEIvtrItem srcitem)
    {
        ClassID = srcitem.ClassID;
        Tid = srcitem.Tid;
        ExpireDate = srcitem.ExpireDate;
        Count = srcitem.Count;
        BindState = srcitem.BindState;
        Name = srcitem.Name;
        Quality = srcitem.Quality;
        SellPrice = srcitem.SellPrice;
        PileLimit = srcitem.PileLimit;
        MaxHoldNum = srcitem.MaxHoldNum;
        ProcType = srcitem.ProcType;
        AuctionClass0 = srcitem.AuctionClass0;
        AuctionClass1 = srcitem.AuctionClass1;
        AuctionClass2 = srcitem.AuctionClass2;
        NeedDetail = srcitem.NeedDetail;
        DetailDataReady = srcitem.DetailDataReady;
        Frozen = srcitem.Frozen;
        ShowNewTag = srcitem.ShowNewTag;
        mDropModel = srcitem.mDropModel;
        mIconFile = srcitem.mIconFile;
        mUpdateSendTime = srcitem.mUpdateSendTime;
        mUpdating = srcitem.mUpdating;
    }

    /// <summary>
    /// Returns a plain UEIvtrItem even when called on a subclass, unless that subclass overrides
    /// Clone.
    /// </summary>
    public virtual UEIvtrItem Clone()
    {
        return new UEIvtrItem(this);
    }

    //静态创建方法
    public static UEIvtrItem CreateItem(uint tid, uint expire = 0, int count = 1, byte[] content = null)
    {
        // Returns null without logging when the data manager is missing or tid is 0; tid is
        // unsigned, so the <= 0 test only matches 0.
        if (UEGlobal.GetDataMan() == null)
        {
            return null;
        }

        if (tid <= 0)
        {
            return null;
        }

        UEIvtrItem pItem = null;
        DATA_TYPE dataType = UEGlobal.GetDataMan().GetDataType(tid, ID_SPACE.ID_SPACE_ESSENCE);
        // An unknown template is logged here and then reaches the default case, so it is logged
        // again below and null is returned.
        if (dataType == DATA_TYPE.DT_INVALID)
        {
            UELogMan.LogError("UEGlobal.GetDataMn().GetDataType Error, tid == " + tid);
        }

        switch (dataType)
        {
            case DATA_TYPE.DT_EQUIPMENT_ESSENCE:
                pItem = new UEIvtrEquip(tid, expire);
                break;
            // Types with an empty case build no item; pItem stays null, so an error is logged and
            // null is returned.
            case DATA_TYPE.DT_MOUNT_TRANS_CARD_ESSENCE:
                break;
            case DATA_TYPE.DT_GIFT_BAG_ESSENCE:
                break;
            case DATA_TYPE.DT_SKILLMATTER_ESSENCE:
                break;
            case DATA_TYPE.DT_TASKDICE_ESSENCE:
                break;
            case DATA_TYPE.DT_ENHANCE_ITEM_ESSENCE:
                pItem = new UEIvtrEnhanceMaterial(tid, expire);
                break;
            case DATA_TYPE.DT_LUCKY_STONE_ESSENCE:
                break;
            case DATA_TYPE.DT_COMMON_MATERIAL_ESSENCE:
                pItem = new UEIvtrCommonMaterial(tid, expire);
                break;
            case DATA_TYPE.DT_GEM_ESSENCE:
                {
                    pItem = new UEIvtrGem(tid, expire);
                }
                break;
            case DATA_TYPE.DT_SERVANT_STONE_ESSENCE:
                pItem = new UEIvtrServantStone(tid, expire);
                break;
            case DATA_TYPE.DT_EQUIP_MATERIAL_ESSENCE:
                pItem = new UEIvtrEquipMaterial(tid, expire);
                break;
            case DATA_TYPE.DT_MINION_MATERIAL_ESSENCE:
                pItem = new UEIvtrMinionMaterial(tid, expire);
                break;
            default:
                break;
        }

        if (pItem != null)
        {
            // Count is assigned after construction and is not checked against PileLimit.
            pItem.Count = count;
            if (content != null)
            {
                // The blob goes to the subclass's SetItemInfo if it overrides one; the base
                // version only sets DetailDataReady.
                pItem.SetItemInfo(content);
            }
            pItem.UpdateInfoMD5();
        }
        else
        {
            UELogMan.LogError("CreateItem Error, DataType == " + dataType);
        }

        return pItem;
    }
    public virtual bool SetItemInfo(byte[] info)
    {
        // DetailDataReady becomes true only for a non-null, non-empty buffer; the base returns
        // false because it parses nothing.
        DetailDataReady = (info != null && info.Length > 0);
        return false;
    }

    /// <summary>
    /// Clearing both flags makes GetDetailDataFromSev return at once and drops any pending request.
    /// </summary>
    public virtual bool SetEmptyInfo()
    {
        NeedDetail = false;
        mUpdating = false;
        return true;
    }
    public void GetDetailDataFromSev(IVTR_TYPE ivtr, int slot)
    {
        if (!NeedDetail)
        {
            return;
        }

        // While a request is outstanding, another one is sent only 5000 ms after the last. For
        // example, after a send at 10000 ms, a call at 13000 returns early and a call at 15000
        // sends again.
        if (mUpdating && UETimeUtil.GetMilliSecond() < mUpdateSendTime + 5000)
        {
            return;
        }

        mUpdateSendTime = UETimeUtil.GetMilliSecond();
        mUpdating = true;

        UEC2SCmd.CmdGetItemInfo(ivtr, slot);
    }

    public void GetDetailDataFromLocal()
    {
        SetEmptyInfo();
    }

    public virtual void Tick() { }
    //! 使用当前道具
    public virtual bool Use(IVTR_TYPE ivtr, int slot)
    {
        return false;
    }
    //! 取消当前道具的使用
    public virtual void CancelUse()
    {

    }
    //! 检查当前道具可使用？
    public virtual int CheckCanUse(IVTR_TYPE ivtr, int slot)
    {
        return -1;
    }


    //检查条件
    public virtual int CheckUseCondition()
    {
        return 0;
    }

    public virtual bool CanUse(IVTR_TYPE ivtr, int slot, bool notifyerr = true)
    {
        return true;
    }

    //内部交换，包裹内排序用
    public virtual bool SortCompareItem(UEIvtrItem item)
    {
        // Acts as a strict less-than for bag sorting: lower ClassID first, then lower Tid, then
        // the larger Count. Equal items give false both ways; for example, between two stacks of
        // one Tid with counts 5 and 3, only the 5 stack returns true.
        if (item == null)
        {
            return false;
        }

        if (ClassID < item.ClassID)
        {
            return true;
        }

        if (ClassID > item.ClassID)
        {
            return false;
        }

        if (Tid < item.Tid)
        {
            return true;
        }

        if (Tid > item.Tid)
        {
            return false;
        }

        if (Count > item.Count)
        {
            return true;
        }

        if (Count < item.Count)
        {
            return false;
        }

        return false;
    }

    //获取品质颜色
    public Color32 GetNameColor()
    {
        return UEUtility.GetQualityColor32(Quality);
    }


    public string GetNameColorStr()
    {
        return UEUtility.GetQualityColorStr(Quality);
    }

    //添加物品数目
    public int AddCount(int amount)
    {
        int _count = Count + amount;
        // The sum is passed by ref to UEMathUtil.Clamp with bounds 0 and PileLimit before it is
        // stored and returned; for example, Count 18 with PileLimit 20 and amount 5 gives 23,
        // which is bounded to 20.
        UEMathUtil.Clamp<int>(ref _count, 0, PileLimit);
        Count = _count;
        return Count;
    }

    //将取得到的icon存储的数字直接拼接成路径
    public virtual string GetIconName()
    {
        return UIUtility.GetIconName(this.mIconFile);
    }

    public virtual string GetDropModel()
    {
        if (mDropModel > 0)
        {
            // A value of 0 means no drop model and gives null; any other id is turned into a path
            // by the data manager.
            return UEGlobal.GetDataMan().GetPathByID(mDropModel);
        }

        return null;
    }

    //绑定属性接口
    public bool IsBind()
    {
        return ((BindState & (1u << 0)) != 0) ? true : false;
    }

    //拾取绑定
    public bool IsPickBind()
    {
        return ((BindState & (1u << 2)) != 0) ? true : false;
    }

    public void SetBind(bool bind)
    {
        if (bind)
        {
            BindState |= (1u << 0);
        }
        else
        {
            BindState &= (~(1u << 0));
        }
    }

    //处理相关属性接口
    public bool CanBeMailed()
    {
        // || binds tighter than ?:, so mailing is refused when bit value 2 is set in ProcType or
        // when the item is bound.
        return ((ProcType & 2u) != 0) || IsBind() ? false : true;
    }

    public bool CanBeSold()
    {
        return ((ProcType & 1u) != 0) ? false : true;
    }

    public bool CanBeAuctioned()
    {
        return ((ProcType & 512u) != 0) || IsBind() ? false : true;
    }

    public bool CanBeDestroyed()
    {
        return ((ProcType & 32u) != 0) ? false : true;
    }

    //是否可堆叠
    public bool IsPileLimit()
    {
        // A pile limit of 0 or 1 counts as not stackable, which also makes both merge checks fail.
        return PileLimit > 1 ? true : false;
    }

    //是否装备
    public bool IsEquipment()
    {
        return ClassID == IVTR_ITEMCLASS.ICID_EQUIP;
    }

    //合并属性物品
    public bool CanMergePile(uint tid, uint expire, bool bound)
    {
        // All five checks must pass: stackable, not full, same template, same expiry and same
        // bound state; for example, a bound stack never takes unbound items of the same Tid.
        if (!IsPileLimit())
        {
            return false;
        }

        if (Count >= PileLimit)
        {
            return false;
        }

        if (Tid != tid)
        {
            return false;
        }

        if (expire != ExpireDate)
        {
            return false;
        }

        if (IsBind() != bound)
        {
            return false;
        }

        return true;
    }

    //合并具体接口
    public int MergePile(uint tid, uint expire, bool bound, int amount)
    {
        if (!CanMergePile(tid, expire, bound))
        {
            return 0;
        }

        int _amount = amount;
        // Merges only what fits and returns that amount; for example, Count 15 with PileLimit 20
        // and amount 8 merges 5, so the caller is left with 3.
        if (Count + _amount > PileLimit)
        {
            _amount = PileLimit - Count;
        }

        Count += _amount;

        return _amount;
    }

    //返回Name,//For Debug
    public virtual string GetNameDesc()
    {
        return Name;
    }

    //获取蓝字描述
    public virtual string GetDesc(int iType = 0)
    {
        return null;
    }

    //! 初始化道具通用设置：not virtual
    protected void InitItemCommonData(ITEM_PROP prop)
    {
        // Subclass constructors call this after loading their essence; until it runs, Quality,
        // ProcType, PileLimit and the other copied values stay 0.
        Quality = prop.item_quality;
        ProcType = prop.proc_type;
        mDropModel = prop.drop_model;
        mIconFile = prop.icon_path;
        SellPrice = prop.sell_price;
        PileLimit = prop.pile_num_max;
        MaxHoldNum = prop.max_hold;
        AuctionClass0 = prop.auction_type0;
        AuctionClass1 = prop.auction_type1;
        AuctionClass2 = prop.auction_type2;
    }

    protected void CalculateInfoMD5(byte[] md5)
    {
    }

    /// <summary>
    /// Puts the text formatted with args between the colour string for colidx and a closing "[-]"
    /// tag, adding a newline after the tag when newline is set; a null format gives an empty
    /// string.
    /// </summary>
    protected string GetDescText(int colidx, bool newline, string format,params object[] args)
    {
        if(format == null)
        {
            return string.Empty;
        }

        string desc = null;
        if(newline)
        {
            desc = string.Format("{0}{1}{2}", UEUtility.GetColorStr(colidx), string.Format(format,args), "[-]\n");
        }
        else
        {
            desc = string.Format("{0}{1}{2}", UEUtility.GetColorStr(colidx), string.Format(format, args), "[-]");
        }
        return desc;
    }

    //检查道具图标状态
    public virtual ItemUseError CheckItemIconState()
    {
        // The base check only needs a host player to exist; without one it returns ERR_COMMON.
        UEHostPlayer pHost = UEGlobal.GetHostPlayer();
        if (pHost == null)
        {
            return ItemUseError.ERR_COMMON;
        }

        return ItemUseError.ERR_SUCCESS;
    }

    public void UpdateInfoMD5()
    {
    }

    /// <summary>
    /// Uses the same ordering as SortCompareItem: ClassID, then Tid, then the larger Count first.
    /// </summary>
    public virtual bool CompareItemSequence(UEIvtrItem item)
    {
        if (item == null)
        {
            return false;
        }

        if (ClassID < item.ClassID)
        {
            return true;
        }

        if (ClassID > item.ClassID)
        {
            return false;
        }

        if (Tid < item.Tid)
        {
            return true;
        }
        if (Tid > item.Tid)
        {
            return false;
        }

        if (Count > item.Count)
        {
            return true;
        }

        if (Count < item.Count)
        {
            return false;
        }

        return false;
    }

    public int MergeItem(uint tid, uint expireDate, bool bind, int amount)
    {
        if (!IsMergeable(tid, expireDate, bind))
        {
            return 0;
        }

        int _amount = amount;
        if (PileLimit < 1)
        {
            UELogMan.LogError("MergeItem Error : PileLimit < 1, tid == " + tid);
        }

        // Uses the same capping as MergePile, gated by IsMergeable, which makes the same checks as
        // CanMergePile.
        if (Count + _amount > PileLimit)
        {
            _amount = PileLimit - Count;
        }

        Count += _amount;

        return _amount;
    }

    public void InitNewItemState()
    {

    }

    public bool IsMergeable(uint tid, uint expireDate, bool isBind)
    {
        if (!IsPileLimit())
        {
            return false;
        }

        if (Count >= PileLimit)
        {
            return false;
        }

        if (Tid != tid)
        {
            return false;
        }

        if (ExpireDate != expireDate)
        {
            return false;
        }

        if (IsBind() != isBind)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Compares this stack against another item's template, expiry and bound state; a null source
    /// never merges.
    /// </summary>
    public bool IsMergeable(UEIvtrItem itemSrc)
    {
        if (itemSrc == null)
        {
            return false;
        }

        return IsMergeable(itemSrc.Tid, itemSrc.ExpireDate, itemSrc.IsBind());
    }

    //锁定道具...
    public void Freeze(bool isLock)
    {
        Frozen = isLock;
    }

    public string GetLinkName()
    {
        // Name is inserted into the localized ITEM_LINK_NAME format string.
        return string.Format(UEGlobal.GetString("ITEM_LINK_NAME"), Name);
    }

    //获取带颜色的链接名字
    public string GetLinkNameWithColor()
    {
        // Puts the quality colour prefix in front of the link name and closes it with "[-]".
        return GetNameColorStr() + GetLinkName() + "[-]";
    }

    //获取带颜色的名字
    public string GetNameWithColor()
    {
        return GetNameColorStr() + Name + "[-]";
    }

    //获取道具的界配图片id
    public virtual uint GetLevelPathId()
    {
        return 0;
    }
};
