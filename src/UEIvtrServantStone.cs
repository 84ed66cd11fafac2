/*
 * Defines two item types: a gift bag that only sets its class id, and a servant stone. The servant
 * stone loads its SERVANT_STONE_ESSENCE for the template id when the game and data manager exist,
 * and copies the common properties and name from it. Its GetLevelPathId returns that essence's
 * level icon, or 0 when the lookup produced nothing.
 */
using UnityEngine;

public class UEIvtrGiftBag : UEIvtrItem
{
    public UEIvtrGiftBag(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_GIFTBAG;
    }
}

public class UEIvtrServantStone : UEIvtrItem
{
    public SERVANT_STONE_ESSENCE DBEssence
    {
        get;
        set;
    }

    public UEIvtrServantStone(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_SERVANTSTONE;

        DataMan dataMana = (UEGlobal.GetGame() != null) ? UEGlobal.GetDataMan() : null;
        if (dataMana == null)
        {
            return;
        }

        DATA_TYPE datatype;
        DBEssence = dataMana.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out datatype) as SERVANT_STONE_ESSENCE;
        if (DBEssence == null)
        {
            return;
        }
        //初始化道具的通用属性
        InitItemCommonData(DBEssence.item_prop);

        Name = DBEssence.name;
    }

    public override uint GetLevelPathId()
    {
        if (DBEssence != null)
        {
            return DBEssence.level_icon;
        }

        return 0;
    }
}
