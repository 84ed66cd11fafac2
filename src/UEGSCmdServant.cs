/*
 * Applies servant-related server commands to the client's servant state and refreshes whichever
 * servant dialogs are currently open. Each handler casts the incoming UEGSCmd to its message type,
 * then updates UEHostServant or a player's servant shape. It then asks the UI manager for specific
 * dialogs and refreshes those that exist. Reply handlers check the ret code first, report failures
 * through UEGlobal.NotifyGSError and return before touching state or dialogs. RegistGSCmdServant
 * binds each handler to its opcode, and this binding is what lets these messages reach the
 * handlers.
 */
using UnityEngine;
using LANRAREL;
using System.Collections.Generic;

public class UEGSCmdServant
{
    public UEGSCmdServant() { }

    /// <summary>
    /// Sets the servant shape on the player whose ID the message carries; the shape dialog is
    /// refreshed even when that player is not found locally.
    /// </summary>
    static public int On_GSCmd_PLAYER_CHANGE_SERVANT_SHAPE( UEGSCmd gsCmd )
    {
        UEGSS2CPlayerChangeServantShape cmdInfo = gsCmd as UEGSS2CPlayerChangeServantShape;
        UEPlayer entity = UEGlobal.GetPlayer(cmdInfo.playerID);
        if (entity != null)
        {
            entity.SetServant(cmdInfo.servantShapeID);
        }

        DlgServantShape castShapeDlg = UEGlobal.GetUIMan().GetDialog<DlgServantShape>();
        if (castShapeDlg != null)
            castShapeDlg.UpdateView();
        return 0;
    }

    //servant data
    static public int On_GSCmd_SERVANT_DATA(UEGSCmd gsCmd)
    {
        // Full servant sync in three passes: stats for each listed servant are copied first, then
        // shapes are activated, then summons are placed. Entries that are null, or whose tid has
        // no local ServantItem, are skipped without error.
        UEGSS2CServantData cmdInfo = gsCmd as UEGSS2CServantData;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        //系统开启可举唤灵数量，小于1，为对应客户端功能开启
        hostServant.SummonLocationNum = cmdInfo.summon_location_num;

        for (int i = 0; i < cmdInfo.servant_count; i++)
        {
            InfoServant data = cmdInfo.servant[i];
            if (data == null)
                continue;
            UEHostServant.ServantItem servantItem = hostServant.GetServantItem(data.tid);
            if (servantItem != null)
            {
                // Any servant present in the sync is marked active, so a servant the server lists
                // counts as owned on the client.
                servantItem.Actived = true;
                servantItem.StarNum = data.star_num;
                servantItem.Level = data.level;
                servantItem.Exp = data.exp;
                servantItem.FightPower = data.fight_power;
                servantItem.Attack = data.attack;
                servantItem.Defence = data.defence;
                servantItem.HP = data.hp;
                // Only the first skill_num skill entries are applied through SetSkillPoint; skills
                // not listed are not touched here.
                for (int j = 0; j < data.skill_num; j++)
                {
                    servantItem.SetSkillPoint(data.skill_point[j].skill, data.skill_point[j].point);
                }
            }
        }

        // Shape IDs are activated one by one, reading only the first shape_count entries of
        // active_shape.
        for (int i = 0; i < cmdInfo.shape_count; i++)
        {
            hostServant.ActiveServantShape(cmdInfo.active_shape[i]);
        }

        // Each summon_info entry places servant tid into its summon location.
        for (int i = 0; i < cmdInfo.summon_count; i++)
        {
            hostServant.SummonServant(cmdInfo.summon_info[i].tid, cmdInfo.summon_info[i].location);
        }

        return 0;
    }

