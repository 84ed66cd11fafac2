/// <summary>
/// Static handlers for assorted server commands: world entry, errors, server time, dynamic region
/// validity, paired-player binding, camera control, transport completion and scene PK info. Each
/// handler casts the command to its concrete type, looks up the global object it needs and skips
/// the work when that object is absent. Every path returns 0. RegistGSCmdMisc maps each command id
/// to its handler, and that registration is how the private PK handler is reached.
/// </summary>
public class UEGSCmdMisc
{
    // 当前世界状态
    public static int On_GSCmd_WORLD_STATUS(UEGSCmd gsCmd)
    {
        UEGSS2CWorldStatus status = gsCmd as UEGSS2CWorldStatus;
        // worldType decides how OnEnterDungeon is called. Types 1 and 3 pass zeros for the
        // parameters they do not use. Types 2, 4, 5 and 6 forward param1 and pass param2 to param4
        // cast to uint. For example, type 3 with param1 = 7 calls OnEnterDungeon(7, 0, 0, 0).
        switch (status.worldType)
        {
            case 1:     // 野外新手
                {
                    UEDungeon dungeon = UEGlobal.GetDungeon();
                    if (dungeon != null)
                        dungeon.OnEnterDungeon(0, 0, 0, 0);
                }
                break;

            case 2:     // 副本
                {
                    UEDungeon dungeon = UEGlobal.GetDungeon();
                    if (dungeon != null)
                        dungeon.OnEnterDungeon(status.param1, (uint)status.param2, (uint)status.param3, (uint)status.param4);

                    // The type checks below run only when a dungeon object is available.
                    if (dungeon != null &&
                        dungeon.GetDungeonType() != UEDungeon.DUNGEON_TYPE.NEWBIE &&
                        dungeon.GetDungeonType() != UEDungeon.DUNGEON_TYPE.LEAGUE &&
                        dungeon.GetDungeonType() != UEDungeon.DUNGEON_TYPE.PVP &&
                        UEGlobal.GetHostPackSet() != null)
                    {
                        // Pack room is checked only for dungeon types other than NEWBIE, LEAGUE
                        // and PVP. The type is read after OnEnterDungeon has already run for this
                        // command.
                        UEGlobal.GetHostPackSet().CheckPackRoom(1, 1, 1, true);
                    }
                }
                break;

            case 3:     // 新手副本
                {
                    UEDungeon dungeon = UEGlobal.GetDungeon();
                    if (null != dungeon)
                        dungeon.OnEnterDungeon(status.param1, 0, 0, 0);
                }
                break;
            case 4:     // 野外PVE登陆
            case 5:     // 野外PVP登陆
            case 6:     // 竞技场战斗
                {
                    UEDungeon dungeon = UEGlobal.GetDungeon();
                    if (dungeon != null)
                        dungeon.OnEnterDungeon(status.param1, (uint)status.param2, (uint)status.param3, (uint)status.param4);
                }
                break;
            // Unknown world types skip the dungeon call but still fall through to the main UI and
            // watermark setup, which run after every world status command.
            default:
                break;
        }

        // 创建主界面
        UEMainFrame.Get().CreateMainUI();

        // 创建水印
        UEWaterMark.CreateWaterMarkFlex("Water Mark");
        UEWaterMark.CreateWaterMarkFixed();
        return 0;
    }

    // 错误消息
    public static int On_GSCmd_ERROR_MESSAGE(UEGSCmd gsCmd)
    {
        UEGSS2CErrorMessage errorMsg = gsCmd as UEGSS2CErrorMessage;
        LANRAREL.GS_ERROR theError = (LANRAREL.GS_ERROR)errorMsg.message;
        // Only the fatal error is logged locally. Every error, fatal or not, is then passed on to
        // NotifyGSError together with its parameter array.
        if (theError == LANRAREL.GS_ERROR.ERR_FATAL_ERR)
        {
            BelraVex.UELogMan.LogError("eeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeee ERR_FATAL_ERR", BelraVex.LoggerFile.LF_DEFAULT);
        }
        UEGlobal.NotifyGSError(theError, errorMsg.arrParam);
        return 0;
    }

