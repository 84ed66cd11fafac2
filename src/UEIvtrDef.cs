/// <summary>
/// 物品栏定义(用于客户端显示)
/// </summary>
public class IVTR_SIZE
{
    /// <summary>
    /// Slot counts for each pack, used for display.
    /// </summary>
    public const int EQUIPPACK = 10;
    public const int TASKPACK = 20;
    public const int PETPACK = 16;
    public const int DEALPACK = 36;
    public const int NPCPACK = 48;

    public const int BUYPACK = 6;
    public const int SELLPACK = 6;
    public const int TEMPPACK = 4;

    public const int HUNGERSELL = 8;
    public const int NUM_NPCIVTR = 8;
}

/// <summary>
/// One item move between inventory slots, as passed to the shortcut manager. MoveMultiItem sets tid
/// to 0 when the destination ended up empty.
/// </summary>
public class MoveIvtrItem
{
    public uint tid;
    public IVTR_TYPE srcIvtrType;
    public int srcSlot;
    public IVTR_TYPE destIvtrType;
    public int destSlot;

    public MoveIvtrItem()
    {
        srcSlot = destSlot = 0;
        tid = 0;
        srcIvtrType = IVTR_TYPE.IVTR_INVALID;
        destIvtrType = IVTR_TYPE.IVTR_INVALID;
    }

    public MoveIvtrItem(uint tid, IVTR_TYPE srcIvtrType, int srcSlot, IVTR_TYPE destIvtrType, int destSlot)
    {
        this.tid = tid;
        this.srcIvtrType = srcIvtrType;
        this.srcSlot = srcSlot;
        this.destIvtrType = destIvtrType;
        this.destSlot = destSlot;
    }
}

/// <summary>
/// One placement for SortItem: the item at srcIndex goes to dstIndex in the new layout.
/// </summary>
public class SortIvtrItem
{
    public int srcIndex;
    public int dstIndex;

    public SortIvtrItem()
    {
        dstIndex = srcIndex = 0;
    }

    public SortIvtrItem(int srcIndex, int dstIndex)
    {
        this.srcIndex = srcIndex;
        this.dstIndex = dstIndex;
    }
}

public class UEIvtrDef
{
    public const int INVALID_SLOT = -1;
    public const int INVALID_SPECIAL_LVL = -1;

    public const int EQUIP_WEAPON           = 0;
    public const int EQUIP_HELMET           = 1;
    public const int EQUIP_SHOULDER         = 2;
    public const int EQUIP_WRIST            = 3;
    public const int EQUIP_BREAST           = 4;
    public const int EQUIP_BELT             = 5;
    public const int EQUIP_PANTS            = 6;
    public const int EQUIP_SHOES            = 7;
    public const int EQUIP_NECKLACE         = 8;
    public const int EQUIP_RING             = 9;
    public const int EQUIP_NUMBER           = 10;// number of equipments

	public const int EQUIP = 10;
	
    /// <summary>
    /// Bit flags, so one bind state can hold several of them.
    /// </summary>
    public const uint STATE_BIND            = 0x00000001;           //绑定物品
    public const uint STATE_EQUIP_BIND      = 0x00000002;       //装备绑定
    public const uint STATE_PICK_BIND       = 0x00000004;        //拾取绑定

    /// <summary>
    /// Maps the lowest set bit among the first EQUIP_NUMBER bits to a slot value. Example: mask
    /// 0x24 has bits 2 and 5 set and gives slot value 2. A mask with none of those bits set gives
    /// INVALID.
    /// </summary>
    public static EQUIPMENT_SLOT GetEquipSlot(uint equipmask)
    {
        for (int i = 0; i < EQUIP_NUMBER; i++)
        {
            uint tempmask = (uint)(1 << i);
            if ((equipmask & tempmask) > 0)
            {
                return (EQUIPMENT_SLOT)i;
            }
        }

        return EQUIPMENT_SLOT.INVALID;
    }
}
