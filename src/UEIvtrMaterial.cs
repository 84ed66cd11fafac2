/*
 * Material item that loads its template essence by id when the game and data manager exist; if the
 * manager or a matching material essence is missing, it keeps only its base data and has no name
 * set.
 */
using UnityEngine;

public class UEIvtrMaterial : UEIvtrItem
{
    public COMMON_MATERIAL_ESSENCE DBEssence { get; set; }

    public UEIvtrMaterial(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_MATERIAL;

        DataMan pDM = (UEGlobal.GetGame() != null) ? UEGlobal.GetDataMan() : null;
        if (null == pDM)
            return;

        DATA_TYPE eType;
        DBEssence = pDM.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out eType) as COMMON_MATERIAL_ESSENCE;
        if (null == DBEssence)
            return;

        InitItemCommonData(DBEssence.item_prop);
        Name = DBEssence.name;
    }
}