    //servant info change
    static public int On_GSCmd_SERVANT_INFO_CHANGE(UEGSCmd gsCmd)
    {
        // Updates one servant from the message and refreshes the info, collection and exp-stone
        // dialogs. A level rise also calls the host's in-world servant level-up hook and shows the
        // exp-stone result.
        UEGSS2CServantInfoChange cmdInfo = gsCmd as UEGSS2CServantInfoChange;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        InfoServant data = cmdInfo.servant;
        if (data == null)
            return 0;

        bool levelUp = false;

        // When the tid is unknown, servantItem stays null and levelUp stays false, but the dialogs
        // below are still refreshed.
        UEHostServant.ServantItem servantItem = hostServant.GetServantItem(data.tid);
        if (servantItem != null)
        {
            // Level is compared before it is overwritten below; comparing afterwards would always
            // give false. Example: stored level 4 and incoming level 5 gives true, while incoming
            // 4 gives false.
            levelUp = servantItem.Level < data.level;

            servantItem.Actived = true;
            servantItem.StarNum = data.star_num;
            servantItem.Level = data.level;
            servantItem.Exp = data.exp;
            servantItem.FightPower = data.fight_power;
            servantItem.Attack = data.attack;
            servantItem.Defence = data.defence;
            servantItem.HP = data.hp;
            for (int i = 0; i < data.skill_num; i++)
            {
                servantItem.SetSkillPoint(data.skill_point[i].skill, data.skill_point[i].point);
            }
        }
        //let UIDlg know that info changed
        DlgServantInfo infoDlg = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
        if (infoDlg != null)
        {
            infoDlg.UpdateView(true);
        }

        DlgServantCollection collectionDlg = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
        if (collectionDlg != null)
        {
            collectionDlg.UpdateView(false, true);
        }

        DlgServantExpStone expStoneDlg = UEGlobal.GetUIMan().GetDialog<DlgServantExpStone>();
        if (expStoneDlg != null)
        {
            expStoneDlg.UpdateItem(servantItem);
        }

        if (levelUp)
        {
            // Both the host player and its servant object are checked, since either may be absent.
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Servant != null)
            {
                UEGlobal.GetHostPlayer().Servant.OnServantLevelUpgrade();
            }
            if (expStoneDlg != null)
            {
                // Passes true, whereas the gain-exp handler passes false, which per its comment
                // shows the absorb effect directly.
                expStoneDlg.ShowAddExpResult(data.tid, true);
            }
        }//show levelup effect

