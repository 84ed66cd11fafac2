/*
 * Maps console command names to handler methods and runs debug actions on the game client. The
 * constructor fills one name-to-command dictionary, and callers fetch an entry through
 * GetConsoleCmdInfo. Many handlers parse their string arguments as integers and send them to the
 * server through UEC2SCmd.CmdDebugGSCmd under a fixed numeric command id. Others flip debug flags
 * in the shared config or in static fields, or call local subsystems such as the profiler, camera,
 * UI and terrain. Handlers that check their argument count return false when too few are given,
 * and a non-numeric argument makes the Parse calls throw out of the handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LANRAREL;
using UnityEngine;
using UEPlatform;
using BelraVex;

/// <summary>
/// 优化程序debug命令行模式
/// 功能：实现命令以及对应的回调函数，快速进行调试功能的扩展。
/// 
/// </summary>
public class UEDebugCmd
{
    #region ConsoleCmd

    //接收console命令回调函数
    public delegate bool ConsoleCmdHandler(string[] args);

	/// <summary>
	/// Holds every registered command, keyed by its exact name. The default string comparer is
	/// case-sensitive, so "ChaosWar" matches only with that casing.
	/// </summary>
	private Dictionary<string, ConsoleCommand> _dictCmdInfo = new Dictionary<string, ConsoleCommand>();

	public UEDebugCmd()
	{
        // The field initializer has just created the dictionary, so this Clear leaves it
        // unchanged.
        _dictCmdInfo.Clear();
		// Registration uses Dictionary.Add, so each name in this list must be unique. A repeated
		// name would throw during construction.
		AddConsoleCmdInfo(new ConsoleCommand("gs", "Common C2S Command", new ConsoleCmdHandler(handler_gs)));
		AddConsoleCmdInfo(new ConsoleCommand("del", "Common C2D Command", new ConsoleCmdHandler(handler_del)));
		AddConsoleCmdInfo(new ConsoleCommand("cmd", "Raw string command", new ConsoleCmdHandler(handler_cmd)));
		AddConsoleCmdInfo(new ConsoleCommand("speed", "Set host debug speed", new ConsoleCmdHandler(handler_speed)));
		AddConsoleCmdInfo(new ConsoleCommand("fps", "Switch show fps info", new ConsoleCmdHandler(handler_fps)));
		AddConsoleCmdInfo(new ConsoleCommand("stat", "Switch show statstic info", new ConsoleCmdHandler(handler_stat)));
		AddConsoleCmdInfo(new ConsoleCommand("info", "Switch show some debug info", new ConsoleCmdHandler(handler_info)));
		AddConsoleCmdInfo(new ConsoleCommand("clientlog", "Switch show some client log info", new ConsoleCmdHandler(handler_clientlog)));
		AddConsoleCmdInfo(new ConsoleCommand("gesture", "show aabb box", new ConsoleCmdHandler(handler_gesture)));
		AddConsoleCmdInfo(new ConsoleCommand("asset", "asset info", new ConsoleCmdHandler(handler_Asset)));
		AddConsoleCmdInfo(new ConsoleCommand("aabb", "show aabb box", new ConsoleCmdHandler(handler_AABBBox)));
		AddConsoleCmdInfo(new ConsoleCommand("id", "show aabb box", new ConsoleCmdHandler(handler_id)));
		AddConsoleCmdInfo(new ConsoleCommand("hp", "show max hp", new ConsoleCmdHandler(handler_hp)));
		AddConsoleCmdInfo(new ConsoleCommand("pos", "show aabb box", new ConsoleCmdHandler(handler_pos)));
		AddConsoleCmdInfo(new ConsoleCommand("state", "show aabb box", new ConsoleCmdHandler(handler_state)));
		AddConsoleCmdInfo(new ConsoleCommand("collide", "show collide info", new ConsoleCmdHandler(handler_collide)));
		AddConsoleCmdInfo(new ConsoleCommand("trans", "transmit to dest map and pos", new ConsoleCmdHandler(handler_trans)));
		AddConsoleCmdInfo(new ConsoleCommand("npc", "genarate npc", new ConsoleCmdHandler(handler_npc)));
		AddConsoleCmdInfo(new ConsoleCommand("matter", "genarate matter", new ConsoleCmdHandler(handler_matter)));
		AddConsoleCmdInfo(new ConsoleCommand("item", "genarate item", new ConsoleCmdHandler(handler_item)));
		AddConsoleCmdInfo(new ConsoleCommand("money", "set money", new ConsoleCmdHandler(handler_money)));
		AddConsoleCmdInfo(new ConsoleCommand("cash", "set cash", new ConsoleCmdHandler(handler_cash)));
		AddConsoleCmdInfo(new ConsoleCommand("bindcash", "set bind cash", new ConsoleCmdHandler(handler_bindcash)));
		AddConsoleCmdInfo(new ConsoleCommand("repu", "set reputation value", new ConsoleCmdHandler(handler_repu)));
		AddConsoleCmdInfo(new ConsoleCommand("collider", "set collide line", new ConsoleCmdHandler(handler_terraincollider)));
		AddConsoleCmdInfo(new ConsoleCommand("convex", "set convex debug", new ConsoleCmdHandler(handler_convexcollider)));
		AddConsoleCmdInfo(new ConsoleCommand("movelog", "show move log", new ConsoleCmdHandler(handler_movelog)));
		AddConsoleCmdInfo(new ConsoleCommand("debuglog", "show debug log", new ConsoleCmdHandler(handler_debuglog)));
		AddConsoleCmdInfo(new ConsoleCommand("nav", "nav test", new ConsoleCmdHandler(handler_navTest)));
		AddConsoleCmdInfo(new ConsoleCommand("buff", "add/del buff", new ConsoleCmdHandler(handler_buff)));
		AddConsoleCmdInfo(new ConsoleCommand("task", "task debug notify", new ConsoleCmdHandler(handler_taskNotify)));
		AddConsoleCmdInfo(new ConsoleCommand("pathmove", "pathmove debug", new ConsoleCmdHandler(handler_pathmove)));
		AddConsoleCmdInfo(new ConsoleCommand("testbuff", "testbuff debug", new ConsoleCmdHandler(handler_testbuff)));
		AddConsoleCmdInfo(new ConsoleCommand("dynobj", "dynobj debug", new ConsoleCmdHandler(handler_testdynobj)));
		AddConsoleCmdInfo(new ConsoleCommand("tmesh", "terrain mesh debug", new ConsoleCmdHandler(handler_terrmesh)));
		AddConsoleCmdInfo(new ConsoleCommand("shadow", "change shadow lv", new ConsoleCmdHandler(handler_shadow)));
		AddConsoleCmdInfo(new ConsoleCommand("cameffect", "image effect on/off", new ConsoleCmdHandler(handler_image)));
		AddConsoleCmdInfo(new ConsoleCommand("cam2d", "cam2d on/off", new ConsoleCmdHandler(handler_cam2D)));
		AddConsoleCmdInfo(new ConsoleCommand("testmat", "test material", new ConsoleCmdHandler(handler_testMat)));
		AddConsoleCmdInfo(new ConsoleCommand("dlg", "dlgName", new ConsoleCmdHandler(handler_dlg)));
		AddConsoleCmdInfo(new ConsoleCommand("log", "log", new ConsoleCmdHandler(handler_log)));
		AddConsoleCmdInfo(new ConsoleCommand("helphint", "test", new ConsoleCmdHandler(handler_helphint)));
		AddConsoleCmdInfo(new ConsoleCommand("following", "tid", new ConsoleCmdHandler(handler_following)));
		AddConsoleCmdInfo(new ConsoleCommand("vitalbuy", "useitem", new ConsoleCmdHandler(handler_vitalbuy)));
		AddConsoleCmdInfo(new ConsoleCommand("10p", "test 10p", new ConsoleCmdHandler(handler_test10p)));
		AddConsoleCmdInfo(new ConsoleCommand("savelog", "test save log", new ConsoleCmdHandler(handler_savelog)));
		AddConsoleCmdInfo(new ConsoleCommand("music", "test music", new ConsoleCmdHandler(handler_music)));
		AddConsoleCmdInfo(new ConsoleCommand("savebundlemap", "save bundlemap", new ConsoleCmdHandler(handler_savebundlemap)));
		AddConsoleCmdInfo(new ConsoleCommand("saveasset", "save asset", new ConsoleCmdHandler(handler_saveasset)));
		AddConsoleCmdInfo(new ConsoleCommand("freecam", "free camera mode", new ConsoleCmdHandler(handler_freecam)));
		AddConsoleCmdInfo(new ConsoleCommand("robot", "open/close robot", new ConsoleCmdHandler(handler_robot)));
		AddConsoleCmdInfo(new ConsoleCommand("local", "local chat message on/off", new ConsoleCmdHandler(handler_local)));
        AddConsoleCmdInfo(new ConsoleCommand("hmap", "get hmap height", new ConsoleCmdHandler(handler_HMap)));
        AddConsoleCmdInfo(new ConsoleCommand("delaytime", "set delaytime to create", new ConsoleCmdHandler(handler_DelayTime)));
		AddConsoleCmdInfo(new ConsoleCommand("notify", "set notify time", new ConsoleCmdHandler(handler_Notify)));
		AddConsoleCmdInfo(new ConsoleCommand("float", "set float speed", new ConsoleCmdHandler(handler_Float)));
		AddConsoleCmdInfo(new ConsoleCommand("versioncheck", "check update", new ConsoleCmdHandler(handler_CheckVersion)));
		AddConsoleCmdInfo(new ConsoleCommand("playanim", "play anim of hostplayer", new ConsoleCmdHandler(handler_PlayAnim)));
		AddConsoleCmdInfo(new ConsoleCommand("bufflist", "show host buff list", new ConsoleCmdHandler(handler_BuffList)));
		AddConsoleCmdInfo(new ConsoleCommand("tracert", "tracert ip info", new ConsoleCmdHandler(handler_Tracert)));
		AddConsoleCmdInfo(new ConsoleCommand("stacktrace", "print stack trace", new ConsoleCmdHandler(handler_Stack)));
		AddConsoleCmdInfo(new ConsoleCommand("saveeffect", "save effect", new ConsoleCmdHandler(handler_SaveEffect)));
		AddConsoleCmdInfo(new ConsoleCommand("showskin", "show test skin", new ConsoleCmdHandler(handler_ShowTestSkin)));
		AddConsoleCmdInfo(new ConsoleCommand("clearprefs", "clear playerprefs", new ConsoleCmdHandler(handler_ClearPrefs)));
		AddConsoleCmdInfo(new ConsoleCommand("wing", "wing on/off", new ConsoleCmdHandler(handler_wing)));
		AddConsoleCmdInfo(new ConsoleCommand("capturescreen", "captruescreen", new ConsoleCmdHandler(handler_capturescreen)));
		AddConsoleCmdInfo(new ConsoleCommand("checkupdate", "checkupdate", new ConsoleCmdHandler(handler_CheckUpdate)));
		AddConsoleCmdInfo(new ConsoleCommand("terrainrect", "terrainrect", new ConsoleCmdHandler(handler_TerrainRect)));
		AddConsoleCmdInfo(new ConsoleCommand("ChaosWar", "int", new ConsoleCmdHandler(handler_ChaosWarSavArena)));
        AddConsoleCmdInfo(new ConsoleCommand("post", "post", new ConsoleCmdHandler(handler_GetStrFromClipboard)));
    }

	/// <summary>
	/// Built when the type is first initialized, so the whole command table exists before any
	/// lookup through instance. An exception in the constructor would surface as a
	/// TypeInitializationException.
	/// </summary>
	public static UEDebugCmd instance = new UEDebugCmd();

	bool handler_ClearPrefs(string[] args)
	{
		// Removes every stored PlayerPrefs key, not only keys tied to debugging.
		PlayerPrefs.DeleteAll();
		return true;
	}

	/// <summary>
	/// 命令：本地聊天消息开关
	/// </summary>
    bool handler_local(string[] args)
    {
		// Each call inverts the current value, so two calls restore the original state.
		UEGlobal.GetConfig().DebugSet.showLocalChat = !UEGlobal.GetConfig().DebugSet.showLocalChat;
        return true;
    }

    private void AddConsoleCmdInfo(ConsoleCommand consoleCmd)
    {
        // Commands with a null or empty name are dropped without error and can never be looked up.
        if (consoleCmd.cmdName == null || consoleCmd.cmdName.Length <= 0)
        {
            return;
        }

		// Throws ArgumentException if the name is already registered.
		_dictCmdInfo.Add(consoleCmd.cmdName, consoleCmd);

    }

    /// <summary>
    /// Returns the registered command, or null when the name is unknown. A null cmdName makes
    /// TryGetValue throw ArgumentNullException.
    /// </summary>
    public ConsoleCommand GetConsoleCmdInfo(string cmdName)
    {
		ConsoleCommand cmd = null;
		_dictCmdInfo.TryGetValue(cmdName, out cmd);
        return cmd;
    }

    #endregion

	bool handler_helphint(string[] args)
	{
		if (UEGlobal.GetHelpMan() != null)
		{
			// The first argument is parsed as the hint id. A missing or non-numeric argument
			// throws here rather than returning false.
			UEGlobal.GetHelpMan().TrigHelpHint(int.Parse(args[0]));
		}
		return true;
	}

    /// <summary>
    /// The first argument selects the server debug command and the rest become its integer
    /// parameters. For args {"5","7","9"}, this sends cmd 5 with {7,9}, and a single argument sends
    /// an empty array.
    /// </summary>
    bool handler_gs(string[] args)
    {
        if (args.Length <= 0)
        {
            return false;
        }

        int cmd;

        if (int.TryParse(args[0], out cmd))
        {
            // The array is one shorter than args because args[0] was consumed as the command id.
            int[] argIntArray = new int[args.Length - 1];
            for (int iArg = 1; iArg < args.Length; ++iArg)
            {
                argIntArray[iArg - 1] = int.Parse(args[iArg]);
            }

            UEC2SCmd.CmdDebugGSCmd(cmd, argIntArray);
        }
		else
        {
			// An unparsable command id is only logged, and the handler still returns true.
			UELogMan.LogError("parse error, args[0] is not a cmd : " + cmd, LoggerFile.LF_DEFAULT);
		}

        return true;
    }

    bool handler_cmd(string[] args)
    {
        // Requires exactly two arguments, a numeric command id and one raw string sent unchanged.
        if (args.Length != 2)
        {
            return false;
        }

        int cmd;
        if (int.TryParse(args[0], out cmd))
        {
            UEC2SCmd.CmdDebugRawCmd(cmd, args[1]);
        }
        else
        {
            UELogMan.LogError("parse error, args[0] is not a cmd : " + cmd, LoggerFile.LF_DEFAULT);
        }

        return true;
    }

    /// <summary>
    /// Sends a command id with a byte payload. Unlike handler_gs, the id uses int.Parse, so a
    /// non-numeric id throws.
    /// </summary>
    bool handler_del(string[] args)
    {
        if (args.Length <= 0)
        {
            return false;
        }

        int cmd = int.Parse(args[0]);

        string argStr = string.Empty;
        for (int iArg = 1; iArg < args.Length; ++iArg)
        {
            // Remaining arguments are joined with no separator. For {"3","ab","cd"}, the payload
            // text is "abcd".
            argStr += args[iArg];
        }

        // ASCII encoding replaces characters outside the ASCII range with '?' in the byte payload.
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        byte[] byteArray = asciiEncoding.GetBytes(argStr);

        UEC2SCmd.CmdDebugDelCmd(cmd, byteArray);

        return true;
    }

    bool handler_speed(string[] args)
    {
        if (args.Length < 1)
        {
            return false;
        }

        int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        // Behaves like handler_gs with the id fixed at 2013 and every argument forwarded. For
        // example, "speed 3" sends 2013 with {3}.
        UEC2SCmd.CmdDebugGSCmd(2013, argIntArray);

        return true;
    }

    /// <summary>
    /// 命令：打开FPS等相关数据
    /// </summary>
    bool handler_fps(string[] args)
    {
        // The profiler may not exist yet, and in that case the command does nothing but still
        // returns true.
        if (UEProfiler.Get() != null)
        {
            UEProfiler.Get().SwitchShowProfiler(ProfilerType.FPS);
        }
        return true;
    }

    /// <summary>
    /// 命令：打开统计数据
    /// </summary>
    bool handler_stat(string[] args)
    {
        if (UEProfiler.Get() != null)
        {
            UEProfiler.Get().SwitchShowProfiler(ProfilerType.STAT);
        }
        return true;
    }

    /// <summary>
    /// 命令：打开Info
    /// </summary>
    bool handler_info(string[] args)
    {
        if (UEProfiler.Get() != null)
        {
			UEProfiler.Get().SwitchShowProfiler(ProfilerType.INFO);
        }
        return true;
    }

    /// <summary>
    /// 命令：打开LOG
    /// </summary>
    bool handler_clientlog(string[] args)
    {
        if (UEProfiler.Get() != null)
        {
			UEProfiler.Get().SwitchShowProfiler(ProfilerType.LOG);
        }
        return true;
    }

    /// <summary>
    /// 命令：打开手势辅助信息
    /// </summary>
    bool handler_gesture(string[] args)
    {
        if (UEProfiler.Get() != null)
        {
            UEProfiler.Get().SwitchShowProfiler(ProfilerType.GESTURE); 
        }
        return true;
    }

    /// <summary>
    /// 命令：资源加载信息
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    bool handler_Asset(string[] args)
    {
		if (UEProfiler.Get() != null)
		{
            // Every argument must be an integer, but only the first one is used.
            int[] argIntArray = new int[args.Length];
            for (int iArg = 0; iArg < args.Length; ++iArg)
            {
                argIntArray[iArg] = int.Parse(args[iArg]);
            }

			// A nonzero first argument turns asset info display on, and zero turns it off.
			UEAssetProfiler.ShowAssetInfo = (argIntArray[0] == 0) ? false : true;

			// This flag flips on every call no matter what the argument is. Running "asset 1"
			// twice leaves ShowAssetInfo true but returns IsDebug to its starting value.
			BelraVexRoot.ResMgr.IsDebug = !BelraVexRoot.ResMgr.IsDebug;
        	UEProfiler.Get().SwitchShowProfiler(ProfilerType.ASSET);
		}

        return true;
    }

    /// <summary>
    /// 命令：渲染包围矩形边界
    /// </summary>
    bool handler_AABBBox(string[] args)
    {
		// This flag is static, so it affects every entity that reads UEEntityDebugParam.
		UEEntityDebugParam.msDebugAABBBox = !UEEntityDebugParam.msDebugAABBBox;
        return true;
    }

    /// <summary>
    /// 命令：打开ID显示
    /// </summary>
    bool handler_id(string[] args)
    {
		UEGlobal.GetConfig().DebugSet.showID = !UEGlobal.GetConfig().DebugSet.showID;
		// After the flag flips, the main task dialog is refreshed when it exists, so displayed
		// task data picks up the new ID setting right away.
		DlgMainTask dlg = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
		if (dlg != null)
		{
			dlg.RefreshTaskData();
		}
        return true;
    }

    /// <summary>
    /// 命令：打开角色血量显示
    /// </summary>
    bool handler_hp(string[] args)
    {
		UEGlobal.GetConfig().DebugSet.showHP = !UEGlobal.GetConfig().DebugSet.showHP;
        return true;
    }

    /// <summary>
    /// 命令：打开坐标显示
    /// </summary>
    bool handler_pos(string[] args)
    {
		UEGlobal.GetConfig().DebugSet.showPos = !UEGlobal.GetConfig().DebugSet.showPos;
        return true;
    }


    /// <summary>
    /// 命令：打开跳转动画状态的显示
    /// </summary>
    bool handler_state(string[] args)
    {
		UEGlobal.GetConfig().DebugSet.showState = !UEGlobal.GetConfig().DebugSet.showState;
        return true;
    }

    /// <summary>
    /// 命令：打开Mesh碰撞线显示
    /// </summary>
    bool handler_collide(string[] args)
    {
		UEGlobal.GetConfig().DebugSet.showCollide = !UEGlobal.GetConfig().DebugSet.showCollide;
        return true;
    }

    /// <summary>
    /// 命令：随机传送
    /// </summary>
    bool handler_trans(string[] args)
    {
        // Every argument is forwarded under id 2008, and with no arguments an empty array is sent.
        int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        UEC2SCmd.CmdDebugGSCmd(2008, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：随机生成NPC
    /// </summary>
    bool handler_npc(string[] args)
    {
        // handler_test10p also calls this handler with a two-element argument array.
        int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        // Uses fixed id 10802 with all arguments as parameters.
        UEC2SCmd.CmdDebugGSCmd(10802, argIntArray);
        return true;
    }

	/// <summary>
    /// 命令：随机生成Matter
    /// </summary>
    bool handler_matter(string[] args)
    {
		// Only the first argument is sent under id 10804, and any extra arguments are ignored.
		if (args.Length < 1)
        {
            return false;
        }

        int[] argIntArray = new int[1];
        argIntArray[0] = int.Parse(args[0]);

        UEC2SCmd.CmdDebugGSCmd(10804, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：获得物品
    /// </summary>
    bool handler_item(string[] args)
    {
        // Every argument is forwarded under id 10807.
        int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        UEC2SCmd.CmdDebugGSCmd(10807, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：增加角色金钱 
    /// </summary>
    bool handler_money(string[] args)
    {
        // Sends only the first argument under id 1987, and any further arguments are ignored.
        if (args.Length < 1)
        {
            return false;
        }

        int[] argIntArray = new int[1];
        argIntArray[0] = int.Parse(args[0]);

        UEC2SCmd.CmdDebugGSCmd(1987, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：增加角色绑定点数
    /// </summary>
    bool handler_cash(string[] args)
    {
        // Sends only the first argument under id 1985.
        if (args.Length < 1)
        {
            return false;
        }

        int[] argIntArray = new int[1];
        argIntArray[0] = int.Parse(args[0]);

        UEC2SCmd.CmdDebugGSCmd(1985, argIntArray);
        return true;
    }

	/// <summary>
    /// 命令：增加角色绑点
    /// </summary>
    bool handler_bindcash(string[] args)
    {
        // Sends only the first argument under id 10829.
        if (args.Length < 1)
        {
            return false;
        }

        int[] argIntArray = new int[1];
        argIntArray[0] = int.Parse(args[0]);

        UEC2SCmd.CmdDebugGSCmd(10829, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：增加角色信誉点数
    /// </summary>
    bool handler_repu(string[] args)
    {
        // Every argument is forwarded under id 2017.
        int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        UEC2SCmd.CmdDebugGSCmd(2017, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：设置远程调试输出碰撞线
    /// </summary>
    bool handler_terraincollider(string[] args)
    {
        if (args.Length < 1)
        {
            return false;
        }

        float[] argFloatArray = new float[1];
        // The float is parsed before the world check, so bad input throws even when no world is
        // loaded.
        argFloatArray[0] = float.Parse(args[0]);

		if (UEGlobal.GetCurWorld() != null)
		{
			UEGlobal.GetCurWorld().DebugTerrainColliderLine(argFloatArray[0]);
		}
        return true;
    }

    /// <summary>
    /// 命令：设置远程调试动态物体碰撞
    /// </summary>
    bool handler_convexcollider(string[] args)
    {
		if (UEGlobal.GetCurWorld() != null)
		{
			UEGlobal.GetCurWorld().DebugConvexCollision();
		}
        return true;
    }

    /// <summary>
    /// 命令：设置Move日志输出
    /// </summary>
    bool handler_movelog(string[] args)
    {
        // Static switch read by UECollision, and each call inverts it.
        UECollision.MoveLog = !UECollision.MoveLog;
        return true;
    }

	/// <summary>
    /// 命令：设置Debug Log
    /// </summary>
    bool handler_debuglog(string[] args)
    {
        if (args.Length < 1)
        {
            return false;
        }
		// The integer is cast straight to LOG_TYPE. C# allows values with no named member, so any
		// int is accepted. handler_log does the same thing.
		int type = int.Parse(args[0]);

		UEPlatform.Platform.LogType = (LOG_TYPE)type;

        return true;
    }

    /// <summary>
    /// 命令：导航输出路径调试
    /// </summary>
    bool handler_navTest(string[] args)
    {
        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
        if (agent != null)
        { 
            // Does nothing when no auto-move agent exists.
            agent.ShowDebugPath();
        }

        return true;
    }

	 /// <summary>
    /// 命令：增加buff
    /// </summary>
    bool handler_buff(string[] args)
    {
		// Every argument is forwarded under id 10823. handler_testbuff sends under the same id
		// with its own argument layout.
		int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

		 UEC2SCmd.CmdDebugGSCmd(10823, argIntArray);
        return true;
    }

    /// <summary>
    /// 命令：任务Debug通知
    /// </summary>
    bool handler_taskNotify(string[] args)
    {
		if (args.Length < 1)
        {
            return false;
        }

        // The notification type must fit in a byte, so values above 255 make byte.Parse throw.
        byte type = byte.Parse(args[0]);
        // The task id is optional and defaults to 0 when only the type is given.
        uint taskID = 0;
        if (args.Length > 1)
        {
            taskID = uint.Parse(args[1]);
        }
        //Delete from UETaskHost Finished List
        switch ((UETaskDef.ClientNotification)type)
        {
            // For the two debug notification types, the host's finished-task list is cleaned
            // first: either one task or all of them. Any other type skips local cleanup.
            case UETaskDef.ClientNotification.TASK_CLT_NOTIFY_DEBUG_ONLY:
            {
                    UEHostTask taskMan = UEGlobal.GetHostTaskMan();
                    if (taskMan != null)
                    {
                        taskMan.RemoveFinishedTask(taskID);
                    }
            }
                break;
            case UETaskDef.ClientNotification.TASK_CLT_NOTIFY_DEBUG_REMOVE_ALL_FINISH_TASK:
            {
                    UEHostTask taskMan = UEGlobal.GetHostTaskMan();
                    if (taskMan != null)
                    {
                        taskMan.RemoveAllFinishedTask();
                    }
            }
                break;
        }

		// The notification is sent to the server for every type, after any local cleanup above.
		UEC2SCmd.UEGSC2STaskNotify(type, taskID);
        return true;
    }

	/// <summary>
	/// 命令：测试寻路
	/// </summary>
	bool handler_pathmove(string[] args)
	{
		  int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

		 UEC2SCmd.CmdDebugGSCmd(10817, argIntArray);
        return true;
	}

	/// <summary>
	/// 命令：测试Buff
	/// </summary>
	bool handler_testbuff(string[] args)
	{
		// Sends one request per argument, each shaped as {buffId, 1} under id 10823. For example,
		// "testbuff 5 6" sends {5,1} and then {6,1}, and no arguments sends nothing.
		int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);

			List<int> intList = new List<int>();
			intList.Add(argIntArray[iArg]);
			intList.Add(1);

			UEC2SCmd.CmdDebugGSCmd(10823, intList.ToArray());
        }
        return true;
	}

    /// <summary>
    /// 命令：物件变化
    /// </summary>
	bool handler_testdynobj(string[] args)
	{
		  int[] argIntArray = new int[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argIntArray[iArg] = int.Parse(args[iArg]);
        }

        return true;
	}

    /// <summary>
    /// 命令：Terrain地形碰撞网格生成
    /// </summary>
    bool handler_terrmesh(string[] args)
    {
		  // All arguments must parse as floats. Only the first one is passed to CreateFilterMesh,
		  // together with the host player's current position.
		  float[] argFloatArray = new float[args.Length];
        for (int iArg = 0; iArg < args.Length; ++iArg)
        {
            argFloatArray[iArg] = float.Parse(args[iArg]);
        }

		BelraVexRoot.Scene.Terrain.CreateFilterMesh(UEGlobal.GetHostPlayer().GetPos(), argFloatArray[0]);

        return true;
    }

	/// <summary>
	/// 命令：改变阴影等级
	/// </summary>
	bool handler_shadow(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }

        // Any integer is passed through to UEGlobal.SetShadowLv unchecked.
        int level = int.Parse(args[0]);
		
		UEGlobal.SetShadowLv(level);

        return true;
	}

	/// <summary>
	/// 命令：图像特效变化
	/// </summary>
	bool handler_image(string[] args)
	{
		UEImageEffect effect = UEGlobal.GetCurImageEffect();
		if (effect != null)
		{
			// Inverts the enabled state of the current image effect, if one exists.
			effect.enabled = !(effect.enabled);
		}
		return true;
	}

	/// <summary>
	/// 命令：2D视角模式
	/// </summary>
	bool handler_cam2D(string[] args)
	{
		// The camera manager and the current game-type controller can both be missing, and either
		// case makes the command do nothing.
		UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
		if (gameCam != null)
		{
			// The target mode is the opposite of the 2D flag stored in the game config, so
			// repeated calls alternate between 2D and normal.
			gameCam.Set2DMode(!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode);
		}
		return true;
	}

	/// <summary>
	/// 命令：打开或关闭界面
	/// </summary>
	bool handler_dlg(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }

		string dlgName = args[0];
		// Each call moves the dialog one step along open, then show, then close. A dialog that is
		// not loaded is opened, a loaded hidden one is shown, and a visible one is closed.
		DlgPanel dlg = UEGlobal.GetUIMan().GetDialog(dlgName);
		if (dlg == null)
		{
			UEGlobal.GetUIMan().OpenDialog(dlgName, false);
		}
		else
		{
			if (!dlg.IsShow())
			{
				dlg.Show();
			}
			else
			{
				UEGlobal.GetUIMan().CloseDialog(dlgName, false);
			}
		}
		return true;
	}

	/// <summary>
	/// 命令：测试材质
	/// </summary>
	bool handler_testMat(string[] args)
	{
		if (args.Length < 4)
        {
            return false;
        }

		// Arguments are, in order: operation code, time in seconds, target selector, and a
		// recreate flag.
		int operMat = int.Parse(args[0]);
		float time = float.Parse(args[1]);
		int target = int.Parse(args[2]);
		// bool.Parse accepts "true" or "false" in any casing, but numeric text such as "1" throws.
		bool reCreate = bool.Parse(args[3]);

		UEActorEntity entity = UEGlobal.GetHostPlayer().PlayerEntity;
		// Target 1 switches to the selected monster. If the selection is not a UENPCMonster, the
		// host player's entity is used instead.
		if (target == 1)
		{
			UENPCMonster monster = UEGlobal.GetObject(UEGlobal.GetHostPlayer().GetSelTarget(), 0, false) as UENPCMonster;
			if (monster != null)
			{
				entity = monster.GetActiveEntity(false);
			}
		}
		
		if (operMat == 3)
		{
			// Seconds become milliseconds here, so a time of 1.5 gives 1500.
			entity.Fade((uint)(time * 1000), reCreate, false);
		}
		else if (operMat == 10)
		{
			entity.NoMaterialFade((uint)(time * 1000), reCreate);
		}
		else if (operMat == 13)
		{
			entity.Dissolve(DissolveType.Diffuse, Color.red, (uint)(time * 1000), false);
		}
		else if (operMat == 4)
		{
			entity.MonsterRankChange(true, false);
		}
		else if (operMat == 11)
		{
			// Invincible and Highlight receive the time in seconds unconverted. Operation codes
			// other than 2, 3, 4, 10, 11, 12 and 13 do nothing.
			entity.Invincible(time);
		}
		else if (operMat == 12)
		{
			entity.Transparent(true, false);
		}
		else if (operMat == 2)
		{
			entity.Highlight(time);
		}

		return true;
	}

	bool handler_log(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }
		int level = int.Parse(args[0]);
		UEPlatform.Platform.LogType = (LOG_TYPE)level;

		return true;
	}

	/// <summary>
	/// 命令：设置跟随对象
	/// </summary>
	bool handler_following(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }

		// The first argument is parsed as an unsigned id and passed to SetFollowing on the host
		// player, if one exists.
		uint tid = uint.Parse(args[0]);
		if (UEGlobal.GetHostPlayer() != null)
		{
			UEGlobal.GetHostPlayer().SetFollowing(tid);
		}

		return true;
	}

	/// <summary>
	/// 命令：购买体力开关
	/// </summary>
	bool handler_vitalbuy(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }

		int enable = int.Parse(args[0]);
		// Any nonzero argument enables buying, and zero disables it.
		UEC2SCmd.CmdBuyVital(enable != 0);

		return true;
	}

	/// <summary>
	/// 命令：批量生成测试NPC
	/// </summary>
	bool handler_test10p(string[] args)
	{
		// One argument array is reused for all five requests. This works because handler_npc
		// parses the strings into a new int array on each call.
		string[] node = new string[]{string.Empty, "2"};

		for (int i = 0; i < 5; ++i)
		{
			if (i == 0)
            {
                node[0] = "828";
            }
            else if (i == 1)
            {
                node[0] = "829";
            }
            else if (i == 2)
            {
                node[0] = "830";
            }
            else if (i == 3)
            {
                node[0] = "831";
            }
            else if (i == 4)
            {
	            node[0] = "832";
            }

			// Each pass sends id 10802 with {npcId, 2}. The npc ids run from 828 to 832 as i goes
			// from 0 to 4.
			handler_npc(node);
		}

		return true;
	}

	/// <summary>
	/// 命令：导出日志文件
	/// </summary>
	bool handler_savelog(string[] args)
	{
		UELogMan.CreateOutLog();
		return true;
	}

	bool handler_music(string[] args)
	{
		if (args.Length < 1)
        {
            return false;
        }

		int enable = int.Parse(args[0]);
		// A nonzero argument starts the FIGHTING track, and zero stops it.
		bool plays = enable != 0;
		if (plays)
		{
			UEGlobal.GetGame().MusicMan.PlayMusic(MUSIC_DEF.FIGHTING);
		}
		else
		{
			UEGlobal.GetGame().MusicMan.StopMusic(MUSIC_DEF.FIGHTING);
		}
		return true;
	}

	bool handler_savebundlemap(string[] args)
	{
		BelraVexRoot.ResMgr.DLCMan.BundleMap.SaveDLCFile();
		return true;
	}

	bool handler_saveasset(string[] args)
	{
		BelraVexRoot.ResMgr.DLCMan.SaveLoadedAssets();
		return true;
	}

	bool handler_robot(string[] args)
	{
		UERobot robot = UEGlobal.GetRobot();
        if (robot!=null)
        {
            // Flips the robot's running state and marks the change as manual.
            robot.SetRun(!robot.IsRunning(), UERobot.RobotSourceType.SOURCE_MANNUAL);
        }
		return true;
	}
	
	bool handler_freecam(string[] args)
	{
		// Returns false when no argument is given or no camera manager exists.
		if (args.Length < 1 || UEGlobal.GetCamCtrlMan() == null)
        {
            return false;
        }

		int enable = int.Parse(args[0]);
		// A nonzero argument selects the free camera controller, and zero returns to the game
		// controller.
		if (enable != 0)
		{
			UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.FREE);
		}
		else
		{
			UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
		}

		return true;
	}

    bool handler_HMap(string[] args)
    {
        if (args.Length < 2)
            return false;

        float x = float.Parse(args[0]);
        float z = float.Parse(args[1]);

        Vector3 pos = Vector3.zero;
        Vector3 p = new Vector3(x, 0, z);
        // Queries the collision height map at (x, 0, z) and logs the resulting height for that
        // point.
        float h = BelraVexRoot.Scene.Terrain.CollideHMap.GetPosHeight(new Vector3(x, 0, z), out pos);
        UELogMan.LogMsg("get pos of " + p + " hmap: "+ h, LoggerFile.LF_DEFAULT);

        return true;
    }

    bool handler_DelayTime(string[] args)
    {
        if (args.Length < 1)
            return false;
        float time = float.Parse(args[0]);
        // Sets a static creation delay that UEScnEntityMan reads for all later entity creation.
        UEScnEntityMan.DELTA_CREATE_TIME = time;
        return true;
    }

	bool handler_Notify(string[] args)
	{
		if (args.Length < 2)
		{
			return false;
		}
		int time = int.Parse(args[0]);
		// A nonzero second argument marks the notification as repeating.
		bool repeat = int.Parse(args[1]) != 0; 
		// The first argument counts seconds from now. For example, 90 gives 1 minute 30 seconds,
		// and the notification is scheduled at UTC now plus that span.
		TimeSpan sp = new TimeSpan(0, 0, time);
		UEPlatformUtil.Get().LocalNotify("快叫哥！", DateTime.UtcNow + sp, repeat);
		return true;
	}

	bool handler_Float(string[] args)
	{
		if (args.Length < 2)
		{
			return false;
		}

		// Both arguments must parse as floats, and only the first is stored in
		// UEFloatMoveInfo.EXPANSION_MULTIPLE.
		float multiple = float.Parse(args[0]);
		float minusMultiple = float.Parse(args[1]);
		UEFloatMoveInfo.EXPANSION_MULTIPLE = multiple;
		return true;
	}

	private bool handler_CheckVersion(string[] args)
	{
		UEGlobal.GetGame().VersionCheck.Start(null);
		return true;
	}

	private bool handler_PlayAnim(string[] args)
	{
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		// Plays one fixed action on the host player, and any arguments are ignored.
		host.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F);
		return true;
	}

	private bool handler_BuffList(string[] args)
	{
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		string str = "host buff list: ";
		// Builds a comma-terminated id list. Buffs 3 and 7 give "host buff list: 3,7,".
		for(int i=0; i<host.LstBuffInfo.Count; i++)
		{
			str += host.LstBuffInfo[i].id.ToString() + ",";
		}
		UELogMan.LogError(str, LoggerFile.LF_DEFAULT);
		return true;
	}

    private bool handler_Tracert(string[] args)
    {
        string host = GLinkClient.GetInstance().HostName;
        if (args.Length >= 1)
        {
            host = args[0];
        }
        BelraVexRoot.Root.CleaningUpMemory(false);

        return true;
    }

	private bool handler_Stack(string[] args)
	{
		return true;
	}

    private bool handler_SaveEffect(string[] args)
    {
        // Writes the effect manager's items to effect.txt. The open mode creates the file when
        // needed, and a failed open returns false.
        UETextFile file = new UETextFile();
        if (!file.OpenWrite("effect.txt", OPEN_MODE.OPEN_WRITE_CREATE))
        {
            return false;
        }
        BelraVexRoot.EffectMan.SaveItem(file);
        // Closes the file once the effect data has been written.
        file.Close();
        return true;
    }

	private bool handler_ShowTestSkin(string[] args)
	{
		if (args.Length < 1)
		{
			return false;
		}
		// Parses the skin id as an unsigned 32-bit value and passes it to SetNewSkin when a host
		// player exists.
		UInt32 id = UInt32.Parse(args[0]);
		if (UEGlobal.GetHostPlayer() != null)
		{
			UEGlobal.GetHostPlayer().SetNewSkin(id);
		}
		return true;
	}

	private bool handler_wing(string[] args)
	{
		if (args.Length < 2)
		{
			return false;
		}

		int index = int.Parse(args[0]);
		int enable = int.Parse(args[1]);

        UEPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
            return false;

		// Only an enable value of exactly 1 equips the given wing index. Any other value calls
		// SetWing with 0, and the current shape config is passed in both cases.
		if (enable == 1)
		{
            host.SetWing((UInt32)index, host.ChangedShapeConf);
		}
        else
            host.SetWing(0, host.ChangedShapeConf);

		return true;
	}

    private bool handler_capturescreen(string[] args)
    {
        if (args.Length < 1)
        {
            return false;
        }
        int type = int.Parse(args[0]);

        // Type 0 captures the full screen, 1 the main camera only, and 2 the watermarked image.
        if (type == 0)
        {
            UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_FULL);
        }
        else if (type == 1)
        {
            UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_MAINCAMERA);
        }
        else if (type == 2)
        {
            UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_WATERMARK);
        }
		// After capture, the screenshot path for the same type is handed to the share call.
		SDKMan.GetInstance().Share("tester", "tester screenshot", UEWaterMark.GetScreenShotPathName((UEConfig.ScreenShotType)type));
        return true;
    }

	private bool handler_CheckUpdate(string[] args)
	{
		UEGlobal.GetGame().CheckUpdate();
		return true;
	}

	private bool handler_TerrainRect(string[] args)
	{
		UEWorld world = UEGlobal.GetCurWorld();
		// Called with fewer than two arguments, the command clears any existing debug rectangle
		// and returns false.
		if (args.Length < 2)
		{
			if (world.DebugRect != null)
			{
				world.DebugRect.Destroy();
			}
			return false;
		}
		float wid = float.Parse(args[0]);
		float hei = float.Parse(args[1]);

		// Width and height define a rectangle around the host player's position, laid onto the
		// terrain.
		var pointLst = world.GetRectPointLstOnTerrain(UEGlobal.GetHostPlayer().GetPos(), wid, hei);

		if (pointLst == null)
		{
			return false;
		}
		// The line renderer is created once and then reused by later calls, which only move its
		// points.
		if (world.DebugRect == null)
		{
			world.DebugRect = new BelraVex.UEDebugRender();
			world.DebugRect.CreateLineRender();
		}
		int i = 0;
		foreach (var point in pointLst)
		{
			// Points are written in list order to indices 0, 1, 2 and onward.
			world.DebugRect.SetPoint(i++, point);
		}

		return true;
	}

	/// <summary>
	/// 命令：设置安全线
	/// </summary>
	bool handler_ChaosWarSavArena(string[] args)
	{
		int lv = int.Parse(args[0]);
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			// A level of -1 hides the safe-area line and destroys its renderer. Any other level
			// turns display on, stores the level and redraws the line.
			if (lv == -1)
			{
				UEGlobal.GetChaorsWarMan().CmdMapShowSaveArean = false;
				UEGlobal.GetChaorsWarMan().DestorylineRender();
			}
			else
			{
				UEGlobal.GetChaorsWarMan().CmdMapShowSaveArean = true;
				UEGlobal.GetChaorsWarMan().SetSaveArean(lv);
				UEGlobal.GetChaorsWarMan().WorldDrawSaveLine();
			}
			return true;
		}
		// Returns false when no ChaosWar manager exists, leaving nothing changed.
		return false;

	}

    private bool handler_GetStrFromClipboard(string[] args)
    {
        // Logs the system clipboard text at error level.
        UELogMan.LogError(
            "text in clipboard: " + UEPlatform.UEPlatformUtil.Get().GetTextFromSystemClipboard(), 
            LoggerFile.LF_DEFAULT);
        return true;
    }
}
