/*
 * Routes league activity packets from the game server to the league activity manager, the chaos
 * war and sacrifice managers, the host player and league dialogs, all reached through UEGlobal.
 * The war, dinner and boss info packets share one manager entry point that takes an activity type.
 * Result, experience, rank and sacrifice packets each update their own state and dialogs.
 * RegistGSCmdLeagueActivity binds the private handlers to numeric command ids, and every handler
 * returns ERROR_SUCCESS, including when a manager or dialog is missing.
 */
using LANRAREL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class UEGSCmdLeagueActivity
{
    // League Faction Free War Info
    private static int On_GSCmd_LEAGUE_FREE_WAR_INFO(UEGSCmd gsCmd)
    {
        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            // The raw packet is passed on uncast, tagged with the War type; the dinner and boss
            // info handlers below make the same call with their own types.
            UEGlobal.GetLeagueActivityMan().On_GSCmd_LEAGUE_ACTIVITY_INFO(
                UELeagueActivityMan.LeagueActivityType.War, gsCmd);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Faction Free War Result
    private static int On_GSCmd_LEAGUE_FREE_WAR_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CLeagueFreeWarResult pPacket = gsCmd as UEGSS2CLeagueFreeWarResult;
        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            // The war is marked as ended before the result dialog opens, and the dialog opens even
            // when no manager exists.
            UEGlobal.GetLeagueActivityMan().OnLeagueActivityEnd(
                UELeagueActivityMan.LeagueActivityType.War);
        }
        DlgLeagueWarResult dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarResult>(false);
        if (dlg != null)
        {
            dlg.SetResult(pPacket);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Activity Task Exp
    private static int On_GSCmd_LEAGUE_ACTIVITY_EXP(UEGSCmd gsCmd)
    {
        UEGSS2CLEAGUE_ACTIVITY_EXP pPacket = gsCmd as UEGSS2CLEAGUE_ACTIVITY_EXP;

        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            // The packet's numeric type is cast directly to LeagueActivityType, so its value must
            // match that enum's numbering.
            UEGlobal.GetLeagueActivityMan().OnReceiveTaskExp(
                pPacket.exp, (UELeagueActivityMan.LeagueActivityType)pPacket.type);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Faction Free War Self Info
    private static int On_GSCmd_FREEWAR_SELF(UEGSCmd gsCmd)
    {
        UEGSS2CLEAGUE_FREEWAR_SELF pPacket = gsCmd as UEGSS2CLEAGUE_FREEWAR_SELF;
        // Both the manager and its league war object must exist, otherwise the self score is
        // dropped.
        if (UEGlobal.GetLeagueActivityMan() != null && UEGlobal.GetLeagueActivityMan().GetLeagueWar() != null)
        {
            UEGlobal.GetLeagueActivityMan().GetLeagueWar().SetSelfScore(pPacket);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League DINNER info
    private static int On_GSCmd_LEAGUE_DINNER_INFO(UEGSCmd gsCmd)
    {
        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            UEGlobal.GetLeagueActivityMan().On_GSCmd_LEAGUE_ACTIVITY_INFO(
                UELeagueActivityMan.LeagueActivityType.Dinner, gsCmd);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Killer Top List
    private static int On_GSCmd_League_Killer_Top_List(UEGSCmd gsCmd)
    {
        UEGSS2CLeagueKillerTopList pPacket = gsCmd as UEGSS2CLeagueKillerTopList;
        DlgLeagueRank pDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueRank>();
        if (pDlg != null)
        {
            pDlg.RefreshInfo(pPacket);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Boss Activity Info
    private static int On_GSCmd_LEAGUE_BOSS_ACTIVITY_INFO(UEGSCmd gsCmd)
    {
        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            UEGlobal.GetLeagueActivityMan().On_GSCmd_LEAGUE_ACTIVITY_INFO(
                UELeagueActivityMan.LeagueActivityType.Boss, gsCmd);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // League Boss Activity Result
    private static int On_GSCmd_LEAGUE_BOSS_ACTIVITY_RESULT(UEGSCmd gsCmd)
    {
        // The boss result is acknowledged without changing any state.
        return PacketProcessFactory.ERROR_SUCCESS;
    }


    // League Sacrifice Data
    private static int On_GSCmd_SACRIFICE_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CSacrifiteData pPacket = gsCmd as UEGSS2CSacrifiteData;
        
        if (UEGlobal.GetChaorsWarMan() != null)
        {
            CHAOS_WAR_CONFIG pConfig = UEGlobal.GetChaorsWarMan().GetChaorsWarConfig();
            if (pConfig != null)
            {
                int remain = pConfig.chaos_war_item_tid;
                int maxRemain = pConfig.chaos_war_item_max_num;

                // Sets today's remaining item count. An empty ChaosWarInfo means the full maximum
                // remains; otherwise each entry whose ChaosWarTid matches the config id sets
                // remaining to maximum minus CommonItemNum. With a maximum of 10 and CommonItemNum
                // 3 the result is 7; if no entry matches, the previous value is kept.
                if (pPacket.ChaosWarInfo.Length == 0)
                {
                    UEGlobal.GetChaorsWarMan().todayGetItemRemain = maxRemain; //我还没有打开过，所以剩余的是最大值
                }
                else
                {
                    for (int i = 0; i < pPacket.ChaosWarInfo.Length; i++)
                    {
                        if (pPacket.ChaosWarInfo[i].ChaosWarTid == pConfig.id)
                        {
                            UEGlobal.GetChaorsWarMan().todayGetItemRemain = maxRemain - pPacket.ChaosWarInfo[i].CommonItemNum;
                        }
                    }
                }

                DlgChaosBattleAward dld3 = UEGlobal.GetUIMan().GetDialog<DlgChaosBattleAward>();
                if (dld3 != null)
                {
                    dld3.setMainRemainLabel();
                }
            }
        }

        UEHostPlayer pHost = UEGlobal.GetHostPlayer();
        if (pHost != null)
        {
            // The host's help time and the sacrifice manager's refresh timestamp are each set only
            // when their owner exists, and both are set before the dialogs below refresh.
            pHost.HelpSacrificeTime = pPacket.HelpTime;
		}
		if(UEGlobal.GetSacrificeMan()!=null){
			UEGlobal.GetSacrificeMan().mRefreshTime = pPacket.Refresh_timestamp;
		}
        // Update DlgLeagueSacrifice
        DlgLeagueSacrifice pDlgSacrifice = UEGlobal.GetUIMan().GetDialog<DlgLeagueSacrifice>();
        if (pDlgSacrifice != null)
        {
            pDlgSacrifice.RefreshInfo(pPacket.Infos, pPacket.Refresh_timestamp);
        }

        DlgLeagueSacrificeAssist pDlgAssist = UEGlobal.GetUIMan().GetDialog<DlgLeagueSacrificeAssist>();
        if (pDlgAssist != null)
        {
            pDlgAssist.RefreshHelpTime();
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    // Complete Sacrifice
    private static int On_GSCmd_SACRIFICE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CSacrifiteRe pPacket = gsCmd as UEGSS2CSacrifiteRe;

        UESacrificeMan.SacrificeState state;
        // A helper_id of 0 is treated as self completion (Complete_Selt). Any other id is a
        // helper: if the name is found it is formatted into the notice, otherwise a generic league
        // notice shows, and the state becomes Complete_Other.
        if(pPacket.helper_id == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_RE_OK"), DlgTipMan.MessageType.ERROR);
            state = UESacrificeMan.SacrificeState.Complete_Selt;
        }
        else
        {
            string name = UEGlobal.GetPlayerName(pPacket.helper_id, false);
            if (string.IsNullOrEmpty(name))
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_RE_LEAGUE_OK"), DlgTipMan.MessageType.ERROR);
            }
            else
            {
                UEGlobal.ShowNotify(String.Format(UEGlobal.GetString("SACRIFICE_RE_OTHER_OK"), name), DlgTipMan.MessageType.ERROR);
            }
            state = UESacrificeMan.SacrificeState.Complete_Other;
        }

        DlgLeagueSacrifice pDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueSacrifice>();
        if (pDlg != null)
        {
            // The chosen state reaches the sacrifice dialog together with the altar and helper
            // ids, but only if the dialog exists.
            pDlg.CompleteAltar(pPacket.altar_id, pPacket.helper_id, state);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    public static void RegistGSCmdLeagueActivity(UEGSCmdHandler handler)
    {
        // A null handler registers nothing.
        if (handler == null) return;


        handler.RegisterCmdHandler(163, On_GSCmd_LEAGUE_FREE_WAR_INFO);

        handler.RegisterCmdHandler(164, On_GSCmd_LEAGUE_FREE_WAR_RESULT);

        handler.RegisterCmdHandler(167, On_GSCmd_LEAGUE_ACTIVITY_EXP);

        handler.RegisterCmdHandler(165, On_GSCmd_FREEWAR_SELF);

        handler.RegisterCmdHandler(168, On_GSCmd_LEAGUE_DINNER_INFO);

        handler.RegisterCmdHandler(177, On_GSCmd_League_Killer_Top_List);

        handler.RegisterCmdHandler(182, On_GSCmd_LEAGUE_BOSS_ACTIVITY_INFO);

        handler.RegisterCmdHandler(183, On_GSCmd_LEAGUE_BOSS_ACTIVITY_RESULT);

        handler.RegisterCmdHandler(178, On_GSCmd_SACRIFICE_DATA);

        handler.RegisterCmdHandler(179, On_GSCmd_SACRIFICE_RE);
    }
}