        return 0;
    }

    //servant gain exp
    static public int On_GSCmd_SERVANT_GAIN_EXP(UEGSCmd gsCmd)
    {
        // Adds exp_add to one servant when tid is nonzero, or to every summoned servant when tid
        // is 0. It records which IDs changed so that dialogs refresh only where needed.
        UEGSS2CServantGainExp cmdInfo = gsCmd as UEGSS2CServantGainExp;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        // Holds GetID() of each updated item; used below to decide whether the info dialog
        // refreshes and which results the exp-stone dialog shows.
        List<uint> changedServants = new List<uint>();

        //one
        if (cmdInfo.tid != 0)
        {
            UEHostServant.ServantItem servantItem = hostServant.GetServantItem(cmdInfo.tid);
            if (servantItem == null)
            {
                BelraVex.UELogMan.LogError("ServantGainExp, cannot find servant: " + cmdInfo.tid, BelraVex.LoggerFile.LF_DEFAULT);
                // Returning here skips every dialog refresh, since nothing was changed.
                return 0;
            }
            servantItem.Exp += cmdInfo.exp_add;
			changedServants.Add(servantItem.GetID());
        }
        //all
        else
        {
            // Empty summon slots are null and skipped; with no summoned servants the list stays
            // empty and the info dialog is not refreshed.
            for (int i = 0; i < hostServant.ArrSummonedServant.Length; i++)
            {
                if (hostServant.ArrSummonedServant[i] != null)
                {
                    hostServant.ArrSummonedServant[i].Exp += cmdInfo.exp_add;
					changedServants.Add(hostServant.ArrSummonedServant[i].GetID());
                }
            }
        }

        //let UIDlg know that info changed
        DlgServantInfo infoDlg = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
        // The info dialog refreshes only when the servant it shows received exp. For example,
        // showing ID 7 while only ID 9 changed leaves it untouched.
        if (infoDlg != null && infoDlg.Item != null)
        {
			for (int i = 0; i < changedServants.Count; i++)
			{
				if (infoDlg.Item.GetID() == changedServants[i])
				{
					infoDlg.UpdateView(true);
				}
			}
        }

        DlgServantCollection collectionDlg = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
        if (collectionDlg != null)
        {
            collectionDlg.UpdateView(false, true);
        }

        DlgServantExpStone expStoneDlg = UEGlobal.GetUIMan().GetDialog<DlgServantExpStone>();
        if (expStoneDlg != null)
        {
            // The full view refresh and per-servant result display run only in the single-servant
            // case.
            if (cmdInfo.tid != 0)
            {
                expStoneDlg.UpdateView();
				for (int i = 0; i < changedServants.Count; i++)
				{
					expStoneDlg.ShowAddExpResult(changedServants[i], false); //false直接显示吸收效果
				}
            }
            // Called in both cases, with 0 as the argument when exp went to all summoned servants.
            expStoneDlg.UpdateItemExp(cmdInfo.tid);
        }
        return 0;
    }

    //servant packback
    static public int On_GSCmd_SERVANT_PACKBACK(UEGSCmd gsCmd)
    {
        UEGSS2CServantPayback cmdInfo = gsCmd as UEGSS2CServantPayback;

        return 0;
    }

    //servant unlock re
    static public int On_GSCmd_SERVANT_UNLOCK_SUMMON_LOCATION_RE(UEGSCmd gsCmd)
    {
        // On success, stores the new summon location count from the reply, refreshes the summon
        // slot dialog and shows a success tip.
        UEGSS2CServantUnlockSummonLocationRe cmdInfo = gsCmd as UEGSS2CServantUnlockSummonLocationRe;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        GS_ERROR ret = (GS_ERROR)cmdInfo.ret;
        if (ret != GS_ERROR.ERR_SUCCESS)       // 服务器出 Error 默认选择一种 错误处理机制
        {
            UEGlobal.NotifyGSError(ret);
            return 0;
        }
        else
        {
            hostServant.SummonLocationNum = cmdInfo.location_num;
        }

        DlgServantSummonSlot summonSlot = UEGlobal.GetUIMan().GetDialog<DlgServantSummonSlot>();
        if (summonSlot != null)
            summonSlot.UpdateView();

        UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_GET_NEW_SUMMON_SLOT"), DlgTipMan.MessageType.SUCCES);

        return 0;
    }

    //servant summon re, plug and unplug
    static public int On_GSCmd_SERVANT_SUMMON_RE(UEGSCmd gsCmd)
    {
        // Applies each returned tid and location pair through SummonServant, then refreshes the
        // main, collection and summon dialogs. The loop reads the first count entries.
        UEGSS2CServantSummonRe cmdInfo = gsCmd as UEGSS2CServantSummonRe;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        GS_ERROR ret = (GS_ERROR)cmdInfo.ret;
        if (ret != GS_ERROR.ERR_SUCCESS)       // 服务器出 Error 默认选择一种 错误处理机制
        {
            UEGlobal.NotifyGSError(ret);
            return 0;
        }
        else
        {
            for (int i = 0; i < cmdInfo.count; i++)
            {
                hostServant.SummonServant(cmdInfo.summon_info[i].tid, cmdInfo.summon_info[i].location);
            }
        }

        DlgServantMain mainDlg = UEGlobal.GetUIMan().GetDialog<DlgServantMain>();
        if (mainDlg != null)
            mainDlg.UpdateView();

        DlgServantCollection collectionDlg = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
        if (collectionDlg != null)
            collectionDlg.UpdateView(false, false);

        DlgServantSummon summonDlg = UEGlobal.GetUIMan().GetDialog<DlgServantSummon>();
        if (summonDlg != null)
            summonDlg.UpdateView();

        return 0;
    }

    static public int On_GSCmd_SERVANT_UNLOCK_SHAPE(UEGSCmd gsCmd)
    {
        // Activates the single shape in the message and refreshes the shape dialog if it is open.
        UEGSS2CServantUnlockShape cmdInfo = gsCmd as UEGSS2CServantUnlockShape;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        hostServant.ActiveServantShape(cmdInfo.shape_id);
        
        DlgServantShape castShapeDlg = UEGlobal.GetUIMan().GetDialog<DlgServantShape>();
        if (castShapeDlg != null)
            castShapeDlg.UpdateView();

        return 0;
    }

    static public int On_GSCmd_SERVANT_UPGRADE_RE(UEGSCmd gsCmd)
    {
        // The tip shown and the activation report both depend on whether the servant was already
        // active before the new star count is applied.
        UEGSS2CServantUpgradeRe cmdInfo = gsCmd as UEGSS2CServantUpgradeRe;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
            return 0;

        GS_ERROR ret = (GS_ERROR)cmdInfo.ret;
        if (ret != GS_ERROR.ERR_SUCCESS)       // 服务器出 Error 默认选择一种 错误处理机制
        {
            UEGlobal.NotifyGSError(ret);
            return 0;
        }
        else
        {
            UEHostServant.ServantItem servantInfo = hostServant.GetServantItem(cmdInfo.tid);
            if (servantInfo != null)
            {
                // Actived is read before SetServantStarNum below. An inactive servant is treated
                // as newly activated: it gets the activation tip and a PET/OWN growth report with
                // its tid and level, instead of the upgrade tip.
                if (servantInfo.Actived)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_UPGRADE_SUCCESS"), DlgTipMan.MessageType.SPECIAL);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_ACTIVE_SUCCESS"), DlgTipMan.MessageType.SPECIAL);
                    if (UEGlobal.GetHostServant() != null)
                    {
                        if (UEGlobal.GetHostServant().GetServantItem(cmdInfo.tid) != null)
                        {
                            UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.PET, GROWTHY_USERITEM_STATETYPE.OWN, cmdInfo.tid.ToString(), UEGlobal.GetHostServant().GetServantItem(cmdInfo.tid).Level.ToString());
                        }
                    }
                }
            }

            // The star count is written even when no local item was found above.
            hostServant.SetServantStarNum(cmdInfo.tid, cmdInfo.star_num);
            
            DlgServantInfo infoDlg = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
            if (infoDlg != null)
            {
                infoDlg.UpdateView(cmdInfo.tid, true);
            }

            DlgServantCollection collectionDlg = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
            if (collectionDlg != null)
            {
                collectionDlg.UpdateView(false, true);
            }

            UEServantUitl.CheckUnlockServantShape(cmdInfo.tid);
        }
        
        return 0;
    }


    /// <summary>
    /// Binds nine opcodes to the handlers above; a null handler registers nothing.
    /// </summary>
    static public void RegistGSCmdServant(UEGSCmdHandler handler)
    {
        if (handler == null)
            return;
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.PLAYER_CHANGE_SERVANT_SHAPE, On_GSCmd_PLAYER_CHANGE_SERVANT_SHAPE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_DATA, On_GSCmd_SERVANT_DATA);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_INFO_CHANGE, On_GSCmd_SERVANT_INFO_CHANGE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_GAIN_EXP, On_GSCmd_SERVANT_GAIN_EXP);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_PACKBACK, On_GSCmd_SERVANT_PACKBACK);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_UNLOCK_SUMMON_LOCATION_RE, On_GSCmd_SERVANT_UNLOCK_SUMMON_LOCATION_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_SUMMON_RE, On_GSCmd_SERVANT_SUMMON_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_UPGRADE_RE, On_GSCmd_SERVANT_UPGRADE_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SERVANT_UNLOCK_SHAPE, On_GSCmd_SERVANT_UNLOCK_SHAPE);
    }
}
