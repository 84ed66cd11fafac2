/*
 * Static handlers for instance, 3v3 arena, stronghold battle and chaos war server commands, bound
 * to their protocol ids by RegistGSCmdDungeon. Each handler casts the generic command to its
 * concrete type. It then writes into the matching UEGlobal manager (dungeon, arena, battle, chaos
 * war or fight power), opens or refreshes dialogs, and in many cases sends a Growthy analytics
 * event. This class keeps no state of its own; all of it lives in those managers and dialogs.
 * Every handler returns 0, except On_GSCmd_INSTANCE_GRADE, which returns 2 when it stops early
 * because a camera animation is running.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;

// Dungeon GS CMD handler
public class UEGSCmdDungeon
{
    #region GSCMD_HANDLER
    /// <summary>
    /// Branches on the result code. Success closes the arena main dialog if it exists, and
    /// SRC_INST_NO_HP passes tid and who to the team dungeon manager. SRC_INST_NO_PREMITIEM names
    /// the required item in an error notice. Any other code, or a command of another type, does
    /// nothing.
    /// </summary>
    public static int On_GSCmd_INSTANCE_CREATE_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceCreateResult result = gsCmd as UEGSS2CInstanceCreateResult;
        if (result != null)
        {
            if (result.result == (uint)USRC_CODE.SRC_SUCCESS)
            {
                //create dungeon success.
                DlgArenaMain dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
                if (dlg != null)
                {
                    dlg.Close();
                }
            }
            else if (result.result == (uint)USRC_CODE.SRC_INST_NO_HP)
            {                
                // no tickets left, show tips.
                UETeamDungeonMan teamDungeonMan = UEGlobal.GetTeamDungeonMan();
                if (teamDungeonMan != null)
                {
                    teamDungeonMan.PremiseNotEnough(result.tid, result.who);
                }
            }
            else if (result.result == (uint)USRC_CODE.SRC_INST_NO_PREMITIEM)
            {
                // no specified item, show tips.
                DATA_TYPE DataType;
                // The instance config is read by tid from the config id space, and the as cast
                // gives null if that entry holds another type.
                DYNAMIC_INSTANCE_CONFIG Config = UEGlobal.GetDataMan().GetData(result.tid, ID_SPACE.ID_SPACE_CONFIG, out DataType) as DYNAMIC_INSTANCE_CONFIG;
                // Only a positive premise item id goes further. A single item is created just to
                // read its display name for the message.
                if (Config != null && Config.premise_item != null && Config.premise_item.id > 0)
                {
                    UEIvtrItem item = UEIvtrItem.CreateItem((uint)Config.premise_item.id, 0, 1);
                    if (item != null)
                    {
                        // The localized DUNGEON_SINGLE_ERRO_NO_ITEM string is formatted with the
                        // item name and shown as an error notice.
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_SINGLE_ERRO_NO_ITEM"), item.Name), DlgTipMan.MessageType.ERROR, false);
                    }
                }
            }
        }
        return 0;
    }
    public static int On_GSCmd_INSTANCE_CREATE_ASK(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceCreateAsk ack = gsCmd as UEGSS2CInstanceCreateAsk;

        return 0;
    }
    public static int On_GSCmd_INSTANCE_CREATE_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceCreateNotify ntf = gsCmd as UEGSS2CInstanceCreateNotify;

        return 0;
    }
    public static int On_GSCmd_INSTANCE_ENTER_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceEnterResult ntf = gsCmd as UEGSS2CInstanceEnterResult;

        return 0;
    }
    public static int On_GSCmd_INSTANCE_LEAVE_TIME_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceLeaveTimeNotify notify = gsCmd as UEGSS2CInstanceLeaveTimeNotify;

        // Nothing happens while countdown_time is above zero or no dungeon exists. At zero or
        // below, the dungeon is ended whatever the reason.
        if (notify.countdown_time <= 0 && UEGlobal.GetDungeon() != null)
        {
            //上联网疲劳值提示
            if(notify.reason == (byte)GAMEPLAY_TERMINAIED_REASON.GAMEPLAY_TERMINAIED_INTERNET_TIRED
                || notify.reason == (byte)GAMEPLAY_TERMINAIED_REASON.GAMEPLAY_TERMINAIED_FAIL_DEATH
                || notify.reason == (byte)GAMEPLAY_TERMINAIED_REASON.GAMEPLAY_TERMINAIED_FAIL_ATTR)
            {
                // Only the three reasons tested above send this play-end event, and it is sent
                // before EndDungeon is called. The level and stage are read as strings at that
                // moment.
                UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam()
                {
                    ULV = UEGlobal.GetHostPlayerLevel().ToString(),
                    PlayedStage = UEGlobal.GetDungeon().CurTemplID.ToString(), //玩家当前关卡ID
                    LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
                    Mod = GROWTHY_PLAYEND_GMOD.EVENT,
                });
            }         
            UEGlobal.GetDungeon().EndDungeon();
        }

        return 0;
    }
    public static int On_GSCmd_INSTANCE_AWARD(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceAward ntf = gsCmd as UEGSS2CInstanceAward;

        return 0;
    }
    public static int On_GSCmd_INSTANCE_ENTER_FIRSTTIME(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceEnterFirstTime ntf = gsCmd as UEGSS2CInstanceEnterFirstTime;

        return 0;
    }
    public static int On_GSCmd_PLAYER_INSTANCE_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerInstanceInfo ntf = gsCmd as UEGSS2CPlayerInstanceInfo;

        return 0;
    }
    /// <summary>
    /// The auto robot is stopped before anything else, so it stays stopped even when the handler
    /// returns early below.
    /// </summary>
    public static int On_GSCmd_INSTANCE_GRADE(UEGSCmd gsCmd)
    {
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null)
        {
            robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }

        UECamCtrlMan camCtrlMan = UEGlobal.GetGameRun().CamCtrlMan;
        // While the camera controller is playing an animation, the handler returns 2 and none of
        // the grade processing below runs.
        if (camCtrlMan != null && camCtrlMan.GetCurCtrlAsAnim() != null)
        {
            return 2;
        }
        UEGSS2CInstanceGrade cmd = gsCmd as UEGSS2CInstanceGrade;

        DATA_TYPE DataType = DATA_TYPE.DT_INVALID;
        // A missing data manager or config returns 0 with no UI and no Growthy event. Unlike as,
        // this direct cast throws if the entry is some other type.
        DYNAMIC_INSTANCE_CONFIG instanceConfig = UEGlobal.GetDataMan() != null ? (DYNAMIC_INSTANCE_CONFIG)UEGlobal.GetDataMan().GetData(cmd.inst_id, ID_SPACE.ID_SPACE_CONFIG, out DataType) : null;
        if (instanceConfig == null)
        {
            return 0;
        }
        bool isPassLevel = false;
        // isPassLevel becomes true when the instance id equals sp_id or mp_id of any non-null
        // entry in the nested dungeon list. For example, an id_instance of 700 that matches the
        // mp_id of entry [2][3] sets it. The scan does not stop at the first match.
        List<List<UIDataDungeon>> dungeonDatas = UIDataUtil.GetLstDungeons();
        for (int i = 0; i < dungeonDatas.Count; i++)
        {
            for (int j = 0; j < dungeonDatas[i].Count; j++)
            {
                UIDataDungeon dungeonData = dungeonDatas[i][j];
                if (dungeonData != null)
                {
                    if (instanceConfig.id_instance == dungeonData.sp_id || instanceConfig.id_instance == dungeonData.mp_id)
                    {
                        isPassLevel = true;
                    }
                }
            }
        }
        // When the timer dialog is absent, all tween playback is skipped, but the dialogs,
        // counters and events below still run.
        DlgInstanceTime timer = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
        if (cmd.grade == 0)// 副本失败
        {
            // On failure, the tween at index 2 is stopped and the one at index 1 is reset and
            // played; the success path plays index 0 instead.
            if (timer != null)
            {
                timer._passTween[2].StopAll();
                timer._passTween[1].ResetTween(true, false);
                timer._passTween[1].Play(true, false);
            }

            // A failed run on a level found in the dungeon list sets the fight power open type to
            // DUNGEON.
            if (isPassLevel && UEGlobal.GetFightPowerMan() != null)
            {
                UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.DUNGEON);
            }
            BelraVex.UELogMan.LogError("fail...", BelraVex.LoggerFile.LF_DEFAULT);
        }
        else // 副本成功
        {
            UEPreCacheMan.PreCacheInGame(GAME_PRECACHE_DEFINE.DUNGEON_END_UI_EFFECT_ID);// 预加载副本结束画面资源
            // show special tween
            if (timer != null)
            {
                timer._passTween[0].ResetTween(true, false);
                timer._passTween[0].Play(true, false);

                // The fast tween plays when UsedTime is within GradeLimit. For example, 90 against
                // a limit of 120 plays it, while 121 skips it.
                if (timer.UsedTime <= timer.GradeLimit)
                {
                    timer._fastTween[0].ResetTween(true, false);
                    timer._fastTween[0].Play(true, false);
                }

                // The dying tween plays only when BuffTimes is zero or below.
                if (timer.BuffTimes <= 0)
                {
                    timer._dyingTween[0].ResetTween(true, false);
                    timer._dyingTween[0].Play(true, false);
                }
            }

            if (instanceConfig != null)
            {
                // The victory and result dialogs open only for personal story or tower instances
                // whose eva_dying_times and eva_time_limit are both nonzero.
                if (instanceConfig.type == (uint)INST_TYPE.PERSONAL_STORY || instanceConfig.type == (uint)INST_TYPE.PERSONAL_TOWER)
                {
                    if (instanceConfig.eva_dying_times != 0 && instanceConfig.eva_time_limit != 0)
                    {
                        UEGlobal.GetUIMan().OpenDialog<DlgDungeonVictory>(false);
                        // The victory dialog opens first, then the result dialog receives the
                        // whole grade command through SetInfo.
                        DlgInstanceResult dungeonResult = UEGlobal.GetUIMan().OpenDialog<DlgInstanceResult>(false);
                        if (dungeonResult != null)
                        {
                            dungeonResult.SetInfo(cmd);
                        }
                        // A grade below THE_BEST_GRADE on a listed level also sets the fight power
                        // open type to DUNGEON.
                        if (cmd.grade < (byte)INSTANCE_GRADE.THE_BEST_GRADE && isPassLevel && UEGlobal.GetFightPowerMan() != null)
                        {
                            UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.DUNGEON);
                        }
                        // SDK events are sent only when is_first_3star is exactly 1. Each event
                        // name is sent for either of two instance ids, and any other id sends
                        // nothing.
                        if (cmd.is_first_3star == 1)
                        {
                            //完成副本序章第一关
                            if (cmd.inst_id == 1011 || cmd.inst_id == 4147)
                            {
                                SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon1");
                            }
                            //完成第五关
                            else if (cmd.inst_id == 805 || cmd.inst_id == 4138)
                            {
                                SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon2");
                            }
                            //完成序章
                            else if (cmd.inst_id == 63 || cmd.inst_id == 4141)
                            {
                                SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon3");
                            }
                        }
                        
                    }
                }
            }
            // Only the success path records the counter, and it uses the instance id.
            if (UEGlobal.GetDungeon() != null)
            {
                UEGlobal.GetDungeon().SetCounterInfo(true, cmd.inst_id);
            }
        }

        // Both failure and success reach this line, so the Growthy event is sent for every grade
        // that gets past the early returns.
        UEGrowthyMan.SendSingleDungeonEvent(cmd, instanceConfig);
        return 0;
    }
    public static int On_GSCmd_PLAYER_INSTANCE_GRADES_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerInstanceGradesData cmd = gsCmd as UEGSS2CPlayerInstanceGradesData;
        // Grade and times data are passed to the dungeon only when one exists; otherwise they are
        // dropped.
        if (UEGlobal.GetDungeon() != null)
        {
            UEGlobal.GetDungeon().SetInstanceStarMap(cmd);
        }
        return 0;
    }
    public static int On_GSCmd_PLAYER_INSTANCE_TIMES_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerInstanceTimesData cmd = gsCmd as UEGSS2CPlayerInstanceTimesData;
        if (UEGlobal.GetDungeon() != null)
        {
            UEGlobal.GetDungeon().OnDataReceived(cmd);
        }

        return 0;
    }

    /// <summary>
    /// Refreshes the selected dungeon cell with the wipeout result. It then sends a Growthy
    /// play-end event whether or not the dialog was open. EXPR and GOLD each add the battle part
    /// and the evaluation part after casting both to int, so a battle_exp of 300 plus an
    /// evaluate_exp of 50 gives 350.
    /// </summary>
    public static int On_GSCmd_INSTANCE_WIPEOUT_RE(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceWipeoutRe cmd = gsCmd as UEGSS2CInstanceWipeoutRe;
        // update instance list in DlgDungeon
        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        // The selected cell is updated only while DlgDungeon exists and its game object is active.
        if (dlgDungeon != null && dlgDungeon.gameObject.activeSelf)
        {
            DlgDungeonCell cell = dlgDungeon.GetCurrentSelectCell();
            if (cell != null)
            {
                cell.ResultOfWipeout(cmd);
            }
        }
        //扫荡
        UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam()
        {
            PID = cmd.wipeout_tid.ToString(),
            EXPR = (int)cmd.result.battle_exp + (int)cmd.result.evaluate_exp,
            GOLD = (int)cmd.result.battle_money + (int)cmd.result.evaluate_money,
            ULV = UEGlobal.GetHostPlayerLevel().ToString(),
            LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
            Mod = GROWTHY_PLAYEND_GMOD.DUNGEUN,
            PlayedStage = UEDungeon.DUNGEON_TYPE.SINGLE.ToString(),//玩家当前关卡ID，单机自增不需要该字段，由服务器记录
            WinDtl = GROWTHY_PLAYEND_PWIN_DTL.MOPUP1,
            Win = GROWTHY_PLAYEND_PWIN.WIN
        });
        return 0;
    }

    public static int On_GSCmd_PVP_INSTANCE_AWARD(UEGSCmd gsCmd)
    {
        UEGSS2CPvpladderChallengeAward cmd = gsCmd as UEGSS2CPvpladderChallengeAward;

        // An iswin of 0 counts as a loss, and any other value counts as a win.
        if (cmd.iswin == 0 && UEGlobal.GetFightPowerMan() != null)
        {
            UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.PKLOSEPVP);
        }
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null)
        {
            robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }

        // The result dialog opens for wins and losses alike, after the robot has been stopped.
        DlgArenaResult dlg = UEGlobal.GetUIMan().OpenDialog<DlgArenaResult>(false);
        if (dlg != null)
        {
            dlg.Init(cmd.iswin == 0 ? false : true);
        }
        // The best-ranking dialog opens only on a win whose defender_rank is numerically below
        // last_high_rank. For example, a last_high_rank of 120 and a defender_rank of 85 shows 85
        // together with bind_cash.
        if (cmd.iswin != 0 && cmd.last_high_rank > cmd.defender_rank)
        {
            DlgArenaBestRanking dlgBest = UEGlobal.GetUIMan().OpenDialog<DlgArenaBestRanking>(false);
            if (dlgBest != null)
            {
                dlgBest.Init(cmd.defender_rank, cmd.bind_cash);
            }
        }
        //Growthy统计
        UEGrowthyMan.SendChaosBattleDungeonEvent(cmd.iswin != 0 ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE, UEDungeon.DUNGEON_TYPE.PVP);
        return 0;
    }

    public static int On_GSCmd_INSTANCE_BATTLE_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CInstanceBattleInfo info = gsCmd as UEGSS2CInstanceBattleInfo;
        if (UEGlobal.GetDungeon() != null)
        {
            UEGlobal.GetDungeon().SetBattleResultDPSInfo(info);
        }
        return 0;
    }

    public static int On_GSCmd_Arena_Info(UEGSCmd gsCmd)
    {
        UEGSS2CArenaInfo cmd = gsCmd as UEGSS2CArenaInfo;

        UEArenaMan arenaMan = UEGlobal.GetArenaMan();
        if (arenaMan != null)
        {
            // Status is set first, and every counter is then overwritten from the command rather
            // than added to.
            arenaMan.SetArenaStatus(cmd.status);

            arenaMan.TodayWinNum = cmd.day_win_times;
            // Losses are derived as total minus wins, so 5 daily battles with 3 wins gives a
            // TodayFailNum of 2. The weekly pair works the same way.
            arenaMan.TodayFailNum = cmd.day_total_times - cmd.day_win_times;

            arenaMan.WeekWinNum = cmd.week_win_times;
            arenaMan.WeekFailNum = cmd.week_total_times - cmd.week_win_times;

            arenaMan.ResetTimes = cmd.reset_times;
            DlgArena3V3 dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
            // The 3v3 dialog is refreshed only while it is shown. The ticket dialog is closed
            // whenever the arena manager exists.
            if (dlg != null && dlg.IsShow())
            {
                dlg.UpdateArenaInfo();
            }
            UEGlobal.GetUIMan().CloseDialog<DlgArena3V3Ticket>();
        }
        return 0;
    }

    public static int On_GSCmd_ARENA_BATTLE_START(UEGSCmd gsCmd)
    {
        UEGSS2CArenaStart cmd = gsCmd as UEGSS2CArenaStart;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
        {
            DYNAMIC_INSTANCE_CONFIG instCfg = UEDataUtil.GetDungeonConfig((uint)DYNAMIC_INSTANCE_DEFINE.ARENA_BATTLE);
            if (instCfg != null)
            {
                // The dungeon timer is the instance's last_seconds plus the server countdown, for
                // example 300 + 5 = 305, and used time restarts at zero.
                dungeon.CountDownTime = (uint)(instCfg.last_seconds + cmd.count_down);
                dungeon.UsedTime = 0f;
            }
            
        }
        // An existing start dialog is reused, and a new one is opened only if none exists yet.
        DlgArena3V3Start dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Start>();
        if (dlg == null)
        {
            dlg = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Start>(false);
        }
        if (dlg != null)
        {
            dlg.UpdataInfo(cmd.info, cmd.count_down);
        }
        return 0;
    }

    public static int On_GSCmd_ARENA_BATTLE_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CArenaResult cmd = gsCmd as UEGSS2CArenaResult;
        // A win_faction of 0 sets the fight power open type to PKLOSE3V3 before the result dialog
        // opens.
        if (cmd.win_faction == 0 && UEGlobal.GetFightPowerMan() != null)
        {
            UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.PKLOSE3V3);
        }

        DlgArena3V3Result dlg = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Result>(false);
        if (dlg != null)
        {
            dlg.Init(cmd);
        }

        //Growthy统计
        UEGrowthyMan.Send3V3DungeonEvent(cmd);

        return 0;
    }

    public static int On_GSCmd_BATTLE_START(UEGSCmd gsCmd)
    {
        UEGSS2CBattleStart cmd = gsCmd as UEGSS2CBattleStart;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        // The battle config comes from the battle manager. The timer is set only when both the
        // config and the dungeon exist, while the start dialog opens either way.
        DYNAMIC_INSTANCE_CONFIG instCfg = UEGlobal.GetBattleMan() != null ? UEGlobal.GetBattleMan().GetBattleInstanceConfig() : null;
        if (dungeon != null && instCfg != null)
        {
            dungeon.CountDownTime = (uint)(instCfg.last_seconds + cmd.count_down);
            dungeon.UsedTime = 0f;
        }
        DlgBattleStart Dlg = UEGlobal.GetUIMan().OpenDialog<DlgBattleStart>(false);
        if (Dlg != null)
        {
            // The start dialog receives only the countdown, not the total duration set on the
            // dungeon.
            Dlg.SetCutDownTime(cmd.count_down);
        }
        return 0;
    }

    public static int On_GSCmd_BATTLE_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CBattleResult cmd = gsCmd as UEGSS2CBattleResult;

        // A BATTLE_RESULT_SAME outcome opens the rank dialog and skips the tutorial counter. Any
        // other outcome records TCI_AREANA_END and opens the result dialog. The Growthy event is
        // sent in both cases.
        if (cmd.win_faction == (int)BATTLE_RESULT_WIN_FACTION.BATTLE_RESULT_SAME)
        {
            // 据点战分数结果值特殊处理
            DlgBattleRank dlg = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>(false);
            if (dlg != null)
            {
                dlg.RefreshInfo(cmd);
            }
        }
        else
        {
            if (UEGlobal.GetDungeon() != null)
            {
                UEGlobal.GetDungeon().SetCounterInfo(true, (uint)TUTORIAL_COUNT_INDEX.TCI_AREANA_END);
            }

            DlgBattleResult dlg = UEGlobal.GetUIMan().OpenDialog<DlgBattleResult>(false);
            if (dlg != null)
            {
                dlg.Init(cmd);
            }

        }

        //Growthy统计
        UEGrowthyMan.SendBattleDungeonEvent(cmd);
        return 0;
    }

    // 据点战实时分数信息
    public static int On_GSCmd_BATTLE_BRIEF_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CBattleBriefInfo cmd = gsCmd as UEGSS2CBattleBriefInfo;

        UEBattleMan battleMan = UEGlobal.GetBattleMan();
        if(battleMan!=null)
        {
            // The player's own faction totals are copied first. Each info entry then updates the
            // attacker or defender fields according to its battle_faction. Entries of any other
            // faction are ignored, and a later entry for the same faction overwrites an earlier
            // one.
            battleMan.MyFaction = cmd.myFaction;
            battleMan.Score = cmd.score;
            battleMan.Mine_num = cmd.mine_num;
            battleMan.Kill_npc_num = cmd.kill_npc_num;
            battleMan.Kill_player_num = cmd.kill_player_num;
            battleMan.Death_num = cmd.death_num;
            for(int i=0;i<cmd.info.Length;i++)
            {
                if(cmd.info[i].battle_faction == (byte)BATTLE_INFO_FACTION.BATTLE_INFO_ATTACKER)
                {
                    // 进攻方
                    battleMan.AttackerScore = cmd.info[i].scores;
                    battleMan.AttackerKillPlayerNum = cmd.info[i].kill_player_num;
                }
                else if (cmd.info[i].battle_faction == (byte)BATTLE_INFO_FACTION.BATTLE_INFO_DEFENCER)
                {
                    // 防御方
                    battleMan.DefencerScore = cmd.info[i].scores;
                    battleMan.DefencerKillPlayerNum = cmd.info[i].kill_player_num;
                }
            }

        }

        // The record dialog is refreshed whenever it exists, even when there was no battle manager
        // to update.
        DlgBattleRecord dlg = UEGlobal.GetUIMan().GetDialog<DlgBattleRecord>();
        if (dlg != null )
        {
            dlg.UpdateInfo();
        }

        return 0;
    }
    // 乱战开始
    public static int On_GSCmd_CHAOS_WAR_START(UEGSCmd gsCmd)
    {
        UEGSS2CChaosWarStart cmd = gsCmd as UEGSS2CChaosWarStart;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        // The config comes from the chaos war manager and drives the same last_seconds plus
        // count_down timer as the other start handlers.
        DYNAMIC_INSTANCE_CONFIG instCfg = UEGlobal.GetBattleMan() != null ? UEGlobal.GetChaorsWarMan().GetChaorsWarInstanceConfig() : null;
        if (dungeon != null && instCfg != null)
        {
            dungeon.CountDownTime = (uint)(instCfg.last_seconds + cmd.count_down);
            dungeon.UsedTime = 0f;
        }
        DlgBattleStart Dlg = UEGlobal.GetUIMan().OpenDialog<DlgBattleStart>(false);
        if (Dlg != null)
        {
            Dlg.SetCutDownTime(cmd.count_down);
        }
        return 0;
    }

    // 乱战结果
    public static int On_GSCmd_CHAOS_WAR_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CChaosWarResult cmd = gsCmd as UEGSS2CChaosWarResult;
        if (UEGlobal.GetChaorsWarMan() != null)
        {
            // The result is stored on the chaos war manager with startResultDelay set, instead of
            // a dialog being opened here.
            UEGlobal.GetChaorsWarMan().todayGetItemRemain = cmd.item_remain_num1;
            UEGlobal.GetChaorsWarMan().startResultDelay = true;
            UEGlobal.GetChaorsWarMan().gsChaosWar = cmd;
        }

        //Growthy统计
        UEGrowthyMan.SendChaosBattleDungeonEvent(GROWTHY_PLAYEND_PWIN.DRAW, UEDungeon.DUNGEON_TYPE.CHAOS_WAR);

        return 0;
    }

    // 乱战实时信息
    public static int On_GSCmd_CHAOS_WAR_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CChaosWarInfo cmd = gsCmd as UEGSS2CChaosWarInfo;
        if (UEGlobal.GetChaorsWarMan() != null)
        {
            // The second argument is true when the victim is not the host player, judged by role
            // id.
            UEGlobal.GetChaorsWarMan().AddInfo(cmd, cmd.victimInfo.roleId != UEGlobal.GetHostPlayerID());
        }

        return 0;
    }
    // 3v3击杀信息
    public static int On_GSCmd_ARENA_KILL_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CArenaKillInfo cmd = gsCmd as UEGSS2CArenaKillInfo;
        if(UEGlobal.GetArenaMan() != null)
        {
            // Arena kill reports always pass true as the second argument.
            UEGlobal.GetArenaMan().AddInfo(cmd, true);
        }
        return 0;
    }
    
    // 混战击杀播报
    public static int On_GSCmd_BATTLE_KILL_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CBattleKillInfo cmd = gsCmd as UEGSS2CBattleKillInfo;
        if (UEGlobal.GetBattleMan() != null)
        {
            // Battle kill reports go to the chaos war manager's AddInfo with the same flag, true
            // when the victim is not the host player.
            UEGlobal.GetChaorsWarMan().AddInfo(cmd, cmd.victimInfo.roleId != UEGlobal.GetHostPlayerID());
        }
        return 0;
    }
    #endregion

    #region PUBLIC_INTERFACE
    public static void RegistGSCmdDungeon(UEGSCmdHandler handler)
    {
        // A null handler registers nothing. Otherwise each protocol id is bound to exactly one
        // handler, with instance ids taken from PROTOCOL_INSTANCE and arena, battle and chaos war
        // ids from PROTOCOL_DUNGEON.
        if (handler == null)
        {
            return;
        }
        // instance 100~
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INST_CREATE_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_RESULT));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INST_CREATE_ASK, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_ASK));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INST_CREATE_NOTIFY, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_NOTIFY));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INST_ENTER_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_ENTER_RESULT));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_LEAVE_TIME_NOTIFY, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_LEAVE_TIME_NOTIFY));

        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_AWARD, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_AWARD));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_ENTER_FIRSTTIME, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_ENTER_FIRSTTIME));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_PLAYER_INSTANCE_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_INFO));

        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_GRADE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_GRADE));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_PLAYER_INSTANCE_GRADS, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_GRADES_DATA));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_PLAYER_INSTANCE_TIMES, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_TIMES_DATA));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_WIPEOUT_RE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_WIPEOUT_RE));

        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_PVP_INSTANCE_AWARD, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PVP_INSTANCE_AWARD));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_INSTANCE.S2C_INSTANCE_BATTLE_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_BATTLE_INFO));

        //3v3
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_ARENA_INFO,        new UEGSCmdHandler.GSCmdHandler(On_GSCmd_Arena_Info));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_ARENA_START,               new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_BATTLE_START));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_ARENA_RESULT,              new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_BATTLE_RESULT));

        //据点战&占领战
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_BATTLE_START, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_START));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_BATTLE_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_RESULT));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_BATTLE_BREIF_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_BRIEF_INFO));

        //乱战
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_CHAOS_WAR_START, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_START));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_CHAOS_WAR_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_RESULT));
        // The chaos war kill-info id is bound to On_GSCmd_CHAOS_WAR_INFO.
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_CHAOS_WAR_KILL_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_INFO));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_ARENA_KILL_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_KILL_INFO));
        handler.RegisterCmdHandler((int)Protocol.PROTOCOL_DUNGEON.S2C_BATTLE_KILL_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_KILL_INFO));
    }
    #endregion
}
