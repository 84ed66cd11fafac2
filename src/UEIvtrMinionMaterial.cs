/*
 * Minion material item. The constructor sets its class id and, when the game and data manager
 * exist, loads the MINION_MATERIAL_ESSENCE for the template id to fill the common properties and
 * the name. A missing or mistyped essence leaves the defaults and a null Name.
 */
using UnityEngine;

public class UEIvtrMinionMaterial : UEIvtrItem
{
    public MINION_MATERIAL_ESSENCE DBEssence
    {
        get;
        set;
    }

    public UEIvtrMinionMaterial(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_MINIONMATERIAL;

        DataMan dataMana = (UEGlobal.GetGame() != null) ? UEGlobal.GetDataMan() : null;
        if (dataMana == null)
        {
            return;
        }

        DATA_TYPE datatype;
        DBEssence = dataMana.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out datatype) as MINION_MATERIAL_ESSENCE;
        if (DBEssence == null)
        {
            return;
        }
        //初始化道具的通用属性
        InitItemCommonData(DBEssence.item_prop);

        Name = DBEssence.name;
    }
}
