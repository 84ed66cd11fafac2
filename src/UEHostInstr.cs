/*
 * Represents one deferred host action: a kind, a wait counter, target parameters, a reach test and
 * the action itself. The FSM keeps one as AfterMoveInstr, steers toward its target while tracing,
 * and calls Excute once CanTouchTarget holds. Task instructions do not act directly. ExecuteTask
 * picks the nearest matching sub-target, builds a talk, skill-cast or mine instruction for it,
 * stores that as AfterMoveInstr and raises the trace event, so the chosen action runs when the
 * host arrives. Tick and IsReady provide a separate countdown measured in deltime units or in
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class UEHostInstr
{
    /// <summary>
    /// Horizontal tolerance around targetPos for unknown and change-line instructions. A host 0.15
    /// away counts as arrived; one 0.25 away does not.
    /// </summary>
    public const float END_NAV_RADIUS = 0.2f;

    public enum INSTR_TYPE
    {
        INSTR_UNKNOWN = 0,
        INSTR_LOOT = 1,
        INSTR_PICK,
        INSTR_MINE,
        INSTR_TALK,
        INSTR_CASTSKILL,
        INSTR_TASK,
        INSTR_CHANGE_LINE,
    }

    /// <summary>
    /// Chooses what Tick subtracts from waitCnt: the elapsed deltime, or one per call.
    /// </summary>
    public enum WAIT_TYPE
    {
        WAIT_TIME,
        WAIT_TICK,
    }

    /// <summary>
    /// The default count of 0 makes the instruction ready before any Tick.
    /// </summary>
    public UEHostInstr(INSTR_TYPE type, WAIT_TYPE wait = WAIT_TYPE.WAIT_TIME, int cnt = 0)
    {
        instrType = type;
        waitType = wait;
        waitCnt = cnt;
    }

    public INSTR_TYPE instrType { get; set; }
    public WAIT_TYPE waitType { get; set; }
    public int waitCnt { get; set; }

    /// <summary>
    /// Target id shared by loot, pick, mine, talk and skill-cast instructions. Every Set*Param for
    /// those kinds writes it, so the last call wins.
    /// </summary>
    public long idTarget { get; set; }
    public uint tidTarget { get; set; }
    public int destInstanceID { get; set; }
    public UESkill skillToCast { get; set; }
    public Vector3 targetPos { get; set; }
    public uint taskTID { get; set; }
    public int lineID { get; set; }
    
    public bool isClickMap { get; set; }

    /// <summary>
    /// With WAIT_TIME, waitCnt 500 and deltime 200, the count goes 300, 100, -100 and is ready
    /// after three ticks. With WAIT_TICK and a count of 3, it is ready after three calls whatever
    /// the deltime. Further ticks keep pushing the count below zero.
    /// </summary>
    public void Tick(uint deltime)
    {
        switch (waitType)
        {
            case WAIT_TYPE.WAIT_TIME:
                {
                    waitCnt -= (int)deltime;
                }
                break;
            case WAIT_TYPE.WAIT_TICK:
                {
                    waitCnt -= 1;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Zero or a negative count both mean ready, so overshooting on the last Tick still reads as
    /// ready.
    /// </summary>
    public bool IsReady()
    {
        return waitCnt <= 0;
    }

    public void SetLootParam(long mid)
    {
        idTarget = mid;
    }

    public void SetPickParam(long mid)
    {
        idTarget = mid;
    }

    public void SetMineParam(long mid)
    {
        idTarget = mid;
    }

    public void SetTalkParam(long nid)
    {
        idTarget = nid;
    }

    public void SetTaskParam(uint taskTID)
    {
        this.taskTID = taskTID;
    }

    public void SetSkillCastParam(UESkill skill, long target)
    {
        skillToCast = skill;
        idTarget = target;
    }

    public void SetLineParam(int line)
    {
        lineID = line;
    }

    /// <summary>
    /// Decides whether the host is close enough to act, using a different rule for each kind. The
    /// tracing flag is passed only to the skill reach check. A missing host or target object gives
    /// false.
    /// </summary>
    public bool CanTouchTarget(bool tracing = false)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }

        bool can = false;
        switch (instrType)
        {
            case INSTR_TYPE.INSTR_LOOT:
            case INSTR_TYPE.INSTR_PICK:
            case INSTR_TYPE.INSTR_MINE:
            case INSTR_TYPE.INSTR_TALK:
            case INSTR_TYPE.INSTR_CASTSKILL:
                {
                    UEObject obj = UEGlobal.GetObject(idTarget, 0, false);
                    if (obj == null)
                    {
                        return false;
                    }
                    
                    if (instrType == INSTR_TYPE.INSTR_CASTSKILL)
                    {
                        can = host.skillHandeler.CanSkillTouchTarget(skillToCast, obj, tracing);
                    }
                    else if (instrType == INSTR_TYPE.INSTR_MINE)
                    {
                        // A mine object without a config gives false.
                        UEMatterMine mine = obj as UEMatterMine;
                        if (mine == null || mine.MineConf == null)
                        {
                            return false;
                        }

                        // A touchable mine also restarts the host's gather start counter, so
                        // calling this check can reset gathering.
                        if (mine.CanTouch())
                        {
                            host.GatherParam.cntStart.Reset(true);
                            return true;
                        }
                    }
                    else
                    {
                        // Loot, pick and talk compare the full 3D distance to the object's server
                        // position against the sum of both touch radii. With radii 0.5 and 1.0,
                        // the host counts as in reach up to 1.5 away.
                        float dist = BelraVex.UEMathUtil.Magnitude(host.GetPos() - obj.GetServerPos());
                        can = dist <= (host.TouchRadius + obj.TouchRadius);
                    }

                }
                break;
            case INSTR_TYPE.INSTR_TASK:
                {
                    UEHostTask hostTask = UEGlobal.GetHostTaskMan();
                    UETaskMan taskMan = UEGlobal.GetTaskMan();
                    if (hostTask != null && taskMan != null)
                    {
                        UETaskDef.ActiveTask atask = hostTask.GetActiveTaskByID(taskTID);
                        UEWorld curWorld = UEGlobal.GetCurWorld();
                        if (atask == null || atask.taskTemp == null || curWorld == null)
                        {
                            return false;
                        }

                        int mapID = -1;
                        Vector3 pos = UEGlobal.INVALID_POS;
                        float radius = 0.0f;

                        // The task's own nav point takes precedence. Otherwise only the first
                        // sub-target is consulted, and a sub-target without a valid nav map leaves
                        // mapID at -1 and radius at 0.
                        if (atask.taskTemp.navParam.isValidMap)
                        {
                            mapID = atask.taskTemp.navParam.mapID;
                            pos = atask.taskTemp.navParam.pos.pos;
                            radius = atask.taskTemp.navRadius;
                        }
                        else
                        {
                            if (atask.subTargetIDList.Count <= 0)
                            {
                                can = false;
                                break;
                            }

                            uint subID = atask.subTargetIDList[0];
                            UETaskDef.UETask.TaskTarget target = taskMan.GetTaskTargetTemp(taskTID, (int)subID);
                            if (target != null)
                            {
                                if (target.navPos.isValidMap)
                                {
                                    mapID = target.navPos.mapID;
                                    pos = target.navPos.pos.pos;
                                    radius = target.navRadius;
                                }
                            }
                        }

                        // is current map ?
                        if (mapID == curWorld.InstanceID)
                        {
                            // Reach requires the nav map id to equal the current instance and the
                            // horizontal distance to be within the nav radius.
                            float dist = BelraVex.UEMathUtil.MagnitudeH(host.GetPos() - pos);
                            can = dist <= radius;
                        }
                        else
                        {
                            can = false;
                        }
                    }
                }
                break;
            case INSTR_TYPE.INSTR_UNKNOWN:
            case INSTR_TYPE.INSTR_CHANGE_LINE:
                {
                    // The host was already checked for null at the top, so this distance test
                    // always runs for these kinds.
                    if (host != null)
                    {
                        float dist = BelraVex.UEMathUtil.MagnitudeH(host.GetPos() - targetPos);
                        can = dist <= END_NAV_RADIUS;
                    }
                }
                break;
            default:
                break;
        }

        return can;
    }

    /// <summary>
    /// Performs the action. Returns true only for a task instruction whose ExecuteTask succeeded;
    /// every other kind returns false even when it acted. Pick, mine and talk do nothing here, and
    /// loot falls through to the default case.
    /// </summary>
    public bool Excute()
    {
        bool succ = false;
        
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }
                    
        switch (instrType)
        {
            case INSTR_TYPE.INSTR_PICK:
                break;
            case INSTR_TYPE.INSTR_MINE:
                break;
            case INSTR_TYPE.INSTR_TALK:
                break;
            case INSTR_TYPE.INSTR_CASTSKILL:
                {
                    // While the host is mounted and a host user exists, a mount request is sent
                    // with the current mount id and the skill id is stored on the host instead of
                    // being cast now, with an error-level log line. Without a host user, the skill
                    // is cast straight away.
                    if (host.MountID > 0)
                    {
                        UEHostUser hostUser = UEGlobal.GetHostUser();
                        if (hostUser != null)
                        {
                            hostUser.HostMount.RequestMount(0, (int)host.MountID);
                            host.skillToCast = skillToCast.GetSkillID();
                            BelraVex.UELogMan.LogError("Mount Off-------Cast Skill");
                        }
                        else
                        {
                            host.skillHandeler.CastSkill(skillToCast.GetSkillID(), false, 0, true);
                        }
                    }
                    else
                    {
                        host.skillHandeler.CastSkill(skillToCast.GetSkillID(), false, 0, true);
                    }
                }
                break;
            case INSTR_TYPE.INSTR_TASK:
                {
                    // If a robot is running, it is resumed with the task source instead of the
                    // task being executed here, and succ stays false.
                    UERobot robot = UEGlobal.GetRobot();
                    if (robot == null || robot.IsRunning() == false)
                    {
                        succ = ExecuteTask();
                    }
                    else
                    {
                        robot.SetRun(true, UERobot.RobotSourceType.SOURCE_TASK);
                    }
                }
                break;
            case INSTR_TYPE.INSTR_CHANGE_LINE:
                {
                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        UEGlobal.GetHostPlayer().ChangeLine(lineID, true);
                    }
                }
                break;
            default:
                break;
        }

        return succ;
    }

    /// <summary>
    /// Scans every sub-target of the active task, finds the nearest candidate object for each, and
    /// keeps the closest overall by DistToHost. The comparison is strict, so a tie keeps the
    /// earlier sub-target. The winner's template is fetched again and dispatched by the same rule
    /// to start a talk, kill or mine. Returns false only when the host, the task manager or the
    /// winner's config data is missing; finding no target still returns true.
    /// </summary>
    private bool ExecuteTask()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return false;
        }

        UEHostTask task = UEGlobal.GetHostTaskMan();
        if (task != null)
        {
            UETaskDef.ActiveTask atask = task.GetActiveTaskByID(taskTID);
            if (atask != null)
            {
                int fitterTargetIndex = -1;
                float fitDist = float.MaxValue;
                UEObject fitTaskObject = null;

                for (int i = 0; i < atask.subTargetIDList.Count; ++i)
                {
                    UETaskDef.UETask.TaskTarget subTarget = taskMan.GetTaskTargetTemp(taskTID, (int)atask.subTargetIDList[i]);
                    if (subTarget == null)
                    {
                        continue;
                    }

                    // A positive nav config id takes precedence over the finish method. Only NPC
                    // config data is handled; any other config type adds no candidate.
                    if (subTarget.navConfigTID > 0)
                    {
                        DATA_TYPE outType;
                        DATA_BASE configData = UEGlobal.GetDataMan().GetData(subTarget.navConfigTID, ID_SPACE.ID_SPACE_CONFIG, out outType);
                        if (configData == null)
                        {
                            continue;
                        }

                        switch (outType)
                        {
                            case DATA_TYPE.DT_NPC_CONFIG:
                                {
                                    UENPCMan npcMan = UEGlobal.GetNPCMan();
                                    // The NPC branch searches by the config id.
                                    if (npcMan != null)
                                    {
                                        List<uint> naves = new List<uint>();
                                        naves.Add(subTarget.navConfigTID);
                                        UENPCServer npc = npcMan.FindNearestNPC(naves, false, false, true, false) as UENPCServer;
                                        if (npc != null)
                                        {
                                            if (npc.DistToHost < fitDist)
                                            {
                                                fitterTargetIndex = i;
                                                fitTaskObject = npc;
                                                fitDist = npc.DistToHost;
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (subTarget.finishMethod)
                        {
                            case UETaskDef.EFinishMethod.enumTMMonster:
                                {
                                    UENPCMan npcMan = UEGlobal.GetNPCMan();
                                    if (npcMan != null && subTarget.targetMonParam != null)
                                    {
                                        // Copies the monster template ids into a new list to pass
                                        // to the nearest-NPC search.
                                        List<uint> names = new List<uint>(subTarget.targetMonParam.targetMonTIDs);
                                        UENPCMonster mon = npcMan.FindNearestNPC(names, true, true, false, true) as UENPCMonster;
                                        if (mon != null)
                                        {
                                            if (mon.DistToHost < fitDist)
                                            {
                                                fitterTargetIndex = i;
                                                fitTaskObject = mon;
                                                fitDist = mon.DistToHost;
                                            }
                                        }
                                    }
                                }
                                break;
                            case UETaskDef.EFinishMethod.enumTMMine:
                                {
                                    UEMatterMan matterMan = UEGlobal.GetMatterMan();
                                    if (matterMan != null && subTarget.targetMineParam != null)
                                    {
                                        UEMatterMine mine = matterMan.FindNearestMine(subTarget.targetMineParam.targetMineTID, true);
                                        if (mine != null)
                                        {
                                            if (mine.DistToHost < fitDist)
                                            {
                                                fitterTargetIndex = i;
                                                fitTaskObject = mine;
                                                fitDist = mine.DistToHost;
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                
                // Nothing is started when no sub-target produced an object.
                if (fitterTargetIndex >= 0 && fitTaskObject != null)
                {
                    // The template is looked up again by the winning index, so the dispatch below
                    // uses the same branch rule as the scan.
                    UETaskDef.UETask.TaskTarget target = taskMan.GetTaskTargetTemp(taskTID, (int)atask.subTargetIDList[fitterTargetIndex]);
                    if (target != null)
                    {
                        if (target.navConfigTID > 0)
                        {
                            DATA_TYPE outType;
                            DATA_BASE configData = UEGlobal.GetDataMan().GetData(target.navConfigTID, ID_SPACE.ID_SPACE_CONFIG, out outType);
                            if (configData == null)
                            {
                                return false;
                            }

                            switch (outType)
                            {
                                case DATA_TYPE.DT_NPC_CONFIG:
                                    {
                                        ExecuteTaskNPC(fitTaskObject);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            switch (target.finishMethod)
                            {
                                case UETaskDef.EFinishMethod.enumTMMonster:
                                    {
                                        ExecuteTaskSkillMonster(fitTaskObject);
                                    }
                                    break;
                                case UETaskDef.EFinishMethod.enumTMMine:
                                    {
                                        ExecuteTaskMine(fitTaskObject);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Chains a talk instruction onto the FSM and raises the trace event, so the FSM walks to the
    /// NPC and talks on arrival.
    /// </summary>
    private void ExecuteTaskNPC(UEObject target)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

        if (target != null)
        {
            UENPCServer npc = target as UENPCServer;
            if (npc != null)
            {
                UEHostInstr talkTask = new UEHostInstr(INSTR_TYPE.INSTR_TALK, WAIT_TYPE.WAIT_TIME);
                talkTask.SetTalkParam(npc.NID);
                player.FSM.AfterMoveInstr = talkTask;
                player.FSM.OnEvent(EVENT_ID.EVENT_HP_TRACE);
            }
        }
    }

    private void ExecuteTaskSkillMonster(UEObject target)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

        if (target != null)
        {
            UENPCMonster mon = target as UENPCMonster;
            if (mon != null)
            {
                // The monster is selected first, but only if it is not already the selected
                // target.
                if (mon.NID != player.GetSelTarget())
                {
                    player.UCSelectTarget(mon.NID);
                }

                // Builds a cast instruction with the skill from GetActiveSkillID(0), aimed at the
                // monster, and starts tracing it.
                UESkill skill =  UEGlobal.GetActiveSkillID(0);
                UEHostInstr killTask = new UEHostInstr(INSTR_TYPE.INSTR_CASTSKILL, WAIT_TYPE.WAIT_TIME);
                killTask.SetSkillCastParam(skill, mon.NID);
                player.FSM.AfterMoveInstr = killTask;
                player.FSM.OnEvent(EVENT_ID.EVENT_HP_TRACE);
            }
        }
    }

    /// <summary>
    /// Chains a mine instruction the same way; its target is the mine's MID.
    /// </summary>
    private void ExecuteTaskMine(UEObject target)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

        if (target != null)
        {
            UEMatterMine mine = target as UEMatterMine;
            if (mine != null)
            {
                UEHostInstr mineTask = new UEHostInstr(INSTR_TYPE.INSTR_MINE, WAIT_TYPE.WAIT_TIME);
                mineTask.SetMineParam(mine.MID);
                player.FSM.AfterMoveInstr = mineTask;
                player.FSM.OnEvent(EVENT_ID.EVENT_HP_TRACE);
            }
        }
    }
}
