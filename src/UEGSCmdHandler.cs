/*
 * Routes game-server commands to handler delegates keyed by integer command id. The constructor
 * has each command group register its handlers into one shared map. ProcessCmd then looks up the
 * command's idCmd and returns that handler's result.
 */
using System.Collections.Generic;

using BelraVex;
using UnityEngine;

public class UEGSCmdHandler {
  public delegate int GSCmdHandler(UEGSCmd gsCmd);

  private readonly Dictionary<int, GSCmdHandler> _cmdHandlerMap = new Dictionary<int, GSCmdHandler>();

  /// <summary>
  /// Duplicate ids are ignored on registration, so an id claimed by two groups keeps the handler
  /// from the group called first here.
  /// </summary>
  public UEGSCmdHandler() {
    UEGSCmdHost.RegistGSCmdHost(this);
    UEGSCmdInfo.RegistGSCmdInfo(this);
    UEGSCmdItem.RegistGSCmdItem(this);
    UEGSCmdIvtr.RegistGSCmdIvtr(this);
    UEGSCmdMatter.RegistGSCmdMatter(this);
    UEGSCmdSubObj.RegistGSCmdMatter(this);
    UEGSCmdMisc.RegistGSCmdMisc(this);
    UEGSCmdNPC.RegistGSCmdNPC(this);
    UEGSCmdObject.RegistGSCmdObject(this);
    UEGSCmdPlayer.RegistGSCmdPlayer(this);
    UEGSCmdSkill.RegistGSCmdSkill(this);
    UEGSCmdTask.RegistGSCmdTask(this);
    UEGSCmdTeam.RegistGSCmdTeam(this);
    UEGSCmdVIP.RegistGSCmdVIP(this);
    UEGSCmdTrade.RegistGSCmdTrade(this);
    UEGSCmdDungeon.RegistGSCmdDungeon(this);
    UEGSCmdSkillRune.RegistGSCmdSkillRune(this);
    UEGSCmdServant.RegistGSCmdServant(this);
    UEGSCmdLuckyDraw.RegisterPrtclLuckyDraw(this);
    UEGSCmdActivityAward.RegistGSCmdActivityAward(this);
    UEGSCmdLeagueActivity.RegistGSCmdLeagueActivity(this);
  }

  /// <summary>
  /// The first non-null handler stored for an id stays; later calls with that id return without
  /// change.
  /// </summary>
  public void RegisterCmdHandler(int idCmd, GSCmdHandler cmdHandler) {
    GSCmdHandler preHandler = null;
    _cmdHandlerMap.TryGetValue(idCmd, out preHandler);
    if (preHandler != null) {
      return;
    }
    _cmdHandlerMap[idCmd] = cmdHandler;
  }

  public int ProcessCmd(UEGSCmd gsCmd) {
    GSCmdHandler cmdHandler = null;
    _cmdHandlerMap.TryGetValue(gsCmd.idCmd, out cmdHandler);
    if (cmdHandler != null) {
      return cmdHandler(gsCmd);
    }
    // With no handler for the id, the command is logged and 1 is returned instead of a handler
    // result.
    UELogMan.LogError ("No handler for cmd: " + gsCmd.idCmd, LoggerFile.LF_DEFAULT);
    return 1;
  }
}
