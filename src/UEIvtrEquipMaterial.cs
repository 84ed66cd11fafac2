/*
 * Equipment material item. The constructor sets the class id and, when the game and its data
 * manager exist, loads the EQUIP_MATERIAL_ESSENCE for the template id to fill the common
 * properties and the name. GetLevelPathId returns that essence's level icon, or 0 when none was
 * loaded.
 */
using UnityEngine;

public class UEIvtrEquipMaterial : UEIvtrItem
{
    public EQUIP_MATERIAL_ESSENCE DBEssence
    {
        get;
        set;
    }

    public UEIvtrEquipMaterial(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_EQUIPMATERIAL;

        DataMan dataMana = (UEGlobal.GetGame() != null) ? UEGlobal.GetDataMan() : null;
        if (dataMana == null)
        {
            return;
        }

        DATA_TYPE datatype;
        // The as-cast gives null when tid resolves to another essence type; the item then keeps
        // its default properties and a null Name.
        DBEssence = dataMana.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out datatype) as EQUIP_MATERIAL_ESSENCE;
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
