/*
 * Turns match results into play-end parameters for analytics. The arena, single-dungeon, battle
 * and chaos-battle builders each return early unless UEDistrictConf.IsSouthEastMobileControl
 * passes. Each fills a UEPlayEndParam with host level, played stage, win state, tag PLAYEND and a
 * game mode, then hands it to SendGrowthyPlayEndEvent.
 */
using System;
using UnityEngine;

public class UEGrowthyMan
{
    public static void SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN rsn, string mid = "")
    {
    }

    public static void SendGrowthyAchievementEvent(GROWTHY_ACHIEVEMENT_TAG tag, GROWTHY_ACHIEVEMENT_CAT cat, string name, uint id)
    {
    }

    public static void SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG tag, int itemid = 0, string itemname = "", int itemprice = 0)
    {
    }

    public static void SendGrowthyGuildEvent(GROWTHY_GUILD_TAG tag, long guildid = 0, short guildlevel = 0)
    {
    }

    public static void SendGrowthyPlayEndEvent(UEPlayEndParam param)
    {
    }

    public static void SendGrowthyItemEvent(UEItemParam param)
    {
    }

    public static void Send3V3DungeonEvent(UEGSS2CArenaResult gs)
    {
        if (gs == null)
            return;

        if (!UEDistrictConf.IsSouthEastMobileControl())
            return;

        //Growthy 3v3 arena tdr event
        byte faction = 0;
        // Finds the host's faction by matching roleId to the host player ID. If the host has no
        // entry, faction stays 0 and is still compared with the winning faction.
        for (int i = 0; i < gs.info.Length; i++)
        {
            if (gs.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                faction = gs.info[i].battle_faction;
                break;
            }
        }

        UEPlayEndParam param = new UEPlayEndParam();

        param.ULV = UEGlobal.GetHostPlayerLevel().ToString();
        param.PlayedStage = UEDungeon.DUNGEON_TYPE.ARENA3V3.ToString();
        // The host wins when its faction equals win_faction. For example, faction 1 with
        // win_faction 1 gives WIN, and faction 1 with win_faction 2 gives LOSE.
        param.Win = faction == (byte)gs.win_faction ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE;
        param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
        param.Mod = GROWTHY_PLAYEND_GMOD.EVENT;
        SendGrowthyPlayEndEvent(param);
    }

    /// <summary>
    /// The grade message and the dungeon config must both be non-null, or nothing is built.
    /// </summary>
    public static void SendSingleDungeonEvent(UEGSS2CInstanceGrade cmd, DYNAMIC_INSTANCE_CONFIG cfg)
    {
        if (cmd == null || cfg == null)
            return;

        if (!UEDistrictConf.IsSouthEastMobileControl())
            return;

        //Growthy SingleDungeonEvent tdr event
        UEPlayEndParam param = new UEPlayEndParam();

        param.PTM = cmd.used_time;
        param.EXPR = (int)cmd.exp;
        param.GOLD = (int)cmd.first_money;
        param.ULV = UEGlobal.GetHostPlayerLevel().ToString();
        // Negative grades are clamped to 0 for the score.
        param.SCR = cmd.grade > 0 ? cmd.grade : 0;
        // Config type 2 is reported as the tutorial stage, with Win and WinDtl left at their
        // defaults. Type 0 becomes SINGLE and any other type becomes TEAM; for example, type 1
        // with grade 0 gives TEAM, LOSE and STAR1.
        if (cfg.type == 2)
        {
            param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
            param.Mod = GROWTHY_PLAYEND_GMOD.TUTORIAL;
            param.PlayedStage = UEDungeon.DUNGEON_TYPE.NEWBIE.ToString();
        }
        else
        {
            // Grade 3 maps to STAR3, 2 to STAR2 and anything else to STAR1, while a grade above 0
            // counts as a win, so grade 1 is a STAR1 win.
            GROWTHY_PLAYEND_PWIN_DTL winDtl = cmd.grade == 3 ? GROWTHY_PLAYEND_PWIN_DTL.STAR3 : 
                cmd.grade == 2 ? GROWTHY_PLAYEND_PWIN_DTL.STAR2 : GROWTHY_PLAYEND_PWIN_DTL.STAR1;
            string type = cfg.type == 0 ? UEDungeon.DUNGEON_TYPE.SINGLE.ToString() : UEDungeon.DUNGEON_TYPE.TEAM.ToString();
            GROWTHY_PLAYEND_PWIN win = cmd.grade > 0 ?  GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE;
            param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
            param.Mod = GROWTHY_PLAYEND_GMOD.DUNGEUN;
            param.PlayedStage = type;
            param.WinDtl = winDtl;
            param.Win = win;
        }

        SendGrowthyPlayEndEvent(param);
    }

    public static void SendBattleDungeonEvent(UEGSS2CBattleResult cmd)
    {
        if (cmd == null)
            return;

        if (!UEDistrictConf.IsSouthEastMobileControl())
            return;

        byte faction = 0;
        Int64 exp = 0;

        // Takes both faction and experience from the host's own entry, so exp stays 0 if the host
        // is absent.
        for (int i = 0; i < cmd.info.Length; i++)
        {
            if (cmd.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                faction = cmd.info[i].battle_faction;
                exp = cmd.info[i].exp;
                break;
            }
        }
        string type = UEDungeon.DUNGEON_TYPE.BATTLE.ToString();
        // Uses the same faction rule as the arena result. In the initializer below, the Int64 exp
        // is cast to int, which in an unchecked context keeps only its low 32 bits.
        GROWTHY_PLAYEND_PWIN win = faction == (byte)cmd.win_faction ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE;
        
        // Growthy end 
        UEPlayEndParam param = new UEPlayEndParam
        {
            ULV = UEGlobal.GetHostPlayerLevel().ToString(),
            PlayedStage = UEDungeon.DUNGEON_TYPE.BATTLE.ToString(),
            Win = win,
            EXPR = (int)exp,
            LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
            Mod = GROWTHY_PLAYEND_GMOD.EVENT
        };

        SendGrowthyPlayEndEvent(param);
    }

    /// <summary>
    /// Needs no result message: the caller supplies the win state and the dungeon type, whose enum
    /// name becomes PlayedStage.
    /// </summary>
    public static void SendChaosBattleDungeonEvent(GROWTHY_PLAYEND_PWIN win,UEDungeon.DUNGEON_TYPE type)
    {
        if (!UEDistrictConf.IsSouthEastMobileControl())
            return;

        UEPlayEndParam param = new UEPlayEndParam
        {
            ULV = UEGlobal.GetHostPlayerLevel().ToString(),
            PlayedStage = type.ToString(),
            Win = win,
            LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
            Mod = GROWTHY_PLAYEND_GMOD.EVENT
        };

        SendGrowthyPlayEndEvent(param);
    }

    public static void SendUserInfo()
    {
    }

    public static void SendUserCharInfo(GROWTHY_USERCHAR_STAT state)
    {
    }

    public static void SendUserItemInfo(GROWTHY_USERITEM_CLASS itemClass, GROWTHY_USERITEM_STATETYPE itemState, string itemID, string itemLevel)
    {
    }
}