    // 服务器时间
    public static int On_GSCmd_SERVER_TIMESTAMP(UEGSCmd gsCmd)
    {
        UEGSS2CServerTimeStamp timeStamp = gsCmd as UEGSS2CServerTimeStamp;
        UEGame gameInstance = UEGlobal.GetGame();
        if (null != gameInstance)
        {
            // All four timing fields are forwarded unchanged. Nothing happens if no game instance
            // exists yet.
            gameInstance.SetServerTime(timeStamp.time, timeStamp.timezone_bias, timeStamp.shutdown_time, timeStamp.open_timestamp);
        }

        return 0;
    }

    // 当前区域删除信息
    public static int On_GSCmd_DYN_REGION_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CDynRegionInfo regionInfo = gsCmd as UEGSS2CDynRegionInfo;
        UEWorld world = UEGlobal.GetCurWorld();
        // The update applies only when the current world's InstanceID equals the command's mapid,
        // so region data for any other map is dropped.
        if (null != world && world.InstanceID == regionInfo.mapid)
        {
            // This message is a full snapshot: all regions are reset first, then the first
            // valid_count ids are marked valid. For example, valid_count 2 with regions 5 and 9
            // leaves only 5 and 9 valid.
            world.ResetDynRegionInfo();

            for (int i = 0; i < regionInfo.valid_count; i++)
            {
                world.SetDynRegionValid(regionInfo.valid_regions[i], true);
            }
        }

