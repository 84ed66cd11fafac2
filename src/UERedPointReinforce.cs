/*
 * Shows the reinforce indicator when a worn equipment piece can be reinforced now: it is below max
 * level, enough of the required item is held, and the money check passes. The level gate from the
 * red-point table applies first. The button set depends on the player's level against the client
 * config's EquipRefinceLevel.
 */
using System.Collections.Generic;

/// <summary>
/// 强化，含升级和洗练
/// </summary>
public class UERedPointReinforce : UERedPointBase
{
    /// <summary>
    /// 判断：已经装备好的装备是否存在可强化的装备,且可强化材料足够并且金钱足够
    /// </summary>
    /// <returns></returns>
    public override bool CanShow()
    {
        //功能在等级culm中没提示过--不提示
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // The limit gate applies only when a host player exists.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].equip_reinforce_limit))
        {
            //等级不够
            return false;
        }




        // A missing equipment inventory gives size 0, so the loop never runs and the result is
        // false.
        UEInventory inven = UEGlobal.GetHostEquipment();
        UEInventory packLib = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        int invenSize = inven != null ? inven.GetSize() : 0;
        // At most the first 10 equipment slots are examined.
        for (int i = 0; i < invenSize && i < 10; i++)
        {
            UEIvtrEquip equipItem = inven.GetItem(i, false) as UEIvtrEquip;
            if (equipItem != null && packLib != null)
            {
                // Counts how many of the required item the equip pack holds.
                int needItemNum = packLib.GetItemTotalNum(equipItem.EquipProp.needTid);
                // Despite its name, this holds the required item count needCount, and it is
                // compared with the held item count below.
                int needMoneyNum = (int)equipItem.EquipProp.needCount;
                // Without treasure data the money check stays false, so no piece qualifies.
                bool enoughMoney = false;
                if (UEGlobal.GetHostTreasure() != null)
                {
                    enoughMoney = UEGlobal.GetHostTreasure().CheckMoney(equipItem.EquipProp.needMoney, false);
                }
                // Example: level 4 of max 10, needCount 3, 5 held, money sufficient, so the result
                // is true. At level 10 of max 10, or with only 2 held, the loop moves on to the
                // next slot.
                if (equipItem.EquipProp.level < equipItem.EquipProp.maxLevel
                                        && needMoneyNum <= needItemNum
                                        && enoughMoney)
                {
                    return true;
                }
            }
        }
        //以上都不存在可强化的装备
        return false;
    }

    /// <summary>
    /// With no config nothing is added. Otherwise the equip dialog's reinforce tab is always added,
    /// and the main-menu equip button is added only while the level is at or below
    /// EquipRefinceLevel. With that value at 20, levels 1–20 get both and level 21 gets only the
    /// tab.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        int userLevel = UEGlobal.GetHostPlayerLevel();

        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf != null)
        {
            if (userLevel <= conf.EquipRefinceLevel)
            {
                DlgMainMenu mainDlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
                if (mainDlg != null)
                {
                    AddBtn(mainDlg._equipButton);
                }
            }

            DlgEquipMain dlgEquip = UEGlobal.GetUIMan().GetDialog<DlgEquipMain>();
            if (dlgEquip != null)
            {
                AddBtn(dlgEquip.GetTabCell(DlgEquipMain.ChildPanelEnum.reinfore));
            }
        }
    }

}//end class
