/*
 * Red point on the forge tab of the equipment dialog, lit when some composable equipment would
 * beat what is worn. For each compose match type it gets the profession's equipment list and runs
 * CheckComposeCondition, which fills three flags by ref. A candidate qualifies when it has enough
 * materials or meets the level condition, meets the blue condition too, and IsBetterEquipment
 * agrees. The first qualifying candidate returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointEquipCompose : UERedPointBase
{
    public UERedPointEquipCompose()
    {
    }

    public override bool CanShow()
    {
        // These flags are declared once and passed by ref to every CheckComposeCondition call,
        // which writes into the same variables each time.
        bool needsEnough = false;
        bool meetLevelCond = false;
        bool meetBlueCond=false;
        List<UEEqiupForgeMan.EQUIP_LEVEL_ID> levelList = UEEqiupForgeMan.GetInstance().GetComposeMatchTypes();
        for (int i = 0; i < levelList.Count; i++)
        {
            List<EQUIPMENT_ESSENCE> equipEssenceLst = UEEqiupForgeMan.GetInstance().GetProfessionEquip(levelList[i]);
            if (equipEssenceLst == null)
            {
                // A null list for any match type ends the whole scan, so later types are never
                // checked.
                break;
            }
            // compMaterial is passed by ref to receive the materials; it is not read here.
            List<UEEqiupForgeMan.COMPOSE_MATERIAL> compMaterial = null;
            for (int j = 0; j < equipEssenceLst.Count; j++)
            {
                UEEqiupForgeMan.GetInstance().CheckComposeCondition(equipEssenceLst[j], true, false, ref compMaterial, ref needsEnough, ref meetLevelCond, ref meetBlueCond);
                if (needsEnough || meetLevelCond)
                {
                    if (meetBlueCond)
                    {
                        bool isBeenter = IsBetterEquipment(equipEssenceLst[j]);
                        
                        if (isBeenter)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    protected override void SetRedPointBtns()
    {
        DlgEquipMain dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg.GetTabCell(DlgEquipMain.ChildPanelEnum.forge));
        }
    }
    /// <summary>
    /// Returns true unless a worn item with the same equip_mask outranks the candidate, either by a
    /// higher level or by equal level with quality at least as high. For example, worn level 40
    /// quality 3 against candidate level 40 quality 4 gives true, and worn quality 4 gives false.
    /// With no host equipment it returns true. The scan never sets the result back to true, so any
    /// one outranking item makes it false.
    /// </summary>
    public static bool IsBetterEquipment(EQUIPMENT_ESSENCE essence)
    {
        bool ret = true;
        UEInventory equips = UEGlobal.GetHostEquipment();
        if (equips != null)
        {
            for (int i = 0; i < equips.GetSize(); ++i)
            {
                UEIvtrEquip item = equips.GetItem(i, false) as UEIvtrEquip;
                if (item != null && item.EquipMask==essence.equip_mask)
                {
                    if(item.GetEquipmentLevel()>essence.level)
                    {
                        ret = false;
                    }
                    if(item.GetEquipmentLevel()==essence.level && item.Quality>=essence.item_prop.item_quality)
                    {
                        ret = false;
                    }
                }
            }
        }
        return ret;
    }
}