        return 0;
    }

    // 当前区域改变信息
    public static int On_GSCmd_DYN_REGION_CHG_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CDynRegionChgInfo changeInfo = gsCmd as UEGSS2CDynRegionChgInfo;
        UEWorld world = UEGlobal.GetCurWorld();
        if (null != world && world.InstanceID == changeInfo.mapid)
        {
            // Unlike the snapshot handler, there is no reset here. The single valid flag is
            // applied to the first count ids, and all other regions keep their state. For example,
            // valid false with region 5 turns off only region 5.
            for (int i = 0; i < changeInfo.count; i++)
            {
                world.SetDynRegionValid(changeInfo.regions[i], changeInfo.valid);
            }
        }

        return 0;
    }

    // 绑定邀请
    public static int On_GSCmd_PLAYER_BIND_INVITE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindInvite bindInvite = gsCmd as UEGSS2CPlayerBindInvite;

        // A reply is sent only when the box is answered. On OK, the code checks again at that
        // moment that the inviter is present and not transparent; if not, it shows an error tip
        // instead of accepting. Any other button sends a refusal.
        DlgMsgBox.DelegateMsgBox msgBoxDelegate = delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
        {
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
                // info1 is unboxed as long, so the value stored there has to be a boxed long or
                // this cast throws.
                UEPlayer player = UEGlobal.GetPlayer((long)info1);
                if (null == player || player.IsTransparent())
                    UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_NOT_FIND"), DlgTipMan.MessageType.ERROR);
                else
                    UEC2SCmd.CmdBindPlayerInviteRe((long)info1, true);
            }
            else
            {
                UEC2SCmd.CmdBindPlayerInviteRe((long)info1, false);
            }
        };

        string strTitle = string.Format(UEGlobal.GetString("HUG_INVITE"), UEGlobal.GetPlayerName(bindInvite.inviter, true));
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, strTitle, string.Empty, msgBoxDelegate, bindInvite.inviter);

        return 0;
    }

    // 绑定邀请回复
    public static int On_GSCmd_PLAYER_BIND_INVITE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindInviteRe bindInvite = gsCmd as UEGSS2CPlayerBindInviteRe;
        // Any nonzero param is treated as a refusal and shown as an error tip naming the invitee.
        // Zero produces no message.
        if (0 != bindInvite.param)
        {
            string tip = string.Format(UEGlobal.GetString("HUG_INVITE_REFUSED"), UEGlobal.GetPlayerName(bindInvite.invitee, true));
            UEGlobal.ShowNotify(tip, DlgTipMan.MessageType.ERROR);
        }

        return 0;
    }

    // 绑定开始
    public static int On_GSCmd_PLAYER_BIND_START(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindStart bindStart = gsCmd as UEGSS2CPlayerBindStart;
        // The mover and the follower each receive the same mover/follower pair, but each only if
        // that player is found locally. The bind can therefore start on one side when only one of
        // the two players is found.
        UEPlayer player = UEGlobal.GetPlayer(bindStart.mover);
        if (null != player)
            player.StartHug(bindStart.mover, bindStart.follower);

        player = UEGlobal.GetPlayer(bindStart.follower);
        if (null != player)
            player.StartHug(bindStart.mover, bindStart.follower);

        return 0;
    }

    // 绑定结束
    public static int On_GSCmd_PLAYER_BIND_STOP(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindStop bindStop = gsCmd as UEGSS2CPlayerBindStop;
        // Only the player named in who is told to stop.
        UEPlayer player = UEGlobal.GetPlayer(bindStop.who);
        if (null != player)
            player.StopHug();

        return 0;
    }

    // 镜头消息
    public static int On_GSCmd_CAMERA_CTRL_START(UEGSCmd gsCmd)
    {
        UEGSS2CCameraCtrlStart cameraCtrlStart = gsCmd as UEGSS2CCameraCtrlStart;
        UEWorld world = UEGlobal.GetCurWorld();
        // targetid is cast to uint, an empty string fills the third argument, and the duration
        // passes through unchanged.
        if (null != world)
            world.CameraLookAt((uint)cameraCtrlStart.targetid, cameraCtrlStart.pos, string.Empty, cameraCtrlStart.durationsec);

        return 0;
    }

    // 传送返回
    public static int On_GSCmd_TRANSPORT_RE(UEGSCmd gsCmd)
    {
        UEGSS2CTransport_RE transportRe = gsCmd as UEGSS2CTransport_RE;

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Finishing a transport clears the host player's transporting flag.
        if (null != hostPlayer)
            hostPlayer.SetTransporting(false);

        return 0;
    }

    private static int On_GSCmd_SCENE_PK_MASK(UEGSCmd gsCmd)
    {
        UEGSS2CScenePKMask scenePK = gsCmd as UEGSS2CScenePKMask;
        // The whole command object, not selected fields, is passed to InitSceneInfo.
        if (UEGlobal.GetSceneInfoMan() != null)
        {
            UEGlobal.GetSceneInfoMan().InitSceneInfo(scenePK);
        }
        return 0;
    }

	// 注册杂项命令处理函数到服务器命令处理器
	public static void RegistGSCmdMisc(UEGSCmdHandler handler)
    {
        // A null handler leaves every misc command unregistered without raising an error.
        if(null == handler)
            return;

        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_WORLD_STATUS, On_GSCmd_WORLD_STATUS);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_ERROR_MESSAGE, On_GSCmd_ERROR_MESSAGE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_SERVER_TIMESTAMP, On_GSCmd_SERVER_TIMESTAMP);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_DYN_REGION_INFO, On_GSCmd_DYN_REGION_INFO);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_DYN_REGION_CHG_INFO, On_GSCmd_DYN_REGION_CHG_INFO);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_PLAYER_BIND_INVITE, On_GSCmd_PLAYER_BIND_INVITE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_PLAYER_BIND_INVITE_RE, On_GSCmd_PLAYER_BIND_INVITE_RE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_PLAYER_BIND_START, On_GSCmd_PLAYER_BIND_START);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_PLAYER_BIND_STOP, On_GSCmd_PLAYER_BIND_STOP);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_CAMERA_CTRL_START, On_GSCmd_CAMERA_CTRL_START);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_TANSPORT_RE, On_GSCmd_TRANSPORT_RE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_SCENE_PK_MASK, On_GSCmd_SCENE_PK_MASK);
    }
}
