/*
 * Decodes task templates from a binary stream into nested objects, then answers client-side
 * questions about them and about the player's accepted and finished tasks. UETask.ReadData fixes
 * the stream layout. It reads scalar fields in order and hands off to the TaskCond, TaskOperation
 * and TaskTarget readers, each of which reads a type code and then only that code's payload. Award
 * totals, experience scaling, open-time windows and progress text are computed from the loaded
 * templates plus services reached through UEGlobal. ActiveTask wraps one accepted task and its
 * sub-target state, ActiveTaskList holds those, and FinishedTaskList and TaskFinishCounterMap keep
 * per-id finish bits and counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A class that defines the task of UE
/// </summary>
public class UETaskDef
{
    // the task data version 
    public const uint TASK_DATA_VERSION = 101;
    // the type task limit count
    public const int MAX_KEY_TASK_COUNT = 5;
    public const int MAX_REGION_TASK_COUNT = 20;
    public const int MAX_ACHIEVEMENT_TASK_COUNT = 50;
    public const int MAX_ADVENTURE_TASK_COUNT = 10;
    public const int MAX_BOUNTY_TASK_COUNT = 5;
    public const int MAX_DAILY_TASK_COUNT = 20;
    public const int MAX_ACTIVITY_TASK_COUNT = 30;
    public const int MAX_TREASURE_TASK_COUNT = 1;
    /// <summary>
    /// The eight per-type caps above add up to 5 + 20 + 50 + 10 + 5 + 20 + 30 + 1 = 141, which
    /// stays below this overall cap of 150.
    /// </summary>
    public const int MAX_TASK_COUNT = 150;

    // Register week to task week
    public static int[] task_week_map = { 7, 1, 2, 3, 4, 5, 6 };

    // the task quality
    public enum TaskQuality
    {
        /// <summary>
        /// Values start at 1. A raw quality of 0, or any value above 5, matches no member, so
        /// GetBountyTaskExpFactor falls to its default of 0.
        /// </summary>
        D = 1, C = 2, B = 3, A = 4, S = 5, 
    }

    /// <summary>
    /// this is used for bounty task exp factor
    /// </summary>
    /// <param name="quality">the task quality. see TaskQuality</param>
    /// <returns>the factor</returns>
    public static float GetBountyTaskExpFactor(TaskQuality quality)
    {
        // The VIP level falls back to 0 when no VIP info is available. It is fetched for every
        // quality, even though only the S branch uses it.
        int vipLevel = UEGlobal.GetVipInfo()!=null? UEGlobal.GetVipInfo().VipLevel : 0;
     
        // Maps each quality to a fixed multiplier. For example, quality B returns 2.088, while S
        // returns 3.71 times the VIP bounty ratio, so a ratio of 1.2 would give 4.452.
        switch (quality)
        {
            case TaskQuality.D:
                return 1.0f;
            case TaskQuality.C:
                return  1.445f;
            case TaskQuality.B:
                return  2.088f;
            case TaskQuality.A:
                return  3.017f;
            case TaskQuality.S:
                // Only the S tier depends on the host's VIP level. UEHostVip.GetExpAddition
                // receives the bounty ratio key and the level resolved above.
                return  3.71f * UEHostVip.GetExpAddition(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO, vipLevel);
            default:
                // Reached for any value outside D to S, including 0. A caller that multiplies
                // experience by this factor then gets 0.
                return  0.0f;
        }
    }

    /// <summary>
    /// the task data
    /// </summary>
    public class UETask
    {
        /// <summary>
        /// the valid array element's count   
        /// </summary>
        private const int TASK_ARRAY_ELEMENT_MAX_NUM = 4;
        // size of TASK_ITEM_NUM
        private const int MAX_DELIVER_ITEM_COUNT = 16;

        /// <summary>
        /// the task's ID
        /// </summary>
        public uint taskId = 0;
        /// <summary>
        /// The task's name
        /// </summary>
        public uint taskName = 0;
        /// <summary>
        /// The task's desc
        /// </summary>
        public uint taskDesc = 0;
        /// <summary>
        /// The task's quality
        /// </summary>
        public uint taskQuality = 0;
        /// <summary>
        /// whether can be shown int the task list
        /// </summary>
        public bool canBeShown = false;

        /// <summary>
        /// The task's nav params
        /// </summary>
        public UETaskDef.UETask.MapPos navParam = new UETaskDef.UETask.MapPos();

        /// <summary>
        /// The nav radius
        /// </summary>
        public float navRadius = 0.0f;

        /// <summary>
        /// Whether the task is trancable one
        /// </summary>
        public bool forceTrace = false;

        /// <summary>
        /// the task type
        /// </summary>
        public TaskType taskType = TaskType.TASK_KEY;

        /// <summary>
        /// The task's region ID
        /// </summary>
        public uint regionId = 0;

        /// <summary>
        /// The sub-target mode
        /// </summary>
        public int subTargetMode = 0;

        /// <summary>
        /// The task's random target number
        /// </summary>
        public byte randomTargetNum = 0;

        /// <summary>
        /// whether the task will be lost when the player die
        /// </summary>
        public bool deadUnreceive = false;
        /// <summary>
        /// whether the task manually finished by player
        /// </summary>
        public bool finishTask = false;
        /// <summary>
        /// whether the task will be failed when the player die
        /// </summary>
        public bool deadFail = false;
        /// <summary>
        /// whether the task will be failed when the player logout
        /// </summary>
        public bool logoutFail = false;
        /// <summary>
        /// The time limit
        /// </summary>
        public uint timeLimit = 0;
        /// <summary>
        /// whether the timer is absolute
        /// </summary>
        public bool absTime = false;
        /// <summary>
        /// The count of the task to finish in the frequency time range
        /// </summary>
        public uint availFrequency = 0;
        /// <summary>
        /// The time range (in hours) for the number of finished task
        /// </summary>
        public uint timeInterval = 0;

        // Flags

        /// <summary>
        /// whether the player can redo the task
        /// </summary>
        public bool canRedo = false;
        /// <summary>
        /// whether the player can redo when task finish fail
        /// </summary>
        public bool canRedoAfterFailure = false;
        /// <summary>
        /// This flag indicates that this task doesn't track success or failure of quit
        /// </summary>
        public bool clearAsGiveUp = false;
        /// <summary>
        /// Is this task need to mark
        /// </summary>
        public bool needRecord = false;

        /// <summary>
        /// When to trigger the task routeine, enumerate of ETaskTriggerTiming
        /// </summary>
        public enum ETaskTriggerTiming
        {
            /// <summary>
            /// These are stored as an Int32 in the stream and cast, so the members keep their
            /// implicit values 0, 1 and 2. Reordering them would change how existing data decodes.
            /// </summary>
            enumTTTNone,
            enumTTTSlowAuto,
            enumTTTFastAuto,
        }
        /// <summary>
        /// Defaults to 0, which is enumTTTNone, until ReadData overwrites it.
        /// </summary>
        public ETaskTriggerTiming tiggerTiming = 0;

        /// <summary>
        /// Should the client trigger the task manually?
        /// </summary>
        public bool clientTrigManually = false;
        
        /// <summary>
        /// Should check player's death
        /// </summary>
        public bool deathTrig = false;

        /// <summary>
        /// Should increase the score if score mode
        /// </summary>
        public bool recFinishCount = false;

        /// <summary>
        /// Increase score task-failed
        /// </summary>
        public bool incEvenWhenFail = false;

        /// <summary>
        /// The finish max count
        /// </summary>
        public uint maxFinishCount = 0;
        /// <summary>
        /// The finish clear the time
        /// </summary>
        public TaskTm finishClearTime = new TaskTm();
        /// <summary>
        /// The clearing type
        /// </summary>
        public ClearType finishTimeType = ClearType.enumCTNone;

        /// <summary>
        /// Indicating whether the client should clear summoned units
        /// </summary>
        public bool clearSummonedUnitsOnEnd = false;
        /// <summary>
        /// Indicating whether the task finishes when the summoned monster is lost
        /// </summary>
        public bool finishWhenSummonMonsterLost = false;

        /// <summary>
        /// The target condition
        /// </summary>
        public List<TaskCond> taskDeliverConds = new List<TaskCond>();
        /// <summary>
        /// The mission fail condition
        /// </summary>
        public List<TaskCond> taskFailConds = new List<TaskCond>();
        /// <summary>
        /// The task execute operations
        /// </summary>
        public List<TaskOperation> taskDeliverOps = new List<TaskOperation>();
        /// <summary>
        /// The task's target list
        /// </summary>
        public List<TaskTarget> taskTargets = new List<TaskTarget>();
        /// <summary>
        /// The target score number
        /// </summary>
        public uint targetTotalScore = 0;
        /// <summary>
        /// The task finish operations
        /// </summary>
        public List<TaskOperation> taskFinishOps = new List<TaskOperation>();
        /// <summary>
        /// The task fail ops
        /// </summary>
        public List<TaskOperation> taskFailOps = new List<TaskOperation>();

        /// <summary>
        /// the index of deliver condition which need check for region task show or not
        /// </summary>
        public List<int> regionTaskShowCheckDCIdxList = new List<int>();

        /// <summary>
        /// For task instance condition check
        /// </summary>
        public bool createInstance = false;
        /// <summary>
        /// Read as an Int32 right after createInstance, near the very end of the template record
        /// and just before finishType.
        /// </summary>
        public int InstanceTemplateID = 0;
        
        /// <summary>
        /// Whether the task will finished by server automatic or need to finish by sending delv packet to
        /// server by client
        /// </summary>
        public TaskFinishType finishType = TaskFinishType.DIRECT;

        /// <summary>
        /// Reads the task data.
        /// </summary>
        /// <param name="br">The br.</param>
        public void ReadData(BinaryReader br)
        {
            // Every field is read in the exact order of the binary record, and the fixed part has
            // no tags or lengths. Adding, removing or reordering a read shifts all later fields,
            // which corrupts the rest of this template and every template after it in the stream.
            taskId = br.ReadUInt32();
            taskName = br.ReadUInt32();
            taskDesc = br.ReadUInt32();
            taskQuality = br.ReadUInt32();
            // Booleans are single bytes, and any non-zero value means true. Every reader in this
            // file uses the same convention.
            canBeShown = br.ReadByte() == 0 ? false : true;
            // navParam is a struct field, so calling ReadData on it fills the field in place. The
            // call reads a map id and three floats, then sets isValidMap from the id.
            navParam.ReadData(br);
            navRadius = br.ReadSingle();
            forceTrace = br.ReadByte() == 0 ? false : true;
            // The Int32 is cast without validation. An unknown code is kept as a raw TaskType
            // value and matches none of the IsXxx predicates.
            taskType = (TaskType)br.ReadInt32();
            regionId = br.ReadUInt32();
            subTargetMode = br.ReadInt32();
            // A single byte, so the stored value ranges from 0 to 255.
            randomTargetNum = br.ReadByte();
            deadUnreceive = br.ReadByte() == 0 ? false : true;
            finishTask = br.ReadByte() == 0 ? false : true;
            deadFail = br.ReadByte() == 0 ? false : true;
            logoutFail = br.ReadByte() == 0 ? false : true;
            timeLimit = br.ReadUInt32();
            absTime = br.ReadByte() == 0 ? false : true;
            availFrequency = br.ReadUInt32();
            timeInterval = br.ReadUInt32();
            canRedo = br.ReadByte() == 0 ? false : true;
            canRedoAfterFailure = br.ReadByte() == 0 ? false : true;
            clearAsGiveUp = br.ReadByte() == 0 ? false : true;
            needRecord = br.ReadByte() == 0 ? false : true;
            tiggerTiming = (ETaskTriggerTiming)br.ReadInt32();
            clientTrigManually = br.ReadByte() == 0 ? false : true;
            deathTrig = br.ReadByte() == 0 ? false : true;
            recFinishCount = br.ReadByte() == 0 ? false : true;
            incEvenWhenFail = br.ReadByte() == 0 ? false : true;
            maxFinishCount = br.ReadUInt32();
            // A fresh zeroed TaskTm replaces the old value before its six Int32 fields are read.
            finishClearTime = new TaskTm();
            finishClearTime.ReadData(br);
            // ClearType is read as an Int32. Values outside enumCTNone to enumCTRecodeDaily are
            // kept as raw numbers.
            finishTimeType = (ClearType)br.ReadInt32();
            clearSummonedUnitsOnEnd = br.ReadByte() == 0 ? false : true;
            finishWhenSummonMonsterLost = br.ReadByte() == 0 ? false : true;

            // Each list section is a signed Int32 count followed by that many records. A count of
            // zero or below reads nothing more for the section.
            Int32 count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskCond cond = new TaskCond();
                cond.ReadData(br);
                // zoneParam is only allocated when the condition type is enumTCOpenZone, so this
                // records the positions of zone conditions. The index j matches the condition's
                // position in taskDeliverConds as long as that list started empty, and
                // IsRegionTaskCanBeShown uses these indices to reach back into the list.
                if (cond.zoneParam != null)
                {
                    regionTaskShowCheckDCIdxList.Add(j);
                }
                taskDeliverConds.Add(cond);
            }

            // Fail conditions use the same TaskCond reader but are not added to the region-show
            // index list.
            count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskCond cond = new TaskCond();
                cond.ReadData(br);
                taskFailConds.Add(cond);
            }

            count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskOperation tOper = new TaskOperation();
                tOper.ReadData(br);
                taskDeliverOps.Add(tOper);
            }

            // The target total score sits between the deliver operations and the targets in the
            // record. GetCurrentScoreProgress divides the current score by it.
            targetTotalScore = br.ReadUInt32();

            // Each TaskTarget reads its own fixed header, a type-specific payload and a nested
            // list of finish operations, so a target record has variable length.
            count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskTarget target = new TaskTarget();
                target.ReadData(br);
                taskTargets.Add(target);
            }

            // Finish operations feed the award totals below and are replayed by
            // ActiveTask.HandleTaskCompleteOperation.
            count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskOperation tOper = new TaskOperation();
                tOper.ReadData(br);
                taskFinishOps.Add(tOper);
            }

            // Fail operations are replayed by ActiveTask.HandleTaskFailedOperation.
            count = br.ReadInt32();
            for (Int32 j = 0; j < count; j++)
            {
                TaskOperation tOper = new TaskOperation();
                tOper.ReadData(br);
                taskFailOps.Add(tOper);
            }

            // The lists above are appended to rather than cleared. Calling ReadData twice on one
            // instance therefore leaves two copies of every list and of the region-show indices.
            createInstance = br.ReadByte() == 0 ? false : true;
            InstanceTemplateID = br.ReadInt32();
            // finishType is read as a UInt32 and cast. DoNeedClientGetAward compares it against
            // TaskFinishType.CLIENT.
            finishType = (TaskFinishType)br.ReadUInt32();
        }

        /// <summary>
        /// Gets the exp coefficient of the level from the task fix config
        /// </summary>
        /// <param name="tempID">the config id</param>
        /// <param name="lv">the level</param>
        /// <returns>the coefficient</returns>
        public static float GetLVExpCoef(uint tempID, uint lv)
        {
            // Looks up the config by id in the config id space. The result is cast with as, so an
            // id that names another data type yields null and a coefficient of 0.
            DATA_TYPE dataType;
            TASK_FIX_CONFIG config = UEGlobal.GetDataMan().GetData(tempID, ID_SPACE.ID_SPACE_CONFIG, out dataType) as TASK_FIX_CONFIG;
            // Level 1 maps to index 0 of task_factor. Because lv is unsigned, lv 0 makes lv - 1
            // wrap to uint.MaxValue, which fails the length test, so level 0 and levels beyond the
            // table both return 0. For example, a table of 100 factors accepts levels 1 to 100.
            if (config != null && (lv - 1) < config.task_factor.Length)
            {
                return config.task_factor[lv - 1];
            }
            return 0.0f;
        }

        /// <summary>
        /// Each IsXxx predicate compares taskType with a single TaskType member. A deleted or
        /// unknown type returns false from every one of them.
        /// </summary>
        public bool IsKeyTask()
        {
            return taskType == TaskType.TASK_KEY;
        }

        public bool IsRegionTask()
        {
            // IsRegionTaskCanBeShown relies on this test before checking regions and zones.
            return taskType == TaskType.TASK_REGION;
        }

        public bool IsAchievement()
        {
            return taskType == TaskType.TASK_ACHIEVEMENT;
        }

        public bool IsAdventure()
        {
            return taskType == TaskType.TASK_ADVENTURE;
        }

        public bool IsBounty()
        {
            return taskType == TaskType.TASK_BOUNTY;
        }

        public bool IsDaily()
        {
            return taskType == TaskType.TASK_DAILY;
        }

        public bool IsActivity()
        {
            return taskType == TaskType.TASK_ACTIVITY;
        }

        /// <summary>
        /// Tests TASK_TREASURE. IsRenameTask uses it together with IsBounty to exclude those task
        /// types.
        /// </summary>
        public bool IsTreature()
        {
            return taskType == TaskType.TASK_TREASURE;
        }

        public bool IsBranch()
        {
            return taskType == TaskType.TASK_BRANCH;
        }

        public bool IsRandomInst()
        {
            return taskType == TaskType.TASK_RANDOM_INST;
        }

        /// <summary>
        /// whether any target depends on the stage variables
        /// </summary>
        public bool DoNeedFreshSceneVar()
        {
            // Scans the targets in order and stops at the first stage-variable target. An empty
            // target list returns false.
            for (int i = 0; i < taskTargets.Count; i++)
            {
                if (taskTargets[i].finishMethod == EFinishMethod.enumTMStageVar)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// the vitality awarded by the task and its targets
        /// </summary>
        public uint GetVitalityAwardPoint()
        {
            // Sums vitality from the task's finish operations plus each target's finish
            // operations; deliver and fail operations are not counted. For example, a finish
            // operation worth 5 plus two targets worth 3 each totals 11.
            uint total = 0;
            total += DoGetVitalityAward(taskFinishOps);
            for (int i = 0; i < taskTargets.Count; i++)
            {
                total += DoGetVitalityAward(taskTargets[i].targetFinishOps);
            }
            return total;
        }

        /// <summary>
        /// Adds awardVital for enumTOVital entries only. The parameter null check matters because
        /// TaskOperation.ReadData allocates only the parameter object for the type it read. A null
        /// list yields 0.
        /// </summary>
        private uint DoGetVitalityAward(List<TaskOperation> operationList)
        {
            uint total = 0;
            if (operationList != null)
            {
                for (int i = 0; i < operationList.Count; i++)
                {
                    if (operationList[i].taskOpertaion == ETaskOperation.enumTOVital && operationList[i].vitalParam != null)
                    {
                        total += operationList[i].vitalParam.awardVital;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// the achievement points awarded by the task and its targets
        /// </summary>
        public uint GetAchievementAwardPoint()
        {
            // Same scan as vitality, but over achievement point operations from the task and all
            // of its targets.
            uint total = 0;
            total += DoGetAchievementAward(taskFinishOps);
            for (int i = 0; i < taskTargets.Count; i++)
            {
                total += DoGetAchievementAward(taskTargets[i].targetFinishOps);
            }
            return total;
        }

        /// <summary>
        /// Counts enumTOAchievementPoint entries whose achievementParam was allocated by ReadData.
        /// Any other operation contributes nothing.
        /// </summary>
        private uint DoGetAchievementAward(List<TaskOperation> operationList)
        {
            uint total = 0;
            if (operationList != null)
            {
                for (int i = 0; i < operationList.Count; i++)
                {
                    if (operationList[i].taskOpertaion == ETaskOperation.enumTOAchievementPoint && operationList[i].achievementParam != null)
                    {
                        total += operationList[i].achievementParam.awardAchievementPoint;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// the gold awarded by the task and its targets
        /// </summary>
        public long GetGoldAwardPoint()
        {
            // Gold is summed as a long because MoneyParam.money is an Int64. The moneyRevise
            // fields are not applied here, so the raw configured amounts are added.
            long total = 0;
            total += DoGetGoldAward(taskFinishOps);
            for (int i = 0; i < taskTargets.Count; i++)
            {
                total += DoGetGoldAward(taskTargets[i].targetFinishOps);
            }
            return total;
        }

        /// <summary>
        /// Only enumTOBindMoney entries count, using their money field exactly as read from the
        /// stream.
        /// </summary>
        private long DoGetGoldAward(List<TaskOperation> operationList)
        {
            long total = 0;
            if (operationList != null)
            {
                for (int i = 0; i < operationList.Count; i++)
                {
                    if (operationList[i].taskOpertaion == ETaskOperation.enumTOBindMoney && operationList[i].moneyParam != null)
                    {
                        total += operationList[i].moneyParam.money;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// the diamonds awarded by the task and its targets
        /// </summary>
        public uint GetDiamondAwardPoint()
        {
            // Diamonds come from bind cash operations on the task and on each of its targets.
            uint total = 0;
            total += DoGetDiamondAward(taskFinishOps);
            for (int i = 0; i < taskTargets.Count; i++)
            {
                total += DoGetDiamondAward(taskTargets[i].targetFinishOps);
            }
            return total;
        }

        /// <summary>
        /// Adds awardBindCash from enumTOBindCash entries that have an allocated bindCashParam.
        /// </summary>
        private uint DoGetDiamondAward(List<TaskOperation> operationList)
        {
            uint total = 0;
            if (operationList != null)
            {
                for (int i = 0; i < operationList.Count; i++)
                {
                    if (operationList[i].taskOpertaion == ETaskOperation.enumTOBindCash && operationList[i].bindCashParam != null)
                    {
                        total += operationList[i].bindCashParam.awardBindCash;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// the exp awarded by the task and its targets
        /// </summary>
        public long GetExpAwardPoint()
        {
            // Unlike the other totals, each experience value may be rescaled by level coefficients
            // in DoGetEXPAward before it is summed.
            long total = 0;
            total += DoGetEXPAward(taskFinishOps);
            for (int i = 0; i < taskTargets.Count; i++)
            {
                total += DoGetEXPAward(taskTargets[i].targetFinishOps);
            }
            return total;
        }

        /// <summary>
        /// the exp of the operation list, revised by the level coefficient if needed
        /// </summary>
        public static long DoGetEXPAward(List<TaskOperation> operationList)
        {
            // The method is static, so it can be applied to any operation list. The special id
            // config is read once per call and supplies the default task fix config id.
            long total = 0;
            SPECIAL_ID_CONFIG specialConfig = UEDataUtil.GetSpecialIDConfig();
            // With no special config the default id is 0, which turns off the expDefaultRevise
            // branch below.
            uint defaultConfID = (uint)(specialConfig != null ? specialConfig.default_task_fix_conf_id : 0);

            if (operationList != null)
            {
                for (int i = 0; i < operationList.Count; i++)
                {
                    // Only experience operations with an allocated expParam contribute; every
                    // other operation is skipped.
                    if (operationList[i].taskOpertaion != ETaskOperation.enumTOExp || operationList[i].expParam == null)
                    {
                        continue;
                    }

                    TaskOperation.EXPParam param = operationList[i].expParam;
                    // The raw award is kept unchanged when none of the three revise flags is set.
                    long exp = param.awardExp;
                    // The flags are checked in the order expFix, expRevise, expDefaultRevise. Only
                    // the first one that is set applies, even if the data sets several.
                    if (param.expFix)
                    {
                        // Fixed mode uses expReviseLev directly as the level and ignores the host.
                        // For example, awardExp 1000 with a coefficient of 1.25 at that level
                        // gives 1250, and the cast to long drops any fraction.
                        exp = (long)(param.awardExp * GetLVExpCoef(param.expReviseTID, param.expReviseLev));
                    }
                    else if (param.expRevise)
                    {
                        // With no host player the level is 0, which GetLVExpCoef turns into a
                        // coefficient of 0 and so an award of 0.
                        uint hostLevel = (uint)(UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().Level : 0);
                        uint level = hostLevel;
                        // A non-zero expReviseLev caps the host's level. For example, host level
                        // 40 with expReviseLev 30 looks up level 30, while host level 25 looks up
                        // 25. With expReviseLev 0 the host level is used as is.
                        if (param.expReviseLev > 0)
                        {
                            level = (uint)Mathf.Min(hostLevel, param.expReviseLev);
                        }
                        // Uses the template id from the operation. If that config is missing or
                        // the level lies past its table, the award becomes 0.
                        exp = (long)(param.awardExp * GetLVExpCoef(param.expReviseTID, level));
                    }
                    else if (param.expDefaultRevise && defaultConfID > 0)
                    {
                        // Default revise uses the uncapped host level and the default config id
                        // taken from the special id config.
                        uint hostLevel = (uint)(UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().Level : 0);
                        exp = (long)(param.awardExp * GetLVExpCoef(defaultConfID, hostLevel));
                    }
                    total += exp;
                }
            }
            return total;
        }

        /// <summary>
        /// Gets the first award item for the career and level
        /// </summary>
        /// <param name="prof">the career</param>
        /// <param name="count">the item count</param>
        /// <param name="lv">the level, 0 means any</param>
        /// <returns>the item template id</returns>
        public uint GetFirstItemAwardID(int prof, ref uint count, int lv = 0)
        {
            // Returns 0 when no entry matches and leaves count untouched. Only the task's own
            // finish operations are searched, not target operations.
            uint itemID = 0;
            for (int i = 0; i < taskFinishOps.Count; i++)
            {
                if (taskFinishOps[i].taskOpertaion != ETaskOperation.enumTOItem || taskFinishOps[i].itemParam == null)
                {
                    continue;
                }

                TaskOperation.ItemParam param = taskFinishOps[i].itemParam;
                // Walks the first awardItemNum entries of each item operation in order and stops
                // at the first match, so earlier entries take priority.
                for (int j = 0; j < param.awardItemNum; j++)
                {
                    AwardItemInfo info = param.awardItems[j];
                    // An entry with prof 0 applies to every career; otherwise it must equal the
                    // requested prof.
                    if (info.prof != prof && info.prof != 0)
                    {
                        continue;
                    }

                    // lv 0 accepts any entry. Otherwise lv must be at least lvMin and, when lvMax
                    // is non-zero, at most lvMax. For example, with entries {prof 2, lv 1 to 20}
                    // and {prof 0, lv 21 to 0}, a query for prof 3 at lv 25 skips the first on
                    // career. It returns the second, because lvMax 0 leaves the top open.
                    if (lv == 0 || (lv >= info.lvMin && (info.lvMax == 0 || lv <= info.lvMax)))
                    {
                        count = info.itemNum;
                        return info.itemTemplID;
                    }
                }
            }
            return itemID;
        }

        public bool DoNeedClientGetAward()
        {
            // True only for CLIENT; DIRECT and NPC both return false.
            return finishType == TaskFinishType.CLIENT;
        }

        /// <summary>
        /// Time logic judge
        /// </summary>
        public struct TaskTm
        {
            /// <summary>
            /// The fields are compared one by one against DateTime parts. wday uses the 1 to 7
            /// numbering produced by task_week_map.
            /// </summary>
            public int year;
            public int month;
            public int day;
            public int hour;
            public int min;
            public int wday;

            /// <summary>
            /// Reads six Int32 fields, so every TaskTm in the stream takes 24 bytes. This size
            /// appears in the larger record layouts below.
            /// </summary>
            public void ReadData(BinaryReader br)
            {
                year = br.ReadInt32();
                month = br.ReadInt32();
                day = br.ReadInt32();
                hour = br.ReadInt32();
                min = br.ReadInt32();
                wday = br.ReadInt32();
            }

            /// <summary>
            /// Compare the time
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether after the current time</returns>
            public bool After(DateTime time)
            {
                // Compares from year down to minute and returns true only when this time is
                // strictly later than the given one at minute resolution. Seconds are ignored, so
                // 14:30 against 14:30:59 returns false.
                if (year < time.Year) return false;
                if (year > time.Year) return true;

                if (month < time.Month) return false;
                if (month > time.Month) return true;

                if (day < time.Day) return false;
                if (day > time.Day) return true;

                if (hour < time.Hour) return false;
                if (hour > time.Hour) return true;

                // An equal hour and minute falls through to false.
                if (min > time.Minute) return true;

                return false;
            }
            /// <summary>
            /// Compare the time
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether before the current time</returns>
            public bool Before(DateTime time)
            {
                // Mirrors After but is inclusive: an exactly equal minute returns true, so a
                // window starting at 09:00 is already open at 09:00.
                if (year > time.Year) return false;
                if (year < time.Year) return true;

                if (month > time.Month) return false;
                if (month < time.Month) return true;

                if (day > time.Day) return false;
                if (day < time.Day) return true;

                if (hour > time.Hour) return false;
                if (hour < time.Hour) return true;

                if (min > time.Minute) return false;

                return true;
            }

            /// <summary>
            /// Compare the time per day
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether after the current time per day</returns>
            public bool AfterPerDay(DateTime time)
            {
                // Compares only hour and minute and ignores the date. For example, an end of 18:00
                // against 17:59 is true, and against 18:00 it is false.
                if (hour < time.Hour) return false;
                if (hour > time.Hour) return true;

                if (min > time.Minute) return true;

                return false;
            }

            /// <summary>
            /// Compare the time per day
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether before the current time per day</returns>
            public bool BeforePerDay(DateTime time)
            {
                // Inclusive time-of-day test: true when this time is at or before the given hour
                // and minute.
                if (hour > time.Hour) return false;
                if (hour < time.Hour) return true;

                if (min > time.Minute) return false;

                return true;
            }

            /// <summary>
            /// Compare the time per month
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether after the current time per month</returns>
            public bool AfterPerMonth(DateTime time, bool isLastDay)
            {
                // Compares day, then hour and minute. When isLastDay is true, a configured day
                // beyond today does not count as later. So on the 30th of a 30-day month, an end
                // day of 31 is treated like today and the hour and minute decide.
                if (day < time.Day) return false;
                if (!isLastDay)
                {
                    if (day > time.Day) return true;
                }

                if (hour < time.Hour) return false;
                if (hour > time.Hour) return true;

                if (min > time.Minute) return true;

                return false;
            }

            /// <summary>
            /// Compare the time per month
            /// </summary>
            /// <param name="time">the current time</param>
            /// <returns>whether before the current time per month</returns>
            public bool BeforePerMonth(DateTime time, bool isLastDay)
            {
                // A configured day earlier than today is always before. On the last day of the
                // month, a larger configured day falls through to the hour and minute check
                // instead of returning false.
                if (day < time.Day) return true;
                if (!isLastDay)
                {
                    if (day > time.Day) return false;
                }
                    

                if (hour > time.Hour) return false;
                if (hour < time.Hour) return true;

                if (min > time.Minute) return false;

                return true;
            }

            // /<summary>
            // /在Date.Week 里，1 为星期一，2为星期二，...，7为星期天
            // /在DayOfWeek里，0 为星期天，1为星期一
            // /所以设计一个对应表：
            // /DayOfWeek    新的(Date.Week)
            // /0                        7
            // /1                        1
            // /2                        2
            // /3                        3
            // /4                        4
            // /5                        5
            // /6                        6
            // /</summary>
            public bool AfterPerWeek(DateTime time)
            {

                // Converts the DateTime's day of week through task_week_map before comparing it
                // with wday, then compares hour and minute like AfterPerDay.
                int wd = task_week_map[(int)time.DayOfWeek];
                if (wday < wd) return false;
                if (wday > wd) return true;

                if (hour < time.Hour) return false;
                if (hour > time.Hour) return true;

                if (min > time.Minute) return true;

                return false;
            }

            // /<summary>
            // /在Date.Week 里，1 为星期一，2为星期二，...，7为星期天
            // /在DayOfWeek里，0 为星期天，1为星期一
            // /所以设计一个对应表：
            // /DayOfWeek    新的(Date.Week)
            // /0                        7
            // /1                        1
            // /2                        2
            // /3                        3
            // /4                        4
            // /5                        5
            // /6                        6
            // /</summary>
            public bool BeforePerWeek(DateTime time)
            {
                // Inclusive weekly test: true when this time is at or before the given mapped
                // weekday, hour and minute.
                int wd = task_week_map[(int)time.DayOfWeek];
                if (wday > wd) return false;
                if (wday < wd) return true;

                if (hour > time.Hour) return false;
                if (hour < time.Hour) return true;

                if (min > time.Minute) return false;

                return true;
            }
        }

        /// <summary>
        /// Zone vertex
        /// </summary>
        public struct ZoneVert
        {
            /// <summary>
            /// A Vector3 inside a struct. ReadData assigns its components in place in the order x,
            /// y, z, which is 12 bytes.
            /// </summary>
            public Vector3 pos;

            public void ReadData(BinaryReader br)
            {
                pos.x = br.ReadSingle();
                pos.y = br.ReadSingle(); ;
                pos.z = br.ReadSingle();
            }
        }

        /// <summary>
        /// Prem repu data info
        /// </summary>
        public struct PremRepuInfo
        {
            public int type;
            public int incType;
            public uint id;
            public uint min;
            public uint max;

            /// <summary>
            /// Two Int32 values followed by three UInt32 values, so each entry is 20 bytes.
            /// </summary>
            public void ReadData(BinaryReader br)
            {
                type = br.ReadInt32();
                incType = br.ReadInt32();
                id = br.ReadUInt32();
                min = br.ReadUInt32();
                max = br.ReadUInt32();
            }
        }

        /// <summary>
        /// Prem task data info
        /// </summary>
        public struct TaskProcessInfo
        {
            public uint taskId;
            public sbyte state;     //  0: give up, 1: finished

            public void ReadData(BinaryReader br)
            {
                taskId = br.ReadUInt32();
                // The state is read as a signed byte, so each entry is five bytes.
                state = br.ReadSByte();
            }
        }

        /// <summary>
        /// Prem finished count task data info
        /// </summary>
        public struct FinishTaskCountInfo
        {
            public uint taskId;
            public uint count;

            /// <summary>
            /// Eight bytes per entry: a task id followed by a count.
            /// </summary>
            public void ReadData(BinaryReader br)
            {
                taskId = br.ReadUInt32();
                count = br.ReadUInt32();
            }
        }

        /// <summary>
        /// Prem skill data info
        /// </summary>
        public struct PremSkillInfo
        {
            public uint skillId;
            public uint skillLv;

            public void ReadData(BinaryReader br)
            {
                skillId = br.ReadUInt32();
                skillLv = br.ReadUInt32();
            }
        }

        /// <summary>
        /// Prem buff data info
        /// </summary>
        public struct PremBuffInfo
        {
            public uint buffId;
            public uint minBuffStack;
            public bool premExistMeet;
            public bool taken;
            
            public void ReadData(BinaryReader br)
            {
                buffId = br.ReadUInt32();
                minBuffStack = br.ReadUInt32();
                // Both flags are single bytes read after the id and the stack count, so each entry
                // is ten bytes.
                premExistMeet = br.ReadByte() == 0 ? false : true;
                taken = br.ReadByte() == 0 ? false : true;
            }
        }

        /// <summary>
        /// Prem item data info
        /// </summary>
        public struct PremItemInfo
        {
            public uint itemTemplID;
            public uint itemNum;
            public bool checkEquipment;
            public bool deposit;

            public void ReadData(BinaryReader br)
            {
                itemTemplID = br.ReadUInt32();
                itemNum = br.ReadUInt32();
                checkEquipment = br.ReadByte() == 0 ? false : true;
                deposit = br.ReadByte() == 0 ? false : true;
            }
        }

        /// <summary>
        /// Task open time info
        /// </summary>
        public struct TaskOpenTime
        {
            /// <summary>
            /// The type selects which TaskTm comparisons IsInOpenTime uses for this window.
            /// </summary>
            public ETaskTmType type;
            public TaskTm start;
            public TaskTm end;

            public void ReadData(BinaryReader br)
            {
                // The layout is an Int32 type followed by two 24-byte TaskTm records, start then
                // end, for 52 bytes in all.
                type = (ETaskTmType)br.ReadInt32();
                start = new TaskTm();
                start.ReadData(br);
                end = new TaskTm();
                end.ReadData(br);
            }
        }

        //
        // Deliver conditions
        //
        public class TaskCond
        {
            /// <summary>
            /// the condition type
            /// </summary>
            public ETaskCondition deliverCondType;

            /// <summary>
            /// the level parameter
            /// </summary>
            public LVParam lvParam;

            /// <summary>
            /// the fight parameter
            /// </summary>
            public FightParam fightParam;

            /// <summary>
            /// the title parameter
            /// </summary>
            public TitleParam titleParam;

            /// <summary>
            /// the vital parameter
            /// </summary>
            public VitalParam vitalParam;

            /// <summary>
            /// the battle score parameter
            /// </summary>
            public BattleScoreParam battleScoreParam;

            /// <summary>
            /// the repu parameter
            /// </summary>
            public RepuParam repuParam;

            /// <summary>
            /// the task parameter
            /// </summary>
            public TaskParam taskParam;

            /// <summary>
            /// the finish task parameter
            /// </summary>
            public FinishTaskParam finishTaskParam;

            /// <summary>
            /// the career condition parameter
            /// </summary>
            public ClsParam clsParam;

            /// <summary>
            /// the PK value parameter
            /// </summary>
            public PKValueParam pkValueParam;

            /// <summary>
            /// the skill parameter
            /// </summary>
            public SkillParam skillParam;

            /// <summary>
            /// the buff parameter
            /// </summary>
            public BuffParam buffParam;

            /// <summary>
            /// the achievement point parameter
            /// </summary>
            public AchievementParam achievementParam;

            /// <summary>
            /// the item parameter
            /// </summary>
            public ItemParam itemParam;

            /// <summary>
            /// the open time parameter
            /// </summary>
            public OpenTimeParam openTimeParam;

            /// <summary>
            /// the world parameter
            /// </summary>
            public WorldParam worldParam;

            /// <summary>
            /// the zone parameter
            /// </summary>
            public ZoneParam zoneParam;

            /// <summary>
            /// the scene parameter
            /// </summary>
            public SceneParam sceneParam;

            /// <summary>
            /// the card parameter
            /// </summary>
            public CardParam cardParam;

            /// <summary>
            /// the league member parameter
            /// </summary>
            public LeagueMemberParam leagueMemberParam;

            /// <summary>
            /// the money parameter
            /// </summary>
            public MoneyParam moneyParam;

            /// <summary>
            /// the cash parameter
            /// </summary>
            public CashParam cashParam;

            /// <summary>
            /// the gender parameter
            /// </summary>
            public GenderParam genderParam;

            /// <summary>
            /// the bind state parameter
            /// </summary>
            public BindParam bindParam;

            /// <summary>
            /// the VIP parameter
            /// </summary>
            public VipParam vipParam;

            /// <summary>
            /// the marry state parameter
            /// </summary>
            public MarryParam marryParam;

            /// <summary>
            /// the intimacy parameter
            /// </summary>
            public IntimacyParam intimacyParam;

            /// <summary>
            /// Leaves every parameter null. ReadData allocates only the one that matches
            /// deliverCondType, so callers must null-check the field they read.
            /// </summary>
            public TaskCond()
            {

            }

            public void ReadData(BinaryReader br)
            {
                // The Int32 type code decides what follows. Each case allocates its parameter
                // object and reads that object's payload.
                deliverCondType = (ETaskCondition)br.ReadInt32();
                switch (deliverCondType)
                {
                    case ETaskCondition.enumTCLevel:
                        lvParam = new LVParam();
                        lvParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCFight:         // User FightValue
                        fightParam = new FightParam();
                        fightParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCTilte:         // Title of the player
                        titleParam = new TitleParam();
                        titleParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCVital:         // User Vitality
                        vitalParam = new VitalParam();
                        vitalParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCBattleScore:   // User battle score
                        battleScoreParam = new BattleScoreParam();
                        battleScoreParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCRepu:         // User Reputation
                        repuParam = new RepuParam();
                        repuParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCTask:
                        taskParam = new TaskParam();
                        taskParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCFinishTaskCount:
                        finishTaskParam = new FinishTaskParam();
                        finishTaskParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCCls:       // User Career (class)
                        clsParam = new ClsParam();
                        clsParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCPKValue:       // PK Value
                        pkValueParam = new PKValueParam();
                        pkValueParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCSkill:       // Skill with conditions
                        skillParam = new SkillParam();
                        skillParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCBuff:       // Buff with conditions
                        buffParam = new BuffParam();
                        buffParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCAchievementPoint:
                        achievementParam = new AchievementParam();
                        achievementParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCItem:       // Items with conditions
                        itemParam = new ItemParam();
                        itemParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCOpenTime:       // Open Time
                        openTimeParam = new OpenTimeParam();
                        openTimeParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCOpenRegion:       // Open region
                        worldParam = new WorldParam();
                        worldParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCOpenZone:       // Open zone
                        zoneParam = new ZoneParam();
                        zoneParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCKeyValue:       // Stage key value
                        sceneParam = new SceneParam();
                        sceneParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCCard:       // Card
                        cardParam = new CardParam();
                        cardParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCLeagueMember:       // User league group
                        leagueMemberParam = new LeagueMemberParam();
                        leagueMemberParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCMoney:       // User's money 
                        moneyParam = new MoneyParam();
                        moneyParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCCash:       // User's cash
                        cashParam = new CashParam();
                        cashParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCGender:       // User's gender
                        genderParam = new GenderParam();
                        genderParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCBindState:       // User's bind state
                        bindParam = new BindParam();
                        bindParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCVIPLevel:
                        vipParam = new VipParam();
                        vipParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCMarry:     // User's marry status
                        marryParam = new MarryParam();
                        marryParam.ReadData(br);
                        break;

                    case ETaskCondition.enumTCIntimacy:     // User's intimacy with the spouse
                        intimacyParam = new IntimacyParam();
                        intimacyParam.ReadData(br);
                        break;

                    // enumTCNone, enumTCLua and any unknown code read nothing after the type, so
                    // the next record is expected to start immediately.
                    default:
                        break;
                }
            }

            /// <summary>
            /// The parameter classes below only hold decoded fields. None of them evaluates its
            /// condition here, apart from OpenTimeParam.IsInOpenTime.
            /// </summary>
            public class LVParam
            {
                // the status of player LEVEL (user)
                public UInt32 premLvMin = 0;      // MIN LEVEL
                public UInt32 premLvMax = 0;      // MAX LEVEL

                public void ReadData(BinaryReader br)
                {
                    premLvMin = br.ReadUInt32();
                    premLvMax = br.ReadUInt32();
                }
            }

            public class FightParam
            {
                // the status of player
                public UInt32 premFightMin = 0;    // MIN FightValue
                public UInt32 premFightMax = 0;    // MAX FightValue

                public void ReadData(BinaryReader br)
                {
                    premFightMin = br.ReadUInt32();
                    premFightMax = br.ReadUInt32();
                }
            }

            public class TitleParam
            {
                public bool premTitleCond = false;      // Title condition, TRUE: the title is needed; FALSE: the title is not allowed
                // the status of player
                public UInt32 premTitleNum = 0;
                public UInt32[] premTitles = null;      // the player titles

                public void ReadData(BinaryReader br)
                {
                    premTitleCond = br.ReadByte() == 0 ? false : true;
                    premTitleNum = br.ReadUInt32();
                    // The array is sized by the count just read, so a count of 0 yields an empty
                    // array rather than null.
                    premTitles = new UInt32[premTitleNum];

                    for (UInt32 i = 0; i < premTitleNum; i++)
                    {
                        premTitles[i] = br.ReadUInt32();
                    }
                }
            }

            public class VitalParam
            {
                // the status of player
                public bool premVitalDeposit = false;   // User deduction vito TRUE: need deduction; FALSE: not need deduction
                public UInt32 premVital = 0;        // Vitality to consume

                public void ReadData(BinaryReader br)
                {
                    premVitalDeposit = br.ReadByte() == 0 ? false : true;
                    premVital = br.ReadUInt32();
                }
            }

            public class BattleScoreParam
            {
                // the status of player
                public UInt32 premBattleScoreMin = 0;
                public UInt32 premBattleScoreMax = 0;
                /// <summary>
                /// Read after the two bounds as a single flag byte.
                /// </summary>
                public bool premBattleScoreDeposite = false;

                public void ReadData(BinaryReader br)
                {
                    premBattleScoreMin = br.ReadUInt32();
                    premBattleScoreMax = br.ReadUInt32();
                    premBattleScoreDeposite = br.ReadByte() == 0 ? false : true;
                }
            }

            public class RepuParam
            {
                // the status of player
                public bool premRepuCond = false;           // Reputation condition, TRUE: the reputation is needed; FALSE: the reputation is not allowed
                public bool premRepuDeposit = false;        // Deduct the reputation or not? 
                public UInt32 premRepuNum = 0;          // the number of player's reputation type
                public PremRepuInfo[] premRepus = null;     // the information of the player's reputation

                public void ReadData(BinaryReader br)
                {
                    premRepuCond = br.ReadByte() == 0 ? false : true;
                    premRepuDeposit = br.ReadByte() == 0 ? false : true;
                    premRepuNum = br.ReadUInt32();
                    // Sized by premRepuNum; each entry then reads 20 bytes.
                    premRepus = new PremRepuInfo[premRepuNum];

                    for (uint j = 0; j < premRepuNum; j++)
                    {
                        premRepus[j] = new PremRepuInfo();
                        premRepus[j].ReadData(br);
                    }
                }
            }

            public class TaskParam
            {
                // the status of player
                public bool premTaskCond = false;               // Task Condition; True: the previous task. FALSE: not the previous task.
                public UInt32 premTaskNum = 0;                  // the number of checked tasks
                /// <summary>
                /// Pre-allocated with 16 slots. ReadData fills only the first premTaskNum of them
                /// and does not resize the array.
                /// </summary>
                public TaskProcessInfo[] premTasks = new TaskProcessInfo[16]; // the information of those checked tasks

                public void ReadData(BinaryReader br)
                {
                    premTaskCond = br.ReadByte() == 0 ? false : true;
                    premTaskNum = br.ReadUInt32();

                    // Entries beyond premTaskNum keep default zero values, so consumers should
                    // stop at premTaskNum rather than at the array length.
                    for (uint j = 0; j < premTaskNum; j++)
                    {
                        premTasks[j] = new TaskProcessInfo();
                        premTasks[j].ReadData(br);
                    }
                }
            }

            public class FinishTaskParam
            {
                // the status of player
                public bool premFinishTaskCond = false;               // Task Condition; True: the previous task. FALSE: not the previous task.
                public UInt32 premFinishTaskNum = 0;                  // the number of checked tasks
                public FinishTaskCountInfo[] premFinishTasks = null; // the information of those checked tasks

                public void ReadData(BinaryReader br)
                {
                    premFinishTaskCond = br.ReadByte() == 0 ? false : true;
                    premFinishTaskNum = br.ReadUInt32();
                    // Unlike TaskParam, this array is re-created with exactly premFinishTaskNum
                    // entries.
                    premFinishTasks = new FinishTaskCountInfo[premFinishTaskNum];

                    for (uint j = 0; j < premFinishTaskNum; j++)
                    {
                        premFinishTasks[j] = new FinishTaskCountInfo();
                        premFinishTasks[j].ReadData(br);
                    }
                }
            }

            public class ClsParam
            {
                // the status of player
                public UInt32 premProfNum = 0;      // the number of containing career
                /// <summary>
                /// Pre-allocated with 6 slots. ReadData writes the first premProfNum entries in
                /// place.
                /// </summary>
                public UInt32[] premProf = new UInt32[6]; // the career

                public void ReadData(BinaryReader br)
                {
                    premProfNum = br.ReadUInt32();
                    for (uint j = 0; j < premProfNum; j++)
                    {
                        premProf[j] = br.ReadUInt32();
                    }
                }
            }

            public class PKValueParam
            {
                // the status of player
                public UInt32 premPKValueMin = 0;      // MIN PK VAL
                public UInt32 premPKValueMax = 0;      // MAX PK VAL

                public void ReadData(BinaryReader br)
                {
                    premPKValueMin = br.ReadUInt32();
                    premPKValueMax = br.ReadUInt32();
                }
            }

            public class SkillParam
            {
                // the status of player
                public bool premSkillCond = false;          // Skill condition TRUE: the skill is needed; FALSE: the skill is not allowed
                public UInt32 premSkillNum = 0;         // the number of checked skills
                public PremSkillInfo[] premSkills = null;   // the information of those checked skills

                public void ReadData(BinaryReader br)
                {
                    premSkillCond = br.ReadByte() == 0 ? false : true;
                    premSkillNum = br.ReadUInt32();
                    // Sized exactly from the count and then filled with eight-byte skill records.
                    premSkills = new PremSkillInfo[premSkillNum];

                    for (uint j = 0; j < premSkillNum; j++)
                    {
                        premSkills[j] = new PremSkillInfo();
                        premSkills[j].ReadData(br);
                    }
                }
            }

            public class BuffParam
            {
                // the status of player
                public bool premBuffCond = false;           // Buff condition TRUE: the buff is needed; FALSE: the buff is not allowed
                public UInt32 premBuffNum = 0;         // the number of checked Buffs
                public PremBuffInfo[] premBuffs = null;   // the information of those checked Buffs

                public void ReadData(BinaryReader br)
                {
                    premBuffCond = br.ReadByte() == 0 ? false : true;
                    premBuffNum = br.ReadUInt32();
                    // Each buff record is ten bytes: two UInt32 values and two flag bytes.
                    premBuffs = new PremBuffInfo[premBuffNum];

                    for (uint j = 0; j < premBuffNum; j++)
                    {
                        premBuffs[j] = new PremBuffInfo();
                        premBuffs[j].ReadData(br);
                    }
                }
            }

            public class AchievementParam
            {
                public UInt32 achievementPoint = 0;

                public void ReadData(BinaryReader br)
                {
                    achievementPoint = br.ReadUInt32();
                }
            }

            public class ItemParam
            {
                // the status of player
                public bool premItemCond = false;           // Item condition true: item needed; false not item needed
                public UInt32 premItemNum = 0;         // the number of the  item
                public PremItemInfo[] premItems = null;   // the information of the  item

                public void ReadData(BinaryReader br)
                {
                    premItemCond = br.ReadByte() == 0 ? false : true;
                    premItemNum = br.ReadUInt32();
                    // Each item record is also ten bytes: template id, count and two flag bytes.
                    premItems = new PremItemInfo[premItemNum];

                    for (uint j = 0; j < premItemNum; j++)
                    {
                        premItems[j] = new PremItemInfo();
                        premItems[j].ReadData(br);
                    }
                }
            }

            public class OpenTimeParam
            {
                // the status of openning time
                public UInt32 premOpenTimeNum = 0;
                public TaskOpenTime[] premOpenTime = null;

                public void ReadData(BinaryReader br)
                {
                    premOpenTimeNum = br.ReadUInt32();
                    // Each window reads 52 bytes: a type code plus two 24-byte TaskTm records.
                    premOpenTime = new TaskOpenTime[premOpenTimeNum];

                    for (uint j = 0; j < premOpenTimeNum; j++)
                    {
                        premOpenTime[j] = new TaskOpenTime();
                        premOpenTime[j].ReadData(br);
                    }
                }

                /// <summary>
                /// Returns true at the first open window, in array order, and writes the seconds
                /// remaining in that window to leftTime. When it returns false, leftTime is left as
                /// it was passed in.
                /// </summary>
                public bool IsInOpenTime(ref Int32 leftTime)
                {
                    UEGame game = UEGlobal.GetGame();
                    // Without a game object no time is available, and the condition reports
                    // closed.
                    if (game == null)
                        return false;

                    // With no windows configured, the condition never reports open.
                    if (premOpenTimeNum > 0)
                    {
                        DateTime curTime = game.GetServLocalTime();
                        // Today is the last day of the month exactly when adding one day changes
                        // the month. For example, on the 31st of a 31-day month tomorrow falls in
                        // the next month. The per-month comparisons use this flag.
                        bool isLastDay = !(curTime.AddDays(1).Month==curTime.Month);

                        for (uint j = 0; j < premOpenTimeNum; j++)
                        {
                            bool bIn = false;

                            switch (premOpenTime[j].type)
                            {
                                case ETaskTmType.enumTaskTimeDate:
                                    // Absolute window: open when the start is at or before now and
                                    // the end is strictly after now.
                                    bIn = premOpenTime[j].start.Before(curTime) && premOpenTime[j].end.After(curTime);
                                    if (bIn)
                                    {
                                        // The end time is rebuilt as a DateTime with seconds set
                                        // to 0, so the remaining time can be measured in ticks.
                                        DateTime limit = new DateTime(premOpenTime[j].end.year,
                                            premOpenTime[j].end.month,
                                            premOpenTime[j].end.day, 
                                            premOpenTime[j].end.hour,
                                            premOpenTime[j].end.min, 
                                            0);
                                        // Remaining seconds are truncated to an Int32; an end 90
                                        // minutes away gives 5400.
                                        TimeSpan del = new TimeSpan(limit.Ticks - curTime.Ticks);
                                        leftTime = (Int32)del.TotalSeconds ;
                                    }
                                    break;

                                // Daily window. The first branch handles an end time still ahead
                                // today. The else branch handles an end time already passed today,
                                // and it can only report open for windows whose end hour is
                                // earlier than their start hour.
                                case ETaskTmType.enumTaskTimeDay:
                                    if (!premOpenTime[j].end.BeforePerDay(curTime))
                                    {
                                        // Same-day window: for a start of 09:00 and an end of
                                        // 18:00, both tests pass at 10:15.
                                        bIn = premOpenTime[j].start.BeforePerDay(curTime) && premOpenTime[j].end.AfterPerDay(curTime);
                                        if(bIn)
                                        {
                                            // Continuing that example: (18 - 10) * 3600 + (0 - 15)
                                            // * 60 = 27900 seconds. A negative minute difference
                                            // is absorbed by the hour term.
                                            leftTime = (premOpenTime[j].end.hour - curTime.Hour) * 3600 + (premOpenTime[j].end.min - curTime.Minute)*60;
                                        }
                                    }
                                    else //上一天
                                    { 
                                        // An end hour earlier than the start hour marks a window
                                        // that crosses midnight, such as 22:00 to 02:00.
                                        if(premOpenTime[j].end.hour < premOpenTime[j].start.hour)
                                        {
                                            bIn = premOpenTime[j].start.BeforePerDay(curTime) || premOpenTime[j].end.AfterPerDay(curTime); 
                                            if (bIn)
                                            {
                                                if(premOpenTime[j].end.AfterPerDay(curTime))
                                                {
                                                    leftTime = (premOpenTime[j].end.hour - curTime.Hour) * 3600 + (premOpenTime[j].end.min - curTime.Minute)*60;
                                                }
                                                else
                                                {
                                                    // In the evening part of such a window, time runs to
                                                    // midnight and then on to the end. For 22:00 to
                                                    // 02:00 at 23:30: (23 - 23) * 3600 + (60 - 30) * 60
                                                    // + 2 * 3600 + 0 = 9000 seconds.
                                                    leftTime = (23 - curTime.Hour) * 3600 + (60 - curTime.Minute)*60 + premOpenTime[j].end.hour * 3600 + premOpenTime[j].end.min * 60;
                                                }
                                            }
                                          
                                        }
                                        else
                                        {
                                            // A window that does not wrap and whose end has
                                            // already passed today is closed.
                                            bIn = false;
                                        } 
                                    }
                                    break;

                                case ETaskTmType.enumTaskTimeMonth:
                                    // Monthly window, compared by day, hour and minute, with the
                                    // last-day rule applied to both bounds.
                                    bIn = premOpenTime[j].start.BeforePerMonth(curTime, isLastDay) && premOpenTime[j].end.AfterPerMonth(curTime, isLastDay);
                                    if (bIn)
                                    {
                                        // The end day is clamped to the month's length, so an end
                                        // day of 31 ends on the 30th in a 30-day month.
                                        int daynum = System.DateTime.DaysInMonth(curTime.Year, curTime.Month);
                                        if(daynum > premOpenTime[j].end.day)
                                            daynum = premOpenTime[j].end.day;

                                        // The remaining time adds one extra minute, so the end
                                        // minute itself is counted. For example, end day 20 at
                                        // 12:00 with now day 18 at 10:30 gives (20 - 18) * 86400 +
                                        // (12 - 10) * 3600 + (0 + 1 - 30) * 60 = 178260 seconds.
                                        leftTime = (daynum - curTime.Day) * 3600 * 24 + (premOpenTime[j].end.hour - curTime.Hour) * 3600 + (premOpenTime[j].end.min + 1 - curTime.Minute) * 60;
                                    }
                                    break;

                                case ETaskTmType.enumTaskTimeWeek:
                                    // Weekly window, compared on the mapped weekday and then on
                                    // hour and minute.
                                    bIn = premOpenTime[j].start.BeforePerWeek(curTime) && premOpenTime[j].end.AfterPerWeek(curTime);
                                    if (bIn)
                                    {
                                        // The weekday difference uses the same 1 to 7 numbering.
                                        // For example, end on day 5 at 20:00 with now day 3 at
                                        // 19:00 gives 2 * 86400 + 3600 + 60 = 176460 seconds.
                                        leftTime = (premOpenTime[j].end.wday -task_week_map[(int)curTime.DayOfWeek])  * 3600 * 24 + (premOpenTime[j].end.hour - curTime.Hour) * 3600 + (premOpenTime[j].end.min + 1 - curTime.Minute) * 60;
                                    }
                                    break;
                            }

                            // The windows are alternatives: the first open one wins and later
                            // windows are not examined.
                            if (bIn)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }

            public class WorldParam
            {
                // the status of player
                public UInt32 regionNum = 0;        // the number of check regions
                /// <summary>
                /// Sized by regionNum; each region id is a UInt32.
                /// </summary>
                public UInt32[] regionIDS = null;   // the information of those checked regions

                public void ReadData(BinaryReader br)
                {
                    regionNum = br.ReadUInt32();
                    regionIDS = new UInt32[regionNum];

                    for (uint j = 0; j < regionNum; j++)
                    {
                        regionIDS[j] = br.ReadUInt32();
                    }
                }

            }

            public class ZoneParam
            {
                /// <summary>
                /// Wraps a MapZone, whose map id, centre and radius IsRegionTaskCanBeShown tests
                /// against the host position.
                /// </summary>
                public UETaskDef.UETask.MapZone zone;

                public void ReadData(BinaryReader br)
                {
                    zone = new UETaskDef.UETask.MapZone();
                    zone.ReadData(br);
                }
            }

            /// <summary>
            /// Same four-Int32 layout as TaskTarget.SceneParam, but declared as a separate nested
            /// class.
            /// </summary>
            public class SceneParam
            {
                // the stage's op type
                public int opType;
                // the stage's value type
                public int varType;
                // the stage's key
                public int key;
                // the stage's number
                public int num;

                public void ReadData(BinaryReader br)
                {
                    opType = br.ReadInt32();
                    varType = br.ReadInt32();
                    key = br.ReadInt32();
                    num = br.ReadInt32();
                }
            }

            public class CardParam
            {
                // the status of card
                public UInt32 cardID = 0;

                public void ReadData(BinaryReader br)
                {
                    cardID = br.ReadUInt32();
                }
            }

            public class LeagueMemberParam
            {
                // whether the player is a league member
                public bool isLeagueMember = false;
                // the caste
                public int leagueCaste = 0;
                // whether restrict to the owner map
                public bool checkLeagueOwnMap = false;

                /// <summary>
                /// The layout is a flag byte, an Int32 caste and another flag byte, six bytes in
                /// all.
                /// </summary>
                public void ReadData(BinaryReader br)
                {
                    isLeagueMember = br.ReadByte() == 0 ? false : true;
                    leagueCaste = br.ReadInt32();
                    checkLeagueOwnMap = br.ReadByte() == 0 ? false : true;
                }
            }

            public class MoneyParam
            {
                // the money num
                public int money = 0;

                public void ReadData(BinaryReader br)
                {
                    money = br.ReadInt32();
                }
            }

            public class CashParam
            {
                // the cash num
                public int cash = 0;

                public void ReadData(BinaryReader br)
                {
                    cash = br.ReadInt32();
                }
            }

            public class GenderParam
            {
                /// <summary>
                /// Gender is a single byte in this condition.
                /// </summary>
                public byte gender = 0;

                public void ReadData(BinaryReader br)
                {
                    gender = br.ReadByte();
                }
            }

            public class BindParam
            {
                /// <summary>
                /// This condition reads its bind state as one byte, while TaskTarget.BindParam
                /// reads an Int32, so the two layouts are not interchangeable.
                /// </summary>
                public byte bindState = 0;

                public void ReadData (BinaryReader br)
                {
                    bindState = br.ReadByte();
                }
            }

            public class VipParam
            {
                public UInt32 vipLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    vipLevel = br.ReadUInt32();
                }
            }

            public class MarryParam
            {
                public int marryStatus = 0;

                public void ReadData(BinaryReader br)
                {
                    marryStatus = br.ReadInt32();
                }
            }

            public class IntimacyParam
            {
                /// <summary>
                /// Both bounds are signed Int32 values, unlike most bounds in the conditions, which
                /// are UInt32.
                /// </summary>
                public int intimacyMin = 0;
                public int intimacyMax = 0;

                public void ReadData(BinaryReader br)
                {
                    intimacyMin = br.ReadInt32();
                    intimacyMax = br.ReadInt32();
                }
            }
        };

        /// <summary>
        /// Monster control information
        /// </summary>
        public struct MonCtrlInfo
        {
            public UInt32 monCtrlID;
            public float getProb;
            public bool openClose;

            /// <summary>
            /// Nine bytes per entry: a UInt32 id, a float probability and a flag byte.
            /// </summary>
            public void ReadData(BinaryReader br)
            {
                monCtrlID = br.ReadUInt32();
                getProb = br.ReadSingle();
                openClose = br.ReadByte() == 0 ? false : true;
            }
        }

        /// <summary>
        /// Map position
        /// </summary>
        public struct MapPos
        {
            /// <summary>
            /// MapPos is a struct, so assignment makes an independent copy. ReadData sets
            /// isValidMap from the map id rather than reading it from the stream, so each record is
            /// 16 bytes.
            /// </summary>
            public int mapID;
            public ZoneVert pos;
            public bool isValidMap;

            public void ReadData(BinaryReader br)
            {
                mapID = br.ReadInt32();
                pos = new ZoneVert();
                pos.ReadData(br);

                // Only positive map ids are valid; 0 and negative ids mark the position as unused.
                if (mapID > 0)
                {
                    isValidMap = true;
                }
                else
                {
                    isValidMap = false;
                }
            }
        }

        /// <summary>
        /// Map Zone
        /// </summary>
        public class MapZone
        {
            /// <summary>
            /// MapZone is a class with the same layout as MapPos plus a radius float after the
            /// vertex, 20 bytes in all.
            /// </summary>
            public int mapID;
            public ZoneVert pos;
            /// <summary>
            /// The radius
            /// </summary>
            public float radius;
            public bool isValidMap;

            public void ReadData(BinaryReader br)
            {
                mapID = br.ReadInt32();
                pos = new ZoneVert();
                pos.ReadData(br);

                radius = br.ReadSingle();

                // Validity follows the same positive map id rule as MapPos.
                if (mapID > 0)
                {
                    isValidMap = true;
                }
                else
                {
                    isValidMap = false;
                }
            }
        };

        ///
        /// Task unit summon
        /// 
        public struct TaskUnitSummonInfo
        {
            public UInt32 unitSummonPackID;
            public float range;
            public UInt32 relatedTaskID;
            public MapPos pos;

            public void ReadData(BinaryReader br)
            {
                // The layout is a UInt32 pack id, a float range, a UInt32 task id and a 16-byte
                // MapPos.
                unitSummonPackID = br.ReadUInt32();
                range = br.ReadSingle();
                relatedTaskID = br.ReadUInt32();
                pos = new MapPos();
                pos.ReadData(br);
            }
        }

        /// <summary>
        /// Target unit data
        /// </summary>
        public struct TargetUnitProtectInfo
        {
            public bool summonNew;
            public MapPos summonPos;
            public float summonRange;
            public UInt32 unitTemplID;
            public UInt32 regionID;

            public void ReadData(BinaryReader br)
            {
                // A flag byte, a MapPos, a float range, then the template and region ids.
                summonNew = br.ReadByte() == 0 ? false : true;
                summonPos = new MapPos();
                summonPos.ReadData(br);
                summonRange = br.ReadSingle();
                unitTemplID = br.ReadUInt32();
                regionID = br.ReadUInt32();
            }
        }

        /// <summary>
        /// Target Task Data
        /// </summary>
        public class TaskTarget
        {
            /// <summary>
            /// The kind of the target 
            /// </summary>
            public EFinishMethod finishMethod;
            /// <summary>
            /// The target score number
            /// </summary>
            public UInt32 score;
            /// <summary>
            /// The target level
            /// </summary>
            public byte level;
            /// <summary>
            /// The weight of the target item
            /// </summary>
            public UInt32 weight;
            /// <summary>
            /// Does the target can repeat to finish
            /// </summary>
            public bool repeat;
            /// <summary>
            /// the description ID of the target
            /// </summary>
            public UInt32 descriptID;
            /// <summary>
            /// The nav position for target
            /// </summary>
            public UETaskDef.UETask.MapPos navPos;
            /// <summary>
            /// The radius
            /// </summary>
            public float navRadius;
            /// <summary>
            /// The config TID
            /// </summary>
            public UInt32 navConfigTID;

            /// <summary>
            /// the operation id
            /// </summary>
            public UInt32 operationID;

            /// <summary>
            /// The monster target param
            /// </summary>
            public TargetMonParam targetMonParam;

            /// <summary>
            /// the item target param
            /// </summary>
            public TargetItemParam targetItemParam;

            /// <summary>
            /// the mine target param
            /// </summary>
            public TargetMineParam targetMineParam;

            /// <summary>
            /// the site target param
            /// </summary>
            public ReachSiteParam reachSiteParam;

            /// <summary>
            /// the reach zone param
            /// </summary>
            public ReachZoneParam reachZoneParam;

            /// <summary>
            /// the unit protect param
            /// </summary>
            // for protect sub-task
            public UnitProtectParam unitProtectParam;

            /// <summary>
            /// the wait param
            /// </summary>
            public WaitParam waitParam;

            /// <summary>
            /// the title param
            /// </summary>
            public TitleParam titleParam;

            /// <summary>
            /// the finished task param
            /// </summary>
            public FinishedTaskParam finishedTaskParam;

            /// <summary>
            /// the finish task param
            /// </summary>
            public FinishTaskParam finishTaskParam;

            /// <summary>
            /// the kill player param
            /// </summary>
            public KillPlayerParam killPlayerParam;

            /// <summary>
            /// the buff param
            /// </summary>
            public BuffParam buffParam;

            /// <summary>
            /// The player level param
            /// </summary>
            public PlayerLevelParam playerLevelParam;

            /// <summary>
            /// the wipeout param
            /// </summary>
            public WipeOutParam wipeOurParam;

            /// <summary>
            /// the consume normal cash param
            /// </summary>
            public ConsumeNormalCashParam consumeNormalCashParam;

            /// <summary>
            /// the consume bind cash param
            /// </summary>
            public ConsumeBindCashParam consumeBindCashParam;

            /// <summary>
            /// the fight param
            /// </summary>
            public TargetFightParam targetFightParam;

            /// <summary>
            /// the prim need meet param
            /// </summary>
            public TargetPremNeedMeetParam targetPremNeedMeetParam;

            /// <summary>
            /// the ui param
            /// </summary>
            public TargetUIParam targetUIParam;

            /// <summary>
            /// the scene param
            /// </summary>
            public SceneParam sceneParam;

            /// <summary>
            /// the equipment param
            /// </summary>
            public EquipmentParam equipmentParam;

            /// <summary>
            /// the learn skill param
            /// </summary>
            public LearnSkillParam learnSkillParam;

            /// <summary>
            /// the acitvate rune param
            /// </summary>
            public ActivateRuneParam activateRuneParam;

            /// <summary>
            /// the servant param
            /// </summary>
            public ServantParam servantParam;

            /// <summary>
            /// the activate servant param
            /// </summary>
            public ActivateServantParam activateServantParam;

            /// <summary>
            /// the mount param
            /// </summary>
            public MountParam mountParam;

            /// <summary>
            /// the mount level param
            /// </summary>
            public MountLVParam mountLVParam;

            /// <summary>
            /// the wing param
            /// </summary>
            public WingParam wingParam;

            /// <summary>
            /// the wing level param
            /// </summary>
            public WingLVParam wingLvParam;

            /// <summary>
            /// the instance param
            /// </summary>
            public InstanceFinishParam instanceFinishParam;

            /// <summary>
            /// the loging time param
            /// </summary>
            public LoginTimeParam loginTimeParam;

            /// <summary>
            /// the friend param
            /// </summary>
            public FriendParam friendParam;

            /// <summary>
            /// the enemy param
            /// </summary>
            public EnemyParam enemyParam;

            /// <summary>
            /// the enhance equipment param
            /// </summary>
            public EnhanceTimeParam enhanceTimeParam;

            /// <summary>
            /// the refine param
            /// </summary>
            public RefineParam refineParam;

            /// <summary>
            /// the skill tiem param
            /// </summary>
            public SkillTimeParam skillTimeParam;

            /// <summary>
            /// the servant star level up param
            /// </summary>
            public ServantStarLvUpParam servantStarParam;

            /// <summary>
            /// the servant level up param
            /// </summary>
            public ServantLvUpParam servantLVParam;

            /// <summary>
            /// the achievement param
            /// </summary>
            public AchievementParam achievementParam;

            /// <summary>
            /// the VIP param
            /// </summary>
            public VIPParam vipParam;

            /// <summary>
            /// the midas param
            /// </summary>
            public MidasParam midasParam;

            /// <summary>
            /// the bind param
            /// </summary>
            public BindParam bindParam;

            /// <summary>
            /// the luck draw param
            /// </summary>
            public LuckDrawParam luckDrawParam;

            /// <summary>
            /// the exchange param
            /// </summary>
            public ExchangeParam exchangeParam;

            /// <summary>
            /// the servant unlock param
            /// </summary>
            public ServantUnlockParam servantUnlockParam;

            /// <summary>
            /// the enchance level param
            /// </summary>
            public EnhanceLevel enhanceLevelParam;

            /// <summary>
            /// The gem level param
            /// </summary>
            public GemLevel gemLevelParam;
            /// <summary>
            /// the targetFinishOpertaion
            /// </summary>
            public List<TaskOperation> targetFinishOps = new List<TaskOperation>();

            /// <summary>
            /// the intimacy param
            /// </summary>
            public IntimacyParam intimacyParam;

            /// <summary>
            /// Builds a debug line: the method name, a space and a comma, then a few key
            /// parameters. For example, an item target with template 1001 and count 5 gives
            /// "enumTMItem ,1001, 5", and a null parameter leaves only the prefix.
            /// </summary>
            public string ToString()
            {
                string info = finishMethod.ToString() + " ,";

                switch(finishMethod)
                {
                    case EFinishMethod.enumTMMonster :
                        if(targetMonParam != null)
                            info += targetMonParam.targetMonNum.ToString();
                        break;

                    // Item, mine and finished-task targets print a template id and a count
                    // separated by a comma and space.
                    case EFinishMethod.enumTMItem :
                        if(targetItemParam != null)
                            info += targetItemParam.targetItemTID.ToString() + ", " + targetItemParam.targetItemNum.ToString();
                        break;

                    case EFinishMethod.enumTMMine :
                        if(targetMineParam != null)
                            info += targetMineParam.targetMineTID.ToString() + ", " + targetMineParam.targetMineNum.ToString();
                        break;

                    case EFinishMethod.enumTMReachRegion :
                        if(reachSiteParam != null)
                            info += reachSiteParam.reachRegionID.ToString();
                        break;

                    // Appends the map id and the zone centre as formatted by Vector3's ToString.
                    case EFinishMethod.enumTMReachZone :
                        if(reachZoneParam != null)
                            info += reachZoneParam.zone.mapID.ToString() + ", " + reachZoneParam.zone.pos.pos.ToString();
                        break;

                    // Appends the protect-info struct through its ToString. The struct defines no
                    // override, so this prints its type name.
                    case EFinishMethod.enumTMNPCReachSite :
                        if(unitProtectParam != null)
                            info += unitProtectParam.unitProtect.ToString();
                        break;

                    case EFinishMethod.enumTMWaitTime :
                        if (waitParam != null)
                            info += waitParam.waitTime.ToString();
                        break;

                    case EFinishMethod.enumTMTitle :
                        if (titleParam != null)
                            info += titleParam.titleID.ToString();
                        break;

                    case EFinishMethod.enumTMFinishedTask :
                        if (finishedTaskParam != null)
                            info += finishedTaskParam.finishedTaskID.ToString() + ", " + finishedTaskParam.finishedTaskTimes.ToString();
                        break;

                    case EFinishMethod.enumTMFinishTask :
                        if (finishTaskParam != null)
                            info += finishTaskParam.finishTaskID.ToString() + ", " +  finishTaskParam.finishTaskTimes.ToString();
                        break;

                    // Kill-player targets print the region id, then the required count.
                    case EFinishMethod.enumTMKillPlayer :
                        if (killPlayerParam != null)
                            info += killPlayerParam.killPlayerRegionID.ToString() + ", " + killPlayerParam.killPlayerTimes.ToString();
                        break;

                    case EFinishMethod.enumTMBuff :
                        if (buffParam != null)
                            info += buffParam.buffID.ToString();
                        break;

                    case EFinishMethod.enumTMPlayerLevel :
                        if (playerLevelParam != null)
                            info += playerLevelParam.playerLevel.ToString();
                        break;

                    case EFinishMethod.enumTMWipeOut :
                        if (wipeOurParam != null)
                            info += wipeOurParam.wipeOutNum.ToString();
                        break;

                    case EFinishMethod.enumTMConsumeNormalCash :
                        if (consumeNormalCashParam != null)
                            info += consumeNormalCashParam.consumeNormalCash.ToString();
                        break;

                    case EFinishMethod.enumTMConsumeBindCash :
                        if (consumeBindCashParam != null)
                            info += consumeBindCashParam.consumeBindCash.ToString();
                        break;

                    case EFinishMethod.enumTMFightValue :
                        if (targetFightParam != null)
                            info += targetFightParam.targetFightValue.ToString();
                        break;

                    case EFinishMethod.enumTMMeetPremiseOfTask :
                        if (targetPremNeedMeetParam != null)
                            info += targetPremNeedMeetParam.targetPremNeedMeet.ToString();
                        break;

                    case EFinishMethod.enumTMUI :
                        if(targetUIParam != null)
                            info += targetUIParam.targetUIID.ToString();
                        break;

                    // Stage-variable targets append nothing after the prefix.
                    case EFinishMethod.enumTMStageVar :
                        if (sceneParam != null)
                        {
                        }
                        break;

                    case EFinishMethod.enumTMEquip :
                        if (equipmentParam != null)
                            info += equipmentParam.equipmentID.ToString();
                        break;

                    case EFinishMethod.enumTMLearnSkill :
                        if(learnSkillParam != null)
                            info += learnSkillParam.skillID.ToString() ;
                        break;

                    case EFinishMethod.enumTMActivateRuneTime :
                        if(activateRuneParam != null)
                            info += activateRuneParam.activateRuneTimes.ToString();
                        break;

                    case EFinishMethod.enumTMServant :
                        if (servantParam != null)
                            info += servantParam.servantNum.ToString();
                        break;

                    case EFinishMethod.enumTMActivateServant:
                        if(activateServantParam != null)
                            info += activateServantParam.activateServantNum.ToString();
                        break;

                    case EFinishMethod.enumTMMount :
                        if (mountParam != null)
                            info += mountParam.mountNum.ToString();
                        break;

                    case EFinishMethod.enumTMMountLevel :
                        if (mountLVParam != null)
                            info += mountLVParam.mountLV.ToString();
                        break;

                    case EFinishMethod.enumTMWing :
                        if (wingParam != null)
                            info += wingParam.wingNum.ToString();
                        break;

                    case EFinishMethod.enumTMWingLevel :
                        if (wingLvParam != null)
                            info += wingLvParam.wingLV.ToString();
                        break;

                    case EFinishMethod.enumTMInstanceTime :
                        if(instanceFinishParam != null)
                        {
                            // Each instance id is followed by a comma, so the line ends with a
                            // trailing comma.
                            for(int i = 0; i < instanceFinishParam.instanceIDs.Length ; i ++)
                                info += instanceFinishParam.instanceIDs[i].ToString() + ",";
                        }
                        break;

                    case EFinishMethod.enumTMLoginTime :
                        if (loginTimeParam != null)
                            info += loginTimeParam.loginTimes.ToString();
                        break;

                    case EFinishMethod.enumTMFriend :
                        if (friendParam != null)
                            info += friendParam.friendNum.ToString();
                        break;

                    case EFinishMethod.enumTMEnemy :
                        if (enemyParam != null)
                            info += enemyParam.enemyParam.ToString();
                        break;

                    case EFinishMethod.enumTMEnhanceEquip :
                        if (enhanceTimeParam != null)
                            info += enhanceTimeParam.enhanceTimes.ToString();
                        break;

                    case EFinishMethod.enumTMRefineEquip :
                        if (refineParam != null)
                            info += refineParam.refineTimes.ToString();
                        break;

                    case EFinishMethod.enumTMLearnSkillTime :
                        if (skillTimeParam != null)
                            info += skillTimeParam.learnSkillTimes.ToString();
                        break;

                     case EFinishMethod.enumTMServantStarLevelUp :
                        if (servantStarParam != null)
                            info += servantStarParam.servvantStarLvUpTimes.ToString();
                        break;

                     case EFinishMethod.enumTMServantLevelUp :
                        if (servantLVParam != null)
                            info += servantLVParam.servantLvUpTimes.ToString();
                        break;

                     case EFinishMethod.enumTMAchievementPoint :
                        if (achievementParam != null)
                            info += achievementParam.achievementPoint.ToString();
                        break;

                     case EFinishMethod.enumTMVIPLevel :
                        if (vipParam != null)
                            info += vipParam.vipLevel.ToString();
                        break;

                    case EFinishMethod.enumTMMidas :
                        if(midasParam != null)
                            info += midasParam.midasTimes.ToString();
                        break;

                    // Appends the enum name a second time; no parameter is read for league
                    // targets.
                    case EFinishMethod.enumTMLeague :
                        info += EFinishMethod.enumTMLeague.ToString();
                        break;

                    case EFinishMethod.enumTMBindState:
                        if (bindParam != null)
                            info += bindParam.bindState.ToString();
                        break;

                    case EFinishMethod.enumTMLuckDraw :
                        if(luckDrawParam != null)
                            info += luckDrawParam.luckDrawType.ToString();
                        break;

                    case EFinishMethod.enumTMExchange :
                        if(exchangeParam != null)
                            info += exchangeParam.exchangeTID.ToString();
                        break;

                    case EFinishMethod.enumTMServantUnlockLucky :
                        if(servantUnlockParam != null)
                            info += servantUnlockParam.servantUnlockTid.ToString();
                        break;

                    case EFinishMethod.enumTMEnhanceLevel :
                        if (enhanceLevelParam != null)
                            info += enhanceLevelParam.enhanceLevel.ToString();
                        break;

                    case EFinishMethod.enumTMGemLevel:
                        if (gemLevelParam != null)
                            info += gemLevelParam.gemLevel.ToString();
                        break;

                    case EFinishMethod.enumTMIntimacy:
                        if (intimacyParam != null)
                            info += intimacyParam.intimacy.ToString();
                        break;

                    default :
                        break;
                }

                return info;
            }

            /// <summary>
            /// Determine if we need to show the subtarget save progress on UI (e.g. kill monster using task 17 times)
            /// </summary>
            /// <param name="requiredNum">the requiredNum.</param>
            /// <returns>whether show save progress on UI</returns>
            public bool IsShowCurProgress(ref UInt32 requiredNum)
            {
                // Repeatable targets never report progress. Otherwise only the methods listed
                // below report it, and requiredNum is written only when true is returned.
                if (repeat)    // can't repeat, it's meaningless
                    return false;

                switch (finishMethod)
                {
                    // Slot-based methods report their configured count as the required number.
                    case EFinishMethod.enumTMMonster:
                        if (targetMonParam != null)
                        {
                            requiredNum = targetMonParam.targetMonNum;
                            return true;
                        }
                        break;
                        
                    case EFinishMethod.enumTMItem:
                        if (targetItemParam != null)
                        {
                            requiredNum = targetItemParam.targetItemNum;
                            return true;
                        }
                        break;

                    case EFinishMethod.enumTMMine:
                        if (targetMineParam != null)
                        {
                            requiredNum = targetMineParam.targetMineNum;
                            return true;
                        }
                        break;

                    case EFinishMethod.enumTMFinishTask :
                        if (finishTaskParam != null)
                        {
                            requiredNum = finishTaskParam.finishTaskTimes;
                            return true;
                        }
                        break;
                        
                    case EFinishMethod.enumTMKillPlayer :
                        if (killPlayerParam != null)
                        {
                            requiredNum = killPlayerParam.killPlayerTimes;
                            return true;
                        }
                        break;
                        
                    case EFinishMethod.enumTMWipeOut :
                        if (wipeOurParam != null)
                        {
                            requiredNum = wipeOurParam.wipeOutNum;
                            return true;
                        }
                        break;
                        
                    // Instance targets report instanceTimes as the required count.
                    case EFinishMethod.enumTMInstanceTime :
                        if (instanceFinishParam != null)
                        {
                            requiredNum = instanceFinishParam.instanceTimes;
                            return true;
                        }
                        break;

                    // Counter methods report their required repetitions, not their maximums.
                    case EFinishMethod.enumTMEnhanceEquip :
                        if (enhanceTimeParam != null)
                        {
                            requiredNum = enhanceTimeParam.enhanceTimes;
                            return true;
                        }
                        break;

                    case EFinishMethod.enumTMLearnSkillTime :
                        if (skillTimeParam != null)
                        {
                            requiredNum = skillTimeParam.learnSkillTimes;
                            return true;
                        }
                        break;

                    case EFinishMethod.enumTMServantLevelUp :
                        if (servantLVParam != null)
                        {
                            requiredNum = servantLVParam.servantLvUpTimes;
                            return true;
                        }
                        break;

                    // For fight value the configured threshold is the required number, so progress
                    // is shown as current fight power over that threshold.
                    case EFinishMethod.enumTMFightValue :
                        if (targetFightParam != null)
                        {
                            requiredNum = targetFightParam.targetFightValue;
                            return true;
                        }
                        break;

                    case EFinishMethod.enumTMAchievementPoint :
                        if (achievementParam != null)
                        {
                            requiredNum = achievementParam.achievementPoint;
                            return true;
                        }
                        break;

                    default :
                        break;
                }
                return false;
            }

            /// <summary>
            /// Reads the data.
            /// </summary>
            /// <param name="br">The br.</param>
            public void ReadData(BinaryReader br)
            {
                // The fixed 46-byte header is: Int32 method, UInt32 score, one level byte, UInt32
                // weight, repeat flag, description id, a 16-byte MapPos, float radius, config id
                // and operation id. The method-specific payload follows it.
                finishMethod = (EFinishMethod)br.ReadInt32();
                score = br.ReadUInt32();
                level = br.ReadByte();
                weight = br.ReadUInt32();
                repeat = br.ReadByte() == 0 ? false : true;
                descriptID = br.ReadUInt32();
                // navPos is a fresh MapPos struct read in place. IsTaskHelpTransInstance later
                // looks up the navConfigTID read two fields after it.
                navPos = new MapPos();
                navPos.ReadData(br);
                navRadius = br.ReadSingle();
                navConfigTID = br.ReadUInt32();

                operationID = br.ReadUInt32();

                // Only the parameter for finishMethod is allocated and all others stay null.
                // ToString, IsShowCurProgress and the score code check for null before use.
                switch (finishMethod)
                {
                    case EFinishMethod.enumTMMonster:
                        targetMonParam = new TargetMonParam();
                        targetMonParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMItem:
                        targetItemParam = new TargetItemParam();
                        targetItemParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMMine:
                        targetMineParam = new TargetMineParam();
                        targetMineParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMReachRegion:
                        reachSiteParam = new ReachSiteParam();
                        reachSiteParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMReachZone:
                        reachZoneParam = new ReachZoneParam();
                        reachZoneParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMNPCReachSite:
                        unitProtectParam = new UnitProtectParam();
                        unitProtectParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMWaitTime:
                        waitParam = new WaitParam();
                        waitParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMTitle:
                        titleParam = new TitleParam();
                        titleParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMFinishedTask:
                        finishedTaskParam = new FinishedTaskParam();
                        finishedTaskParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMFinishTask:
                        finishTaskParam = new FinishTaskParam();
                        finishTaskParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMKillPlayer:
                        killPlayerParam = new KillPlayerParam();
                        killPlayerParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMBuff:
                        buffParam = new BuffParam();
                        buffParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMPlayerLevel:
                        playerLevelParam = new PlayerLevelParam();
                        playerLevelParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMWipeOut:
                        wipeOurParam = new WipeOutParam();
                        wipeOurParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMConsumeNormalCash:
                        consumeNormalCashParam = new ConsumeNormalCashParam();
                        consumeNormalCashParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMConsumeBindCash:
                        consumeBindCashParam = new ConsumeBindCashParam();
                        consumeBindCashParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMFightValue:
                        targetFightParam = new TargetFightParam();
                        targetFightParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMMeetPremiseOfTask:
                        targetPremNeedMeetParam = new TargetPremNeedMeetParam();
                        targetPremNeedMeetParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMUI:
                        targetUIParam = new TargetUIParam();
                        targetUIParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMStageVar:
                        sceneParam = new SceneParam();
                        sceneParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMEquip:
                        equipmentParam = new EquipmentParam();
                        equipmentParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMLearnSkill:
                        learnSkillParam = new LearnSkillParam();
                        learnSkillParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMActivateRuneTime:
                        activateRuneParam = new ActivateRuneParam();
                        activateRuneParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMServant:
                        servantParam = new ServantParam();
                        servantParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMActivateServant:
                        activateServantParam = new ActivateServantParam();
                        activateServantParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMMount:
                        mountParam = new MountParam();
                        mountParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMMountLevel:
                        mountLVParam = new MountLVParam();
                        mountLVParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMWing:
                        wingParam = new WingParam();
                        wingParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMWingLevel:
                        wingLvParam = new WingLVParam();
                        wingLvParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMInstanceTime: 
                        instanceFinishParam = new InstanceFinishParam();
                        instanceFinishParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMLoginTime:
                        loginTimeParam = new LoginTimeParam();
                        loginTimeParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMFriend:
                        friendParam = new FriendParam();
                        friendParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMEnemy:
                        enemyParam = new EnemyParam();
                        enemyParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMEnhanceEquip:
                        enhanceTimeParam = new EnhanceTimeParam();
                        enhanceTimeParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMRefineEquip:
                        refineParam = new RefineParam();
                        refineParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMLearnSkillTime:
                        skillTimeParam = new SkillTimeParam();
                        skillTimeParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMServantStarLevelUp:
                        servantStarParam = new ServantStarLvUpParam();
                        servantStarParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMServantLevelUp:
                        servantLVParam = new ServantLvUpParam();
                        servantLVParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMAchievementPoint:
                        achievementParam = new AchievementParam();
                        achievementParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMVIPLevel:
                        vipParam = new VIPParam();
                        vipParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMMidas:
                        midasParam = new MidasParam();
                        midasParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMBindState:
                        bindParam = new BindParam();
                        bindParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMLuckDraw :
                        luckDrawParam = new LuckDrawParam();
                        luckDrawParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMExchange :
                        exchangeParam = new ExchangeParam();
                        exchangeParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMServantUnlockLucky :
                        servantUnlockParam = new ServantUnlockParam();
                        servantUnlockParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMEnhanceLevel :
                        enhanceLevelParam = new EnhanceLevel();
                        enhanceLevelParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMGemLevel :
                        gemLevelParam = new GemLevel();
                        gemLevelParam.ReadData(br);
                        break;

                    case EFinishMethod.enumTMIntimacy :
                        intimacyParam = new IntimacyParam();
                        intimacyParam.ReadData(br);
                        break;

                    // Methods without a case, such as enumTMSummonMonsterPolicy, enumTMRename,
                    // enumTransfer and enumTMLeague, carry no payload.
                    default:
                        break;
                }

                // The target's finish operations follow the payload. GetVitalityAwardPoint and the
                // other award totals include them.
                Int32 count = br.ReadInt32();
                for (Int32 j = 0; j < count; j++)
                {
                    TaskOperation tOper = new TaskOperation();
                    tOper.ReadData(br);
                    targetFinishOps.Add(tOper);
                }
            }

            public class TargetMonParam
            {
                public UInt32[] targetMonTIDs = null;
                public UInt32 targetMonNum = 0;
                public UInt32 targetMonMax = 0;
                public UInt32 lvlCheckMode = 0;
                public bool shareKill = false;

                /// <summary>
                /// Linear scan of the accepted template ids. Before ReadData has run the array is
                /// null and the answer is false.
                /// </summary>
                public bool IsTaskMonster(uint monTID)
                {
                    if (targetMonTIDs == null)
                    {
                        return false;
                    }

                    for (int i = 0; i < targetMonTIDs.Length; ++i)
                    {
                        if (targetMonTIDs[i] == monTID)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                public void ReadData(BinaryReader br)
                {
                    // The template id count is a signed Int32, and the array is sized to it; the
                    // counts and limits follow the ids.
                    Int32 len = br.ReadInt32();
                    targetMonTIDs = new UInt32[len];
                    for (Int32 j = 0; j < targetMonTIDs.Length; j++)
                    {
                        targetMonTIDs[j] = br.ReadUInt32();
                    }
                    // After the ids come the required count, a maximum, a level check mode and a
                    // shared-kill flag byte.
                    targetMonNum = br.ReadUInt32();
                    targetMonMax = br.ReadUInt32();
                    lvlCheckMode = br.ReadUInt32();
                    shareKill = br.ReadByte() == 0 ? false : true;
                }
            }

            public class TargetItemParam
            {
                public UInt32 targetItemTID = 0;
                public UInt32 targetItemNum = 0;
                public UInt32 targetItemMax = 0;

                public void ReadData(BinaryReader br)
                {
                    targetItemTID = br.ReadUInt32();
                    targetItemNum = br.ReadUInt32();
                    targetItemMax = br.ReadUInt32();
                }
            }

            public class TargetMineParam
            {
                public UInt32 targetMineTID = 0;
                public UInt32 targetMineNum = 0;
                public UInt32 targetMineMax = 0;
                public bool shareKill = false;

                public void ReadData(BinaryReader br)
                {
                    // Mine targets hold a single template id rather than a list.
                    targetMineTID = br.ReadUInt32();
                    targetMineNum = br.ReadUInt32();
                    targetMineMax = br.ReadUInt32();
                    shareKill = br.ReadByte() == 0 ? false : true;
                }
            }

            public class ReachSiteParam
            {
                public UInt32 reachRegionID = 0;            // in which region
                
                public void ReadData(BinaryReader br)
                {
                    reachRegionID = br.ReadUInt32();
                }
            }

            public class ReachZoneParam
            {
                /// <summary>
                /// Allocated by ReadData; it reads the same 20-byte zone layout as
                /// TaskCond.ZoneParam.
                /// </summary>
                public UETaskDef.UETask.MapZone zone;

                public void ReadData(BinaryReader br)
                {
                    zone = new MapZone();
                    zone.ReadData(br);
                }
            }

            public class UnitProtectParam
            {
                public UETaskDef.UETask.TargetUnitProtectInfo unitProtect;

                public float unitProtectWarningDist = 0.0f;
                public float unitProtectFailDist = 0.0f;

                /// <summary>
                /// The protect info comes first, then the warning distance and the fail distance as
                /// floats.
                /// </summary>
                public void ReadData(BinaryReader br)
                {
                    unitProtect = new TargetUnitProtectInfo();
                    unitProtect.ReadData(br);
                    unitProtectWarningDist = br.ReadSingle();
                    unitProtectFailDist = br.ReadSingle();
                }
            }

            public class WaitParam
            {
                public UInt32 waitTime = 0;  // wait time in seconds

                public void ReadData(BinaryReader br)
                {
                    waitTime = br.ReadUInt32();
                }

            }

            public class TitleParam
            {
                public UInt32 titleID = 0;

                public void ReadData(BinaryReader br)
                {
                    titleID = br.ReadUInt32();
                }
            }

            public class FinishedTaskParam
            {
                public UInt32 finishedTaskID = 0;
                public UInt32 finishedTaskTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    finishedTaskID = br.ReadUInt32();
                    finishedTaskTimes = br.ReadUInt32();
                }

            }

            /// <summary>
            /// finishTaskTimes is the required count that IsShowCurProgress reports and that
            /// GetCurrentScore divides by.
            /// </summary>
            public class FinishTaskParam
            {
                public UInt32 finishTaskID = 0;
                public UInt32 finishTaskTimes = 0;
                public UInt32 finishTaskMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    finishTaskID = br.ReadUInt32();
                    finishTaskTimes = br.ReadUInt32();
                    finishTaskMaxTimes = br.ReadUInt32();
                }
            }

            public class KillPlayerParam
            {
                public UInt32 killPlayerRegionID = 0;
                public UInt32 killPlayerTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    killPlayerRegionID = br.ReadUInt32();
                    killPlayerTimes = br.ReadUInt32();
                }
            }

            /// <summary>
            /// Target buff requirement: a buff id plus a minimum stack, eight bytes. It is distinct
            /// from the condition and operation classes of the same name.
            /// </summary>
            public class BuffParam
            {
                public UInt32 buffID = 0;
                public UInt32 minBuffStack = 0;

                public void ReadData(BinaryReader br)
                {
                    buffID = br.ReadUInt32();
                    minBuffStack = br.ReadUInt32();
                }
            }

            public class PlayerLevelParam
            {
                public UInt32 playerLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    playerLevel = br.ReadUInt32();
                }
            }

            public class WipeOutParam
            {
                public UInt32 wipeOutNum = 0;

                public void ReadData(BinaryReader br)
                {
                    wipeOutNum = br.ReadUInt32();
                }
            }

            public class ConsumeNormalCashParam
            {
                public UInt32 consumeNormalCash = 0;

                public void ReadData(BinaryReader br)
                {
                    consumeNormalCash = br.ReadUInt32();
                }
            }

            public class ConsumeBindCashParam
            {
                public UInt32 consumeBindCash = 0;

                public void ReadData(BinaryReader br)
                {
                    consumeBindCash = br.ReadUInt32();
                }
            }

            public class TargetFightParam
            {
                /// <summary>
                /// Used as the progress denominator and printed by ToString.
                /// </summary>
                public UInt32 targetFightValue = 0;

                public void ReadData(BinaryReader br)
                {
                    targetFightValue = br.ReadUInt32();
                }
            }

            public class TargetPremNeedMeetParam
            {
                public UInt32 targetPremNeedMeet = 0;

                public void ReadData(BinaryReader br)
                {
                    targetPremNeedMeet = br.ReadUInt32();
                }
            }

            public class TargetUIParam
            {
                public UInt32 targetUIID = 0;

                public void ReadData(BinaryReader br)
                {
                    targetUIID = br.ReadUInt32();
                }
            }

            /// <summary>
            /// key and num drive the stage-variable score. GetCurrentScore reads the scene variable
            /// stored under key and divides it by num.
            /// </summary>
            public class SceneParam
            {
                // the stage's op type
                public int opType;
                // the stage's value type
                public int varType;
                // the stage's key
                public int key;
                // the stage's number
                public int num;

                public void ReadData(BinaryReader br)
                {
                    opType = br.ReadInt32();
                    varType = br.ReadInt32();
                    key = br.ReadInt32();
                    num = br.ReadInt32();
                }
            }

            public class EquipmentParam
            {
                public UInt32 equipmentID = 0;

                public void ReadData(BinaryReader br)
                {
                    equipmentID = br.ReadUInt32();
                }
            }

            public class LearnSkillParam
            {
                public UInt32 skillID = 0;
                public UInt32 skillLV = 0;

                public void ReadData(BinaryReader br)
                {
                    skillID = br.ReadUInt32();
                    skillLV = br.ReadUInt32();
                }
            }

            public class ActivateRuneParam
            {
                public UInt32 activateRuneTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    activateRuneTimes = br.ReadUInt32();
                }
            }

            public class ServantParam
            {
                /// <summary>
                /// Three UInt32 values; ToString prints only servantNum.
                /// </summary>
                public UInt32 servantLV = 0;
                public UInt32 servantStar = 0;
                public UInt32 servantNum = 0;

                public void ReadData(BinaryReader br)
                {
                    servantLV = br.ReadUInt32();
                    servantStar = br.ReadUInt32();
                    servantNum = br.ReadUInt32();
                }
            }

            public class ActivateServantParam
            {
                public UInt32 activateServantNum = 0;

                public void ReadData(BinaryReader br)
                {
                    activateServantNum = br.ReadUInt32();
                }
            }

            public class MountParam
            {
                public UInt32 mountNum = 0;

                public void ReadData(BinaryReader br)
                {
                    mountNum = br.ReadUInt32();
                }
            }

            public class MountLVParam
            {
                public UInt32 mountLV = 0;

                public void ReadData(BinaryReader br)
                {
                    mountLV = br.ReadUInt32();
                }
            }

            public class WingParam
            {
                public UInt32 wingNum = 0;
                
                public void ReadData(BinaryReader br)
                {
                    wingNum = br.ReadUInt32();
                }
            }

            public class WingLVParam
            {
                public UInt32 wingLV = 0;

                public void ReadData(BinaryReader br)
                {
                    wingLV = br.ReadUInt32();
                }
            }

            public class InstanceFinishParam
            {
                public Boolean wipeout;
                public Int32 random;
                public UInt32 instanceIDNum;
                public UInt32[] instanceIDs;
                public UInt32 instanceStar;
                public UInt32 instanceTimes;
                public UInt32 instanceMaxTimes;

                public void ReadData(BinaryReader br)
                {
                    // A flag byte and an Int32 come first, then a counted id array, then the star,
                    // times and max times fields.
                    wipeout = br.ReadByte() == 0 ? false : true;
                    random = br.ReadInt32();
                    instanceIDNum = br.ReadUInt32();
                    // The array is sized by instanceIDNum, and ToString prints every id.
                    instanceIDs = new UInt32[instanceIDNum];
                    for (UInt32 j = 0; j < instanceIDNum; j++)
                    {
                        instanceIDs[j] = br.ReadUInt32();
                    }
                    instanceStar = br.ReadUInt32();
                    instanceTimes = br.ReadUInt32();
                    instanceMaxTimes = br.ReadUInt32();
                }
            }

            public class LoginTimeParam
            {
                public UInt32 loginTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    loginTimes = br.ReadUInt32();
                }
            }

            public class FriendParam
            {
                public UInt32 friendNum = 0;

                public void ReadData(BinaryReader br)
                {
                    friendNum = br.ReadUInt32();
                }
            }

            public class EnemyParam
            {
                public UInt32 enemyParam = 0;

                public void ReadData(BinaryReader br)
                {
                    enemyParam = br.ReadUInt32();
                }
            }

            public class EnhanceTimeParam
            {
                public UInt32 enhanceTimes = 0;
                /// <summary>
                /// Read after enhanceTimes; only enhanceTimes serves as the required count.
                /// </summary>
                public UInt32 enchanceMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    enhanceTimes = br.ReadUInt32();
                    enchanceMaxTimes = br.ReadUInt32();
                }
            }

            public class RefineParam
            {
                public UInt32 refineTimes = 0;
                public UInt32 refineMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    refineTimes = br.ReadUInt32();
                    refineMaxTimes = br.ReadUInt32();
                }
            }

            public class SkillTimeParam
            {
                public UInt32 learnSkillTimes = 0;
                public UInt32 learnSkillMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    learnSkillTimes = br.ReadUInt32();
                    learnSkillMaxTimes = br.ReadUInt32();
                }
            }

            public class ServantStarLvUpParam
            {
                /// <summary>
                /// ToString prints this field for servant star targets.
                /// </summary>
                public UInt32 servvantStarLvUpTimes = 0;
                public UInt32 servantStarLvUpMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    servvantStarLvUpTimes = br.ReadUInt32();
                    servantStarLvUpMaxTimes = br.ReadUInt32();
                }
            }

            public class ServantLvUpParam
            {
                public UInt32 servantLvUpTimes = 0;
                public UInt32 servantLvUpMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    servantLvUpTimes = br.ReadUInt32();
                    servantLvUpMaxTimes = br.ReadUInt32();
                }
            }

            public class AchievementParam
            {
                public UInt32 achievementPoint = 0;

                public void ReadData(BinaryReader br)
                {
                    achievementPoint = br.ReadUInt32();
                }
            }

            public class VIPParam
            {
                public UInt32 vipLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    vipLevel = br.ReadUInt32();
                }
            }

            public class MidasParam
            {
                public UInt32 midasTimes = 0;
                public UInt32 midasMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    midasTimes = br.ReadUInt32();
                    midasMaxTimes = br.ReadUInt32();
                }
            }

            public class BindParam
            {
                /// <summary>
                /// Read as an Int32, four bytes, unlike the one-byte bind state in
                /// TaskCond.BindParam.
                /// </summary>
                public Int32 bindState;

                public void ReadData(BinaryReader br)
                {
                    bindState = br.ReadInt32();
                }
            }

            public class LuckDrawParam
            {
                /// <summary>
                /// luckDrawType is the field ToString prints; the times and max times follow it.
                /// </summary>
                public Int32 luckDrawType = 0;
                public UInt32 luckDrawTimes = 0;
                public UInt32 luckDrawMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    luckDrawType = br.ReadInt32();
                    luckDrawTimes = br.ReadUInt32();
                    luckDrawMaxTimes = br.ReadUInt32();
                }
            }

            public class ExchangeParam
            {
                public UInt32 exchangeTID = 0;
                public UInt32 exchangeTimes = 0;
                public UInt32 exchangeMaxTimes = 0;

                public void ReadData(BinaryReader br)
                {
                    exchangeTID = br.ReadUInt32();
                    exchangeTimes = br.ReadUInt32();
                    exchangeMaxTimes = br.ReadUInt32();
                }
            }

            public class ServantUnlockParam
            {
                public UInt32 servantUnlockTid = 0;

                public void ReadData(BinaryReader br)
                {
                    servantUnlockTid = br.ReadUInt32();
                }
            }

            public class EnhanceLevel
            {
                public UInt32 enhanceLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    enhanceLevel = br.ReadUInt32();
                }
            }

            public class GemLevel
            {
                public UInt32 gemLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    gemLevel = br.ReadUInt32();
                }
            }

            public class IntimacyParam
            {
                public Int32 intimacy = 0;

                public void ReadData(BinaryReader br)
                {
                    intimacy = br.ReadInt32();
                }
            }
        }      

        /// <summary>
        /// Award item information
        /// </summary>
        public struct AwardItemInfo
        {
            public UInt32 itemTemplID;
            public UInt32 itemNum;
            public bool bind;
            public bool timeTable;
            public sbyte dayOfWeek;
            public sbyte hour;
            public sbyte minute;
            /// <summary>
            /// lvMin and lvMax bound the level for GetFirstItemAwardID, and lvMax 0 means no upper
            /// bound.
            /// </summary>
            public UInt32 lvMin;
            public UInt32 lvMax;
            public UInt32 prof;
            public float prob;

            /// <summary>
            /// The record is 29 bytes: two UInt32 values, two flag bytes, three signed bytes, three
            /// UInt32 values and a float.
            /// </summary>
            public void ReadData(BinaryReader br)
            {
                itemTemplID = br.ReadUInt32();
                itemNum = br.ReadUInt32();
                bind = br.ReadByte() == 0 ? false : true;
                timeTable = br.ReadByte() == 0 ? false : true;
                dayOfWeek = br.ReadSByte();
                hour = br.ReadSByte();
                minute = br.ReadSByte();
                lvMin = br.ReadUInt32();
                lvMax = br.ReadUInt32();
                prof = br.ReadUInt32();
                prob = br.ReadSingle();
            }
        };

        /// <summary>
        /// Task Operation
        /// </summary>
        public class TaskOperation
        {
            /// <summary>
            /// The kind of the task operation
            /// </summary>
            public ETaskOperation taskOpertaion;
            /// <summary>
            /// The prem EXP param
            /// </summary>
 			public EXPParam expParam;
            /// <summary>
            /// The prem money param
            /// </summary>
            public MoneyParam moneyParam;
            /// <summary>
            /// the prem bind cash param
            /// </summary>
            public BindCashParam bindCashParam;
            /// <summary>
            /// the prem item param
            /// </summary>
            public ItemParam itemParam;
            /// <summary>
            /// the prem PKValue param
            /// </summary>
            public PKParam pkParam;
            /// <summary>
            /// the prem repu param
            /// </summary>
            public RepuParam repuParam;
            /// <summary>
            /// the prem vital param
            /// </summary>
            public VitalParam vitalParam;
            /// <summary>
            /// the achievement param
            /// </summary>
            public AchievementParam achievementParam;
            /// <summary>
            /// the prem title param
            /// </summary>
            public TitleParam titleParam;
            /// <summary>
            /// the prem buff param
            /// </summary>
            public BuffParam buffParam;
            /// <summary>
            /// the prem skill param
            /// </summary>
            public SkillParam skillParam;
            /// <summary>
            /// the prem battle field param
            /// </summary>
            public BattleFieldParam battleFieldParam;
            /// <summary>
            /// the prem doubel EXP param
            /// </summary>
            public DoubleExpParam doubleExpParam;
            /// <summary>
            /// the prem monster param
            /// </summary>
            public MonCtrlParam monCtrlParam;
            /// <summary>
            /// the prem unit summon param
            /// </summary>
            // whether summon monster is need
            public SummonParam summonParam;
            /// <summary>
            /// the prem mine summon param
            /// </summary>
            // whether summon mine is need
            public MineSummonParam mineSummonParam;
            /// <summary>
            /// the prem camera param
            /// </summary>
            // move the camera
            public CameraParam cameraParam;
            /// <summary>
            /// the prem trans param
            /// </summary>
            public TransParam transParam;
            /// <summary>
            /// the prem trans back param
            /// </summary>
            public TransBackParam transBackParam;
            /// <summary>
            /// the prem force move param
            /// </summary>
            public ForceMoveParam forceMoveParam;
            /// <summary>
            /// the prem message param
            /// </summary>
            public MsgParam msgParam;

            /// <summary>
            /// The parameters from here on have no doc comments but follow the same rule: only the
            /// one matching taskOpertaion is allocated.
            /// </summary>
            public NewTaskParam newTaskParam;
            public TerminaterMaskParam terminaterMaskParam;
            public IncTaskParam incTaskParam;
            public ClearTaskCountParam clearTaskCountParam;
            public ClearTaskRecordParam clearTaskRecordParam;
            public SystemMailParam systemMailParam;
            /// <summary>
            /// Holds a FollowTaskParam under the name followTalkParam. HandleListOfOperation reads
            /// its followTalk id.
            /// </summary>
            public FollowTaskParam followTalkParam;
            public StageParam stageParam;
            public HPParam hpParam;
            public HPGenParam hpGenParam;
            public DamageParam damageParam;
            public PKProtectParam pkProtectParam;
            public GainEXPRateParam gainExpRateParam;
            public GainMoneyRateParam gainMoneyRateParam;
            public QTEParam qteParam;
            public MountSpeedParam mountSpeedParam;
            public MineSpeedParam mineSpeedParam;
            public IntimacyParam intimacyParam;

            /// <summary>
            /// Leaves all parameters null until ReadData runs.
            /// </summary>
            public TaskOperation()
            {

            }

            public void ReadData(BinaryReader br)
            {
                // Reads the Int32 operation code and then only the matching payload.
                taskOpertaion = (ETaskOperation)br.ReadInt32();
                switch (taskOpertaion)
                {
                    // The experience payload is what DoGetEXPAward scales and sums.
                    case ETaskOperation.enumTOExp: 
                        expParam = new EXPParam();
                        expParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOBindMoney: 
                        moneyParam = new MoneyParam();
                        moneyParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOBindCash: 
                        bindCashParam = new BindCashParam();
                        bindCashParam.ReadData(br);
                        break;

                    // The item payload is what GetFirstItemAwardID searches.
                    case ETaskOperation.enumTOItem: 
                        itemParam = new ItemParam();
                        itemParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOPKValue: 
                        pkParam = new PKParam();
                        pkParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTORepu: 
                        repuParam = new RepuParam();
                        repuParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOVital: 
                        vitalParam = new VitalParam();
                        vitalParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOAchievementPoint: 
                        achievementParam = new AchievementParam();
                        achievementParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOTitle: 
                        titleParam = new TitleParam();
                        titleParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOBuff: 
                        buffParam = new BuffParam();
                        buffParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOSkill: 
                        skillParam = new SkillParam();
                        skillParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOBattleFieldScore: 
                        battleFieldParam = new BattleFieldParam();
                        battleFieldParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTODoubleExpTime:
                        doubleExpParam = new DoubleExpParam();
                        doubleExpParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOMonster:
                        monCtrlParam = new MonCtrlParam();
                        monCtrlParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOUnitSummon: 
                        summonParam = new SummonParam();
                        summonParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOMineSummon: 
                        mineSummonParam = new MineSummonParam();
                        mineSummonParam.ReadData(br);
                        break;

                    // The camera payload is the one HandleListOfOperation plays on the client.
                    case ETaskOperation.enumTOCameraMove: 
                        cameraParam = new CameraParam();
                        cameraParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOTrans: 
                        transParam = new TransParam();
                        transParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOTransBack: 
                        transBackParam = new TransBackParam();
                        transBackParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOForceMove: 
                        forceMoveParam = new ForceMoveParam();
                        forceMoveParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOSendMsg: 
                        msgParam = new MsgParam();
                        msgParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTONewTask:
                        newTaskParam = new NewTaskParam();
                        newTaskParam.ReadData(br);   
                        break;

                    case ETaskOperation.enumTOTerminateTask:
                        terminaterMaskParam = new TerminaterMaskParam();
                        terminaterMaskParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOIncTaskCount:
                        incTaskParam = new IncTaskParam();
                        incTaskParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOClearTaskCount:
                        clearTaskCountParam = new ClearTaskCountParam();
                        clearTaskCountParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOClearTaskRecord:
                        clearTaskRecordParam = new ClearTaskRecordParam();
                        clearTaskRecordParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOSystemMail:
                        systemMailParam = new SystemMailParam();
                        systemMailParam.ReadData(br);
                        break;

                    // The follow-talk payload is shown by HandleListOfOperation.
                    case ETaskOperation.enumTOFollowTalk:
                        followTalkParam = new FollowTaskParam();
                        followTalkParam.ReadData(br);
                        break;

                    case ETaskOperation.enumTOSetStageVar:
                        stageParam = new StageParam();
                        stageParam.ReadData(br);
                        break;

                    case ETaskOperation.enmuToHP:
                        hpParam = new HPParam();
                        hpParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToHPGen:
                        hpGenParam = new HPGenParam();
                        hpGenParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToDamage:
                        damageParam = new DamageParam();
                        damageParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToPKProtectTime:
                        pkProtectParam = new PKProtectParam();
                        pkProtectParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToGainExpRate:
                        gainExpRateParam = new GainEXPRateParam();
                        gainExpRateParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToGainMoneyRate:
                        gainMoneyRateParam = new GainMoneyRateParam();
                        gainMoneyRateParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToQTELevel:
                        qteParam = new QTEParam();
                        qteParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToStartMountSpeed:
                        mountSpeedParam = new MountSpeedParam();
                        mountSpeedParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToMineSpeed:
                        mineSpeedParam = new MineSpeedParam();
                        mineSpeedParam.ReadData(br);
                        break;

                    case ETaskOperation.enumToIntimacy:
                        intimacyParam = new IntimacyParam();
                        intimacyParam.ReadData(br);
                        break;

                    // enumTONone, enumTOTLua and unknown codes read no payload.
                    default:
                        break;
                }
            }

            public class EXPParam
            {
                /// <summary>
                /// awardExp is a signed 64-bit value. expReviseTID selects a TASK_FIX_CONFIG whose
                /// task_factor table scales it.
                /// </summary>
                public Int64 awardExp = 0;
                public UInt32 expReviseTID = 0;
                public bool expDefaultRevise = false;
                public bool expFix = false;
                public bool expRevise = false;
                public UInt32 expReviseLev = 0;

                public void ReadData(BinaryReader br)
                {
                    // The flags are stored in the order default revise, fix, revise, while
                    // DoGetEXPAward checks fix first.
                    awardExp = br.ReadInt64();
                    expReviseTID = br.ReadUInt32();
                    expDefaultRevise = br.ReadByte() == 0 ? false : true;
                    expFix = br.ReadByte() == 0 ? false : true;
                    expRevise = br.ReadByte() == 0 ? false : true;
                    expReviseLev = br.ReadUInt32();
                }
            }

            public class MoneyParam
            {
                /// <summary>
                /// money is an Int64, and GetGoldAwardPoint sums it without applying the revise
                /// fields.
                /// </summary>
                public Int64 money = 0;
                public UInt32 moneyReviseTID = 0;
                public bool moneyRevise = false;
                public bool moneyDefaultRevise = false;
                public UInt32 moneyReviseLev = 0;

                public void ReadData(BinaryReader br)
                {
                    // moneyRevise is read before moneyDefaultRevise, the reverse of the order of
                    // EXPParam's revise flags.
                    money = br.ReadInt64();
                    moneyReviseTID = br.ReadUInt32();
                    moneyRevise = br.ReadByte() == 0 ? false : true;
                    moneyDefaultRevise = br.ReadByte() == 0 ? false : true;
                    moneyReviseLev = br.ReadUInt32();
                }

            }

            public class BindCashParam
            {
                // the cash num
                public UInt32 awardBindCash = 0;

                public void ReadData(BinaryReader br)
                {
                    awardBindCash = br.ReadUInt32();
                }
            }

            public class ItemParam
            {
                // the status of item
                public bool normalize = false;
                public UInt32 awardItemNum = 0;           // the item number
                public AwardItemInfo[] awardItems = null;   // the information of the awarding item

                public void ReadData(BinaryReader br)
                {
                    // A normalize flag byte, then a UInt32 count and that many 29-byte award
                    // records.
                    normalize = br.ReadByte() == 0 ? false : true;
                    awardItemNum = br.ReadUInt32();
                    awardItems = new AwardItemInfo[awardItemNum];

                    for (uint j = 0; j < awardItemNum; j++)
                    {
                        awardItems[j] = new AwardItemInfo();
                        awardItems[j].ReadData(br);
                    }
                }
            }

            public class PKParam
            {
                public bool resetPKValue = false;
                public UInt32 awardPKValue = 0;

                public void ReadData(BinaryReader br)
                {
                    resetPKValue = br.ReadByte() == 0 ? false : true;
                    awardPKValue = br.ReadUInt32();
                }
            }

            public class RepuParam
            {
                // the status of repu
                public int awardRepuType = 0;     // RepuType
                public UInt32 awardRepuID = 0;   // the award repu ID
                public UInt32 awardRepuValue = 0;    // the award repu value
                public bool awardRepuSet = false;     // Set or add?
                public bool hidePromote = false;

                public void ReadData(BinaryReader br)
                {
                    awardRepuType = br.ReadInt32();
                    awardRepuID = br.ReadUInt32();
                    awardRepuValue = br.ReadUInt32();
                    awardRepuSet = br.ReadByte() == 0 ? false : true;
                    hidePromote = br.ReadByte() == 0 ? false : true;
                }
            }

            public class VitalParam
            {
                public UInt32 awardVital = 0;
                
                public void ReadData(BinaryReader br)
                {
                    awardVital = br.ReadUInt32();
                }
            }

            public class AchievementParam
            {
                public UInt32 awardAchievementPoint = 0;

                public void ReadData(BinaryReader br)
                {
                    awardAchievementPoint = br.ReadUInt32();
                }
            }

            public class TitleParam
            {
                public UInt32 awardTitle = 0;

                public void ReadData(BinaryReader br)
                {
                    awardTitle = br.ReadUInt32();
                }
            }

            public class BuffParam
            {
                // buff data
                public UInt32 awardBuffID = 0;
                public UInt32 awardBuffLv = 0;
                public UInt32 despellBuffID = 0;

                public void ReadData(BinaryReader br)
                {
                    awardBuffID = br.ReadUInt32();
                    awardBuffLv = br.ReadUInt32();
                    despellBuffID = br.ReadUInt32();
                }
            }

            public class SkillParam
            {
                // skill data
                public UInt32 awardSkillID = 0;
                public UInt32 awardSkillLv = 0;
                public UInt32 delSkillID = 0;

                public void ReadData(BinaryReader br)
                {
                    awardSkillID = br.ReadUInt32();
                    awardSkillLv = br.ReadUInt32();
                    delSkillID = br.ReadUInt32();
                }
            }

            public class BattleFieldParam
            {
                public UInt32 awardBattleFieldScore = 0;

                public void ReadData(BinaryReader br)
                {
                    awardBattleFieldScore = br.ReadUInt32();
                }
            }

            public class DoubleExpParam
            {
                public UInt32 awardDoubleExpTime = 0;
                
                public void ReadData(BinaryReader br)
                {
                    awardDoubleExpTime = br.ReadUInt32();
                }
            }

            public class MonCtrlParam
            {
                public bool randMonCtrl = false;
                public UInt32 monCtrlNum = 0;
                public MonCtrlInfo[] monCtrls = null;

                public void ReadData(BinaryReader br)
                {
                    // A random flag, a count, then nine-byte MonCtrlInfo records.
                    randMonCtrl = br.ReadByte() == 0 ? false : true;
                    monCtrlNum = br.ReadUInt32();
                    monCtrls = new MonCtrlInfo[monCtrlNum];
                    for (uint j = 0; j < monCtrlNum; j++)
                    {
                        monCtrls[j] = new MonCtrlInfo();
                        monCtrls[j].ReadData(br);
                    }
                }
            }

            public class SummonParam
            {
                public TaskUnitSummonInfo unitSummonInfo;

                public void ReadData(BinaryReader br)
                {
                    unitSummonInfo = new TaskUnitSummonInfo();
                    unitSummonInfo.ReadData(br);
                }
            }

            public class MineSummonParam
            {
                public UInt32 mineSummonID = 0;

                public void ReadData(BinaryReader br)
                {
                    mineSummonID = br.ReadUInt32();
                }
            }

            public class CameraParam
            {
                public UInt32 cameraAnimNum = 0;
                public UInt32[] cameraAniArray = null;
                public bool isHideElseplayer = false;

                public void ReadData(BinaryReader br)
                {
                    // HandleListOfOperation resolves the animation ids to asset paths. The hide
                    // flag is stored after the array.
                    cameraAnimNum = br.ReadUInt32();
                    cameraAniArray = new UInt32[cameraAnimNum];
                    for (uint j = 0; j < cameraAnimNum; j++)
                    {
                        cameraAniArray[j] = br.ReadUInt32();
                    }
                    isHideElseplayer = br.ReadByte() == 0 ? false : true;
                }
            }

            public class TransParam
            {
                public bool onlyInSameMap = false;      // Transport in the same map
                public UInt32 uiTransWldTID;
                public ZoneVert transPt;
                public byte transDir;

                public void ReadData(BinaryReader br)
                {
                    // A same-map flag, a world template id, a 12-byte point and one direction
                    // byte.
                    onlyInSameMap = br.ReadByte() == 0 ? false : true;
                    uiTransWldTID = br.ReadUInt32();
                    transPt = new ZoneVert();
                    transPt.ReadData(br);
                    transDir = br.ReadByte();
                }
            }

            public class TransBackParam
            {
                public UInt32 transBackWldTID;
                public ZoneVert transBackPt;
                public byte transBackDir;

                public void ReadData(BinaryReader br)
                {
                    // Same as TransParam but without the same-map flag.
                    transBackWldTID = br.ReadUInt32();
                    transBackPt = new ZoneVert();
                    transBackPt.ReadData(br);
                    transBackDir = br.ReadByte();
                }
            }

            public class ForceMoveParam
            {
                public UInt32 forceMovePathID;

                public void ReadData(BinaryReader br)
                {
                    forceMovePathID = br.ReadUInt32();
                }
            }

            public class MsgParam
            {
                public Int32 msgChannelOnDeliver;
                public UInt32 msgID;

                public void ReadData(BinaryReader br)
                {
                    msgChannelOnDeliver = br.ReadInt32();
                    msgID = br.ReadUInt32();
                }
            }

            public class NewTaskParam
            {
                public UInt32 newTaskID = 0;

                public void ReadData(BinaryReader br)
                {
                    newTaskID = br.ReadUInt32();
                }
            }

            public class TerminaterMaskParam
            {
                public UInt32 terminaterMask = 0;

                public void ReadData(BinaryReader br)
                {
                    terminaterMask = br.ReadUInt32();
                }
            }

            public class IncTaskParam
            {
                public UInt32 incTaskCount = 0;

                public void ReadData(BinaryReader br)
                {
                    incTaskCount = br.ReadUInt32();
                }
            }

            public class ClearTaskCountParam
            {
                public UInt32 clearTaskCount = 0;

                public void ReadData(BinaryReader br)
                {
                    clearTaskCount = br.ReadUInt32();
                }
            }

            public class ClearTaskRecordParam
            {
                public UInt32 clearTaskRecord = 0;

                public void ReadData(BinaryReader br)
                {
                    clearTaskRecord = br.ReadUInt32();
                }
            }

            public class SystemMailParam
            {
                public UInt32 systemMail = 0;

                public void ReadData(BinaryReader br)
                {
                    systemMail = br.ReadUInt32();
                }
            }

            public class FollowTaskParam
            {
                public UInt32 followTalk = 0;

                public void ReadData(BinaryReader br)
                {
                    followTalk = br.ReadUInt32();
                }
            }

            public class StageParam
            {
                public int stageChangeKey = 0;       // the key for server to change stage
                public int stageChangeNum = 0;       // the number for server to change stage
                public bool stageChangeByInc = false;    // true server will change the stage by inc

                public void ReadData(BinaryReader br)
                {
                    stageChangeKey = br.ReadInt32();
                    stageChangeNum = br.ReadInt32();
                    stageChangeByInc = br.ReadByte() == 0 ? false : true;
                }
            }

            public class HPParam
            {
                public UInt32 hp = 0;

                public void ReadData(BinaryReader br)
                {
                    hp = br.ReadUInt32();
                }
            }

            public class HPGenParam
            {
                public UInt32 hpGen = 0;
                public bool combat = false;

                public void ReadData(BinaryReader br)
                {
                    hpGen = br.ReadUInt32();
                    // The regeneration amount, then a combat flag byte.
                    combat = br.ReadByte() == 0 ? false : true;
                }
            }

            public class DamageParam
            {
                public UInt32 damage = 0;

                public void ReadData(BinaryReader br)
                {
                    damage = br.ReadUInt32();
                }
            }

            public class PKProtectParam
            {
                public float pkProtectTime = 0.0f;

                public void ReadData(BinaryReader br)
                {
                    pkProtectTime = br.ReadSingle();
                }
            }

            public class GainEXPRateParam
            {
                public float gainExpRate = 0.0f;

                public void ReadData(BinaryReader br)
                {
                    gainExpRate = br.ReadSingle();
                }
            }

            public class GainMoneyRateParam
            {
                public float gainMoneyRate = 0.0f;

                public void ReadData(BinaryReader br)
                {
                    gainMoneyRate = br.ReadSingle();
                }
            }

            public class QTEParam
            {
                public UInt32 qteLevel = 0;

                public void ReadData(BinaryReader br)
                {
                    qteLevel = br.ReadUInt32();
                }
            }

            public class MountSpeedParam
            {
                public float mountSpeed = 0.0f;

                public void ReadData(BinaryReader br)
                {
                    mountSpeed = br.ReadSingle();
                }
            }

            public class MineSpeedParam
            {
                public float mineSpeed = 0.0f;

                public void ReadData(BinaryReader br)
                {
                    mineSpeed = br.ReadSingle();
                }
            }

            public class IntimacyParam
            {
                public Int32 intimacy = 0;

                public void ReadData(BinaryReader br)
                {
                    intimacy = br.ReadInt32();
                }
            }
        };
    };

    /// <summary>
    /// The type of the task
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Read from the data as Int32.
        /// </summary>
        TASK_DELETED = -1,          // deleted
        TASK_KEY = 0,               // 主线任务
        TASK_REGION = 1,            // 区域任务
        TASK_ACHIEVEMENT = 2,       // 成就任务
        TASK_ADVENTURE = 3,         // 历练任务
        TASK_BOUNTY = 4,            // 悬赏任务
        TASK_DAILY = 5,             // 日常任务
        TASK_ACTIVITY = 6,      // 活动任务
        TASK_TREASURE = 7,          // 宝图任务
        TASK_BRANCH = 8,            // 支线任务
        TASK_RANDOM_INST = 9,       // 随机副本任务
        /// <summary>
        /// Implicitly 10. GetTaskCountWithSameType treats it as every type and returns the whole
        /// list count.
        /// </summary>
        TASK_TOTAL_BASIC_TYPES,     // the count of the basic types
    };

    /// <summary>
    /// The ways of the finish task
    /// </summary>
    public enum TaskFinishType
    {
	    /// <summary>
	    /// DoNeedClientGetAward compares against this enum, and only CLIENT makes it return true.
	    /// </summary>
	    DIRECT = 0,
	    CLIENT = 1,
	    NPC = 2,
    };

    /// <summary>
    /// the client notification enum
    /// </summary>
    public enum ClientNotification
    {
        /// <summary>
        /// The values run from 1 to 14 in declaration order, so inserting a member shifts every
        /// later code.
        /// </summary>
        TASK_CLT_NOTIFY_GET_AWARD = 1,          //通知服务器给任务奖励
        TASK_CLT_NOTIFY_REFRESH_BOUNTY_TASK,    //通知服务器刷新悬赏任务列表
        TASK_CLT_NOTIFY_WIPEOUT_BOUNTY_TASK,    //通知服务器铲除一个悬赏任务
        TASK_CLT_NOTIFY_MANUALLY_DELV,          //通知服务器手动提交任务（比如和NPC说话提交任务）
        TASK_CLT_NOTIFY_CHECK_FINISH,           //发此协议，服务器检查任务是否自动完成
        TASK_CLT_NOTIFY_CHECK_GIVEUP,           //发此协议，服务器检查主动放弃任务的条件是否满足
        TASK_CLT_NOTIFY_REACH_SITE,             //发此协议，服务器检查动态点任务是否完成
        TASK_CLT_NOTIFY_AUTO_DELV,              //发此协议，服务器检查是否直接交任务（无需和npc对话）
        TASK_CLT_NOTIFY_REFRESH_STATE,          //发此协议，服务器发同一条任务的信息
        TASK_CLT_NOTIFY_DYN_TIMEMARK,           //动态点的TimeMark
        TASK_CLT_NOTIFY_DYN_DATA,               //动态点的动态数据
        TASK_CLT_NOTIFY_SPECIAL_AWARD,          //获取特殊奖励
        TASK_CLT_NOTIFY_CHECK_UPDATE_STORAGE,   //发此协议，服务器检查更改任务数据是否满足条件
        TASK_CLT_NOTIFY_CHECK_FAILED,           // check if some task failed 

        /// <summary>
        /// DEBUG_ONLY and the next member share the value 200, and the following debug members
        /// continue from 201.
        /// </summary>
        TASK_CLT_NOTIFY_DEBUG_ONLY = 200,
        TASK_CLT_NOTIFY_DEBUG_REMOVE_FINISH_TASK = 200, // 若原本该任务不是完成的，会给完成的后果，慎用
        TASK_CLT_NOTIFY_DEBUG_MANUAL_TRIG,      // 手动触发某个任务
        TASK_CLT_NOTIFY_DEBUG_FORCE_GIVEUP,     // 强行放弃任务
        TASK_CLT_NOTIFY_DEBUG_FORCE_TRIG,       // 强行触发任务
        TASK_CLT_NOTIFY_DEBUG_FORCE_FIN_AWARD,  // 强行完成当期任务的奖励
        TASK_CLT_NOTIFY_DEBUG_REMOVE_ALL_FINISH_TASK, //移除所有已经完成的任务
        TASK_CLT_NOTIFY_DEBUG_GET_ACTIVE_TASK,  // 得到接取的任务
    }

    /// <summary>
    /// the notification enum
    /// </summary>
    public enum ServerNotification
    {
        /// <summary>
        /// Codes 1 through 16 follow declaration order, with the debug codes at 200 and 201.
        /// </summary>
        TASK_SVR_NOTIFY_ERROR_CODE = 1,
        TASK_SVR_NOTIFY_NEW,
        TASK_SVR_NOTIFY_COMPLETE,
        TASK_SVR_NOTIFY_GIVE_UP,
        TASK_SVR_NOTIFY_SLOT_SET_NUM,
        TASK_SVR_NOTIFY_FINISHED,
        TASK_SVR_NOTIFY_SUB_FINISHED,
        TASK_SVR_NOTIFY_COMPLETE_AWARD,
        TASK_SVR_NOTIFY_REMOVE_FINISH_RECORD,
        TASK_SVR_NOTIFY_FINISH_TIME,
        TASK_SVR_NOTIFY_CLEAR_FIN_REC,
        TASK_SVR_NOTIFY_CAMERA_MOVE,
        TASK_SVR_NOTIFY_PROTECT_OBJ,
        TASK_SVR_NOTIFY_SUMMON_OBJ,
        TASK_SVR_NOTIFY_FOLLOW_TALK,
        TASK_SVR_NOTIFY_SPECIAL_AWARD,

        TASK_SVR_NOTIFY_DEBUG_MESSAGE = 200,
        TASK_SVR_NOTIFY_DEBUG_ACTIVE_LIST,
    }

    /// <summary>
    /// The task error code from the server 
    /// </summary>
    public enum TaskErrorCode
    {
        /// <summary>
        /// -1 sits below the success code 0.
        /// </summary>
        TASK_ERR_NONE = -1,

        TASK_ERR_SUCCESS = 0,           // 成功		
        TASK_ERR_INDETERMINATE = 1,     // 接收任务失败
        TASK_ERR_SAME_TASK = 2,         // 不能交付已接任务或重做已经接收的任务	
        TASK_ERR_FULL = 3,              // 该类型的任务已达最大		
        TASK_ERR_CANT_REDO = 4,         // 不能重做已经完成的任务		
        TASK_ERR_FINISH_COUNT = 5,      // 任务已经交付达到最大交付次数		
        TASK_ERR_WRONG_TIME = 6,        // 任务不再时间限制范围内		
        TASK_ERR_LEVEL = 7,             // 玩家等级不满足        
        TASK_ERR_FIGHT = 8,             // 战力不满足	
        TASK_ERR_TITLE = 9,             // 您没有配带相应的称谓			
        TASK_ERR_VITAL = 10,            // 活力不满足		
        TASK_ERR_BATTLE_SCORE = 11,     // 玩家战功不足		
        TASK_ERR_REPU = 12,             // 玩家声望修为不足		
        TASK_ERR_PREV_TASK = 13,        // 前置任务未完成或者前置任务未放弃	
        TASK_ERR_PROF = 14,				// 玩家职业不符合要求			
        TASK_ERR_PK_VALUE = 15,         // 罪恶值不足			
        TASK_ERR_SKILL = 16,
        TASK_ERR_BUFF = 17,
        TASK_ERR_ITEM = 18,
        TASK_ERR_REGION = 19,           // 地区不满足	
        TASK_ERR_ZONE = 20,             // 坐标区域不满足	
        TASK_ERR_ACHIEVEMENT_POINT = 21,
        TASK_ERR_GLOBAL_KEYVAL = 22,    // 自定义任务条件  
        TASK_ERR_CARD = 23,
        TASK_ERR_LEAGUE_MEMBER = 24,
        TASK_ERR_MONEY = 25,
        TASK_ERR_CASH = 26,
        TASK_ERR_GENDER = 27,
        TASK_ERR_BIND_STATE = 28,
        TASK_ERR_VIP_LEVEL = 29,
        TASK_ERR_MARRY_STATUS = 30,
        TASK_ERR_INTIMACY = 31,

        /// <summary>
        /// Codes 32 through 36 are not defined, and the list resumes at 37.
        /// </summary>
        TASK_ERR_LUA_CALL = 37,

        TASK_ERR_DEAD_UNRECEIVE = 38,   //死亡不接
        TASK_ERR_NOT_IN_TIME_LIMIT = 39,
        TASK_ERR_FREQUENCY_TIMEOUT = 40,//到达最大时间次数
        TASK_ERR_MAX_RCV = 41,          // 到达最大接任务数限制
        TASK_ERR_NO_TASK_TEMPL = 42,    //没有对用的任务组模板

        TASK_ERR_NOT_CAPTAIN = 43,      // 非队长

        TASK_ERR_IN_INSTANCE = 44,

        TASK_ERR_INSTANCE_NOT_EXIST = 45,

        TASK_ERR_INSTANCE_VITAL = 46,

        TASK_ERR_INSTANCE_COUNT = 47,

        TASK_ERR_ENTER_INSTANCE = 48,

        TASK_ERR_CREATE_INSTANCE = 49,
    };

    /// <summary>
    /// FinishedTaskList.GetState returns one of these: -1 when the task has no finished bit,
    /// otherwise 0 or 1 from the success bit.
    /// </summary>
    public enum EFinishState
    {
        FS_NOT_FINISHED = -1,
        FS_FINISH_FAIL = 0,
        FS_FINISH_SUCCESS = 1,
    }

    /// <summary>
    /// the task's deliver condition, it's used for TaskCond.deliverCondType
    /// </summary>
    public enum ETaskCondition
    {
        /// <summary>
        /// TaskCond.ReadData casts a raw Int32 to this enum, so the implicit values from 0 to 28
        /// are the stored codes. Inserting a member in the middle would change which payload later
        /// codes select.
        /// </summary>
        enumTCNone = 0,             // none
        enumTCLevel,                // level
        enumTCFight,                // fight value
        enumTCTilte,                // title
        enumTCVital,                // vitality
        enumTCBattleScore,          // battle score
        enumTCRepu,                 // reputation
        enumTCTask,                 // previous task
        enumTCFinishTaskCount,      // finish count
        enumTCCls,                  // career
        enumTCPKValue,              // PK value
        enumTCSkill,                // skill
        enumTCBuff,                 // buff
        enumTCAchievementPoint,     // achievement point
        enumTCItem,                 // item
        enumTCOpenTime,             // task open time
        enumTCOpenRegion,           // region
        enumTCOpenZone,             // region coords
        enumTCKeyValue,             // stage key value
        enumTCCard,                 // card
        enumTCLeagueMember,         // league member
        enumTCMoney,                // money
        enumTCCash,                 // cash
        enumTCGender,               // gender
        enumTCBindState,            // bind state
        enumTCVIPLevel,             // VIP Level
        enumTCMarry,                // married
        enumTCIntimacy,             // intimacy
        /// <summary>
        /// enumTCLua has the value 28 and no payload case in TaskCond.ReadData.
        /// </summary>
        enumTCLua,                  
    };

    /// <summary>
    /// the task's operation, it used in TaskOperation.taskOpertaion
    /// </summary>
    public enum ETaskOperation
    {
        /// <summary>
        /// TaskOperation.ReadData decodes the implicit codes from 0 to 40, so the declaration order
        /// must be kept.
        /// </summary>
        enumTONone,                 // empty
        enumTOExp,                  // experience
        enumTOBindMoney,            // bind money
        enumTOBindCash,             // bind cash
        enumTOItem,                 // award item
        enumTOPKValue,              // PK value
        enumTORepu,                 // reputation
        enumTOVital,                // vitality
        enumTOAchievementPoint,     // achievement
        enumTOTitle,                // title
        enumTOBuff,                 // buff
        enumTOSkill,                // skill
        enumTOBattleFieldScore,     // battle field score
        enumTODoubleExpTime,        // double experience
        enumTOMonster,              // monster
        enumTOUnitSummon,           // summon creature
        enumTOMineSummon,           // summon mine
        enumTOCameraMove,           // camera animation
        enumTOTrans,                // transport
        enumTOTransBack,            // return to last transport point
        enumTOForceMove,            // move player to a specific location
        enumTOSendMsg,              // send message
        enumTONewTask,              // receive new task
        enumTOTerminateTask,        // terminate task
        enumTOIncTaskCount,         // increase task count
        enumTOClearTaskCount,       // clear task count
        enumTOClearTaskRecord,      // clear task record
        enumTOSystemMail,           // send mail
        enumTOFollowTalk,           // start dialogue on task
        enumTOSetStageVar,          // change stage variable
        enmuToHP,                   // HP
        enumToHPGen,                // HP regeneration
        enumToDamage,               // damage
        enumToPKProtectTime,        // PK protect time
        enumToGainExpRate,          // exp gain rate
        enumToGainMoneyRate,        // money gain rate
        enumToQTELevel,             // QTE level
        enumToStartMountSpeed,      // 移动速度
        enumToMineSpeed,            // mining speed
        enumToIntimacy,             // intimacy
        /// <summary>
        /// enumTOTLua is 40 and has no payload case.
        /// </summary>
        enumTOTLua, 
    };

    /// <summary>
    /// The finish type of the quest
    /// </summary>
    public enum EFinishMethod
    {
        /// <summary>
        /// The explicit values match the Int32 read by TaskTarget.ReadData. Some members, such as
        /// 21, 22, 25 and 45, have no payload case there.
        /// </summary>
        enumTMNone = 0,             // none
        enumTMMonster = 1,          // kill monster
        enumTMItem = 2,             // get item
        enumTMMine = 3,             // collect mine  采集资源
        enumTMReachRegion = 4,      // enter region  到达某地区
        enumTMReachZone = 5,        // reach site  到达指定地点
        enumTMNPCReachSite = 6,     // bring npc to destination 把NPC送去某地点
        enumTMWaitTime = 7,         // wait time  等待一段时间
        enumTMTitle = 8,            // title     达到某称谓
        enumTMFinishedTask = 9,     // task already finished
        enumTMFinishTask = 10,      // 完成X次某任务
        enumTMKillPlayer = 11,      // 获取一次击杀
        enumTMBuff = 12,            // has buff  拥有某BUFF
        enumTMPlayerLevel = 13,     // 等级到达
        enumTMWipeOut = 14,         // wipe out
        enumTMConsumeNormalCash = 15,//消耗非绑定元宝
        enumTMConsumeBindCash = 16, //消耗绑定元宝
        enumTMFightValue = 17,      // 战力值到达x
        enumTMMeetPremiseOfTask = 18,//满足前置
        enumTMUI = 19,              // 强制打开某UI
        enumTMStageVar = 20,        // 改变场景变量
        enumTMSummonMonsterPolicy = 21,//召唤某Boss规则
        enumTMRename = 22,          //角色改名
        enumTMEquip = 23,           //装备穿戴
        enumTMLearnSkill = 24,      //学习技能
        enumTransfer = 25,
        enumTMActivateRuneTime = 26,//激活铭文
        enumTMServant = 27,         //武将达成
        enumTMActivateServant = 28, //武将激活
        enumTMMount = 29,           //坐骑达成
        enumTMMountLevel = 30,      //坐骑等级
        enumTMWing = 31,            //羽翼达成
        enumTMWingLevel = 32,       //羽翼等级达成
        enumTMInstanceTime = 33,    //副本次数
        enumTMLoginTime = 34,       //登陆次数
        enumTMFriend = 35,          //好友达成
        enumTMEnemy = 36,           //仇敌达成
        enumTMEnhanceEquip = 37,    //强化装备次数
        enumTMRefineEquip = 38,     //精炼装备次数
        enumTMLearnSkillTime = 39,  //学习技能次数
        enumTMServantStarLevelUp = 40,  //武将升星次数
        enumTMServantLevelUp = 41,  //武将升级次数
        enumTMAchievementPoint = 42,//成就点数
        enumTMVIPLevel = 43,        //VIP等级
        enumTMMidas = 44,           //点金次数
        enumTMLeague = 45,          //加入帮会
        enumTMBindState = 46,       //绑定
        enumTMLuckDraw = 47,        //幸运转盘相关任务
        enumTMExchange = 48,        //兑换道具相关任务
        enumTMServantUnlockLucky = 49,  //武将解锁天赋
        enumTMEnhanceLevel = 50,        //装备强化等级
        enumTMGemLevel = 51,       //宝石某等级
        enumTMIntimacy = 52,        //亲密度达到某个值
    };

    /// <summary>
    /// The type of the task open time
    /// </summary>
    public enum ETaskTmType
    {
        /// <summary>
        /// Stored as an Int32 in TaskOpenTime. IsInOpenTime handles all four values, and any other
        /// value leaves the window closed.
        /// </summary>
        enumTaskTimeDate = 0,
        enumTaskTimeMonth = 1,
        enumTaskTimeWeek = 2,
        enumTaskTimeDay = 3,
    };

    /// <summary>
    /// The type of the clearing
    /// </summary>
    public enum ClearType
    {
        /// <summary>
        /// Read as an Int32 into finishTimeType; implicit values 0 to 4.
        /// </summary>
        enumCTNone,
        enumCTCountWeekly,
        enumCTCountDaily,
        enumCTRecodeWeekly,
        enumCTRecodeDaily,
    };

    /// <summary>
    /// A data type that defines single, newly active quest
    /// </summary>
    public class ActiveTask
    {
        /// <summary>
        /// Indices into the template's taskTargets. SetSubTargetFinishedState adds each index at
        /// most once.
        /// </summary>
        public List<UInt32> finishedSubTargetList = new List<UInt32>();     // the finished target list
        /// <summary>
        /// Indices of the currently active sub-targets. When subTargetMode is 1,
        /// SetSubTargetFinishedState leaves at most one index here.
        /// </summary>
        public List<UInt32> subTargetIDList = new List<UInt32>();       // 副任务ID列表
        public List<Int64> summonedUniteList = new List<Int64>();       // 一起召唤的实例列表集合

        /// <summary>
        /// Keyed by sub-target index. GetTargetProgressDes and GetCurrentScore read the current
        /// count from it, and a missing key counts as 0.
        /// </summary>
        public Dictionary<uint, uint> slotNumMap = new Dictionary<uint, uint>();        // <index, requiredNum> 主要为了记录交互进度
        /// <summary>
        /// A bit set of StateFlag values, tested by DoesTaskHasState.
        /// </summary>
        public Int32 taskState = 0;//任务状态
        public UInt32 taskTID = 0;//任务模板ID
        public UInt32 quality = 0;
        public UInt32 timeStampReceiveTask = 0;//任务接取时间
        public UInt32 timeStampLastIO = 0;//上一次更新时间
        public UInt32 timeUsedOnLastIO = 0;//已过时间
        public UInt32 timeLimit = 0;//更新间隔
        public Int64 NPCID = 0;
        /// <summary>
        /// Resolved in the constructor and null if the task manager has no template for taskTID.
        /// Most methods check for null first.
        /// </summary>
        public UETaskDef.UETask taskTemp = null;    // 任务模板
        public Int32 endTime = 0;

        /// <summary>
        /// Single-bit flags combined into taskState. For example, 0x0003 means finished and
        /// successful.
        /// </summary>
        public enum StateFlag
        {
            TS_NONE = 0,
            TS_FINISHED = 0x0001,                   // task finished
            TS_SUCCESS = 0x0002,                    // successfully finished
            TS_GIVEUP = 0x0004,                     // give up
            TS_ERR_REPORTED = 0x0008,               // already reported error
            TS_AWARD_NOTIFY_TEAM = 0x0010,
            TS_WAITING_FOR_AWARD = 0x0020,          // just wait to get the award
            TS_NEED_CREATE_DUNGEON_ON_AWARD = 0x0040,// need create dungeon when getting the award
            TS_FAILED_WAIT = 0x0080,                // task failed but waiting
        }

        /// <summary>
        /// Resolves the template through the global task manager at construction. No other method
        /// of ActiveTask reassigns taskTemp.
        /// </summary>
        public ActiveTask(UInt32 taskTID)
        {
            this.taskTID = taskTID;
            taskTemp = UEGlobal.GetTaskMan().GetTaskTempByID(this.taskTID);
        }

        /// <summary>
        /// get progess description from specific task and index
        /// </summary>
        /// <param name="des">the output description</param>
        /// <param name="index">the target index</param>
        public bool GetTargetProgressDes(ref string des, Int32 index)
        {
            // Formats progress as current/required, for example 3/10. Returns true only when the
            // target reports progress through IsShowCurProgress; des is untouched otherwise.
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskMan != null)
            {
                UInt32 requiredNum = 0;
                UETaskDef.UETask.TaskTarget taskTarget = taskMan.GetTaskTargetTemp(taskTID, index);

                if (taskTarget != null)
                {
                    if (taskTarget.IsShowCurProgress(ref requiredNum))
                    {
                        int progress = 0;
                        // Counter, packet and slot-based methods all read the current count from
                        // slotNumMap under the target index, and a missing entry shows 0.
                        switch (taskTarget.finishMethod)
                        {
                             // by counter
                            case EFinishMethod.enumTMInstanceTime:
                            case EFinishMethod.enumTMEnhanceEquip:
                            case EFinishMethod.enumTMLearnSkillTime:
                            case EFinishMethod.enumTMServantLevelUp:
                            // by server packet(number)
                            case EFinishMethod.enumTMFinishTask:
                            case EFinishMethod.enumTMKillPlayer:
                            case EFinishMethod.enumTMWipeOut:
                            // by slotset
                            case EFinishMethod.enumTMMonster:                   
                            case EFinishMethod.enumTMItem:
                            case EFinishMethod.enumTMMine:
                                if (slotNumMap.ContainsKey((UInt32)index))
                                {
                                    progress = (int)slotNumMap[(UInt32)index];
                                }
                                break;

                            // Fight value progress is the host's current fight power, not a stored
                            // count.
                            case EFinishMethod.enumTMFightValue:
                                UEHostPlayer host = UEGlobal.GetHostPlayer();
                                if (host != null)
                                    progress = host.FightPower;
                                break;

                            // Achievement progress is the host's current achievement total.
                            case EFinishMethod.enumTMAchievementPoint:
                                UEHostPlayer host2 = UEGlobal.GetHostPlayer();
                                if (host2 != null)
                                    progress = host2.Achievement;
                                break;
                        }

                        // For example, 7 monsters killed of a required 10 gives 7/10.
                        des = progress.ToString() + "/" + requiredNum.ToString();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// whether the task is a help instance task
        /// </summary>
        /// <returns></returns>
        public bool IsTaskHelpTransInstance()
        {
             // Only the first active sub-target is checked. The task counts as a help-instance
             // task when that target's navConfigTID names config data of type
             // DT_DYNAMIC_INSTANCE_CONFIG.
             UInt32 index = subTargetIDList[0];
             // The index from the active list is used directly as a position in the template's
             // target list.
             UETaskDef.UETask.TaskTarget target = taskTemp.taskTargets[(int)index];

            if (target == null)
            {
                return false;
            }


            // A config id of 0 means the target has no navigation config, so the lookup is
            // skipped.
            if (target.navConfigTID > 0)
            {
                DATA_TYPE dataType;
                DATA_BASE dataBase = UEGlobal.GetDataMan().GetData(target.navConfigTID, ID_SPACE.ID_SPACE_CONFIG, out dataType);
                if (dataBase != null && dataType == DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// get the finish count
        /// </summary>
        /// <returns></returns>
        public Int32 GetFinishedSubtargetCount()
        {
            // Counts template target indices 0 to Count - 1 that appear in finishedSubTargetList;
            // indices outside that range are not counted.
            int cout = 0;

            for (Int32 i = 0; i < taskTemp.taskTargets.Count; i++)
            {
                if (IsSubTargetFinished((UInt32)i))
                {
                    cout++;
                }
            }

            return cout;
        }

        /// <summary>
        /// task has to gather mine. actually there can only be mine task in a task at a time
        /// </summary>
        /// <returns>whether need to gather mine</returns>
        public bool IsNeedGatherMine()
        {
            // Returns true as soon as any active sub-target is a mine target with its parameter
            // loaded.
            for (int i = 0; i < subTargetIDList.Count; i++)
            {
                int index = (int)subTargetIDList[i];
                // Indices at or beyond the template's target count are logged and skipped, so one
                // bad index does not stop the scan.
                if (index>=taskTemp.taskTargets.Count)
                {
                    BelraVex.UELogMan.LogError("sub target index error! index = " + index+" task id = " + taskTemp.taskId);
                    continue;
                }
                UETaskDef.UETask.TaskTarget temp = taskTemp.taskTargets[(int)subTargetIDList[i]];
                if (temp != null)
                {
                    UETaskDef.EFinishMethod finishType = temp.finishMethod;
                    if (finishType != UETaskDef.EFinishMethod.enumTMMine)
                    {
                        continue;
                    }
                    if (temp.targetMineParam != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// whether the task has target monster
        /// </summary>
        /// <param name="monsterTID">the monster id</param>
        /// <returns>whether the task has target monster</returns>
        public bool IsTaskMonster(UInt32 monsterTID)
        {
            // Unlike IsNeedGatherMine, targets are fetched through the task manager by task id and
            // index rather than from taskTemp directly.
            if (taskTemp == null)
            {
                return false;
            }
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskMan == null)
            {
                return false;
            }
            for (int i = 0; i < subTargetIDList.Count; i++)
            {
                Int32 subTargetIndex = (Int32)subTargetIDList[i];

                UETaskDef.UETask.TaskTarget temp = taskMan.GetTaskTargetTemp(taskTID, subTargetIndex);

                if (temp != null)
                {
                    UETaskDef.EFinishMethod finishType = temp.finishMethod;
                    if(finishType != UETaskDef.EFinishMethod.enumTMMonster)
                    {
                        continue;
                    }
                    if (temp.targetMonParam != null)
                    {
                        // Delegates to TargetMonParam.IsTaskMonster, which scans the accepted
                        // template ids.
                        if (temp.targetMonParam.IsTaskMonster(monsterTID))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// whether the task need to rename
        /// </summary>
        /// <returns>whether the task need to rename</returns>
        public bool IsRenameTask()
        {
            // Bounty and treasure tasks are never treated as rename tasks. Otherwise any active
            // sub-target with enumTMRename returns true.
            if (taskTemp == null || taskTemp.IsBounty() || taskTemp.IsTreature())
            {
                return false;
            }

            for (int i = 0; i < subTargetIDList.Count; i++)
            {
                int index = (int)subTargetIDList[i];
                if (index >= taskTemp.taskTargets.Count)
                {
                    BelraVex.UELogMan.LogError("task temp is not the same with server! id = " + taskTemp.taskId);
                    continue;
                }
                UETaskDef.UETask.TaskTarget temp = taskTemp.taskTargets[(int)subTargetIDList[i]];
                if (temp != null && temp.finishMethod == UETaskDef.EFinishMethod.enumTMRename)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// the operation on certain task
        /// </summary>
        public void HandleTaskFailedOperation()
        {
            // The fail, complete and deliver handlers pass true for task-level lists. Only the
            // sub-target handler passes false, which changes the talk type.
            if (taskTemp == null)
            {
                return;
            }
            HandleListOfOperation(taskTemp.taskFailOps, true);
        }

        /// <summary>
        ///  execute the task operation (exp...)
        /// </summary>
        public void HandleTaskCompleteOperation()
        {
            if (taskTemp == null)
            {
                return;
            }

            HandleListOfOperation(taskTemp.taskFinishOps, true);
        }

        /// <summary>
        /// Handles the sub target complete operation.
        /// </summary>
        /// <param name="subIndex">Index of the sub.</param>
        public void HandleSubTargetCompleteOperation(int subIndex)
        {
            // Resolves the target by index through the task manager. A null manager, template or
            // target means nothing is done.
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskTemp == null || taskMan == null)
            {
                return;
            }

            UETaskDef.UETask.TaskTarget target = taskMan.GetTaskTargetTemp(taskTID, subIndex);
            if (target == null)
            {
                return;
            }

            HandleListOfOperation(target.targetFinishOps, false);
        }

        /// <summary>
        /// Handles the new task opertation.
        /// </summary>
        public void HandleNewTaskOpertation()
        {
            if (taskTemp == null)
            {
                return;
            }

            HandleListOfOperation(taskTemp.taskDeliverOps, true);
        }

        /// <summary>
        /// Handles the list of operation.
        /// </summary>
        /// <param name="operationList">The operation list.</param>
        /// <param name="isTaskOperation">if set to <c>true</c> [is task operation].</param>
        private void HandleListOfOperation(List<UETaskDef.UETask.TaskOperation> operationList, bool isTaskOperation)
        {
            // Only follow-talk and camera operations have a client effect here; every other
            // operation type is ignored.
            if (operationList == null)
            {
                return;
            }

            for (Int32 i = 0; i < operationList.Count; i++)
            {
                UETaskDef.UETask.TaskOperation op = operationList[i];
                switch (op.taskOpertaion)
                {
                    case UETaskDef.ETaskOperation.enumTOFollowTalk:
                        if (op.followTalkParam != null)
                        {
                            UEDialogMan dialogMan = UEGlobal.GetDialogMan();
                            if (dialogMan != null)
                            {
                                // Task-level lists show the talk as TASK_FINISH, and sub-target
                                // lists show it as TASK_SUB_TARGET_FINISH.
                                UETalkType talkType = UETalkType.NONE;

                                if(isTaskOperation)
                                {
                                    talkType = UETalkType.TASK_FINISH;
                                }
                                else
                                {
                                    talkType = UETalkType.TASK_SUB_TARGET_FINISH;
                                }

                                // Only for task-level lists, and only when the talk was shown: a
                                // full-screen talk turns off task UI refreshing on the host task
                                // manager.
                                if (dialogMan.ShowTalk(op.followTalkParam.followTalk, talkType, string.Empty)
                                    && isTaskOperation)
                                {
                                    DATA_TYPE dataType;
                                    TALK_PROC talkData = UEGlobal.GetDataMan().GetData(op.followTalkParam.followTalk, ID_SPACE.ID_SPACE_TALK, out dataType) as TALK_PROC;
                                    if (talkData != null && talkData.type == TALK_PROC.TalkType.FULL_SCREEN)
                                    {
                                        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
                                        if (hostTaskMan != null)
                                        {
                                            hostTaskMan.canRefreshTaskUI = false;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case UETaskDef.ETaskOperation.enumTOCameraMove:
                        if (op.cameraParam != null)
                        {
                            // Each camera animation id is resolved to a path, keeping the
                            // configured order.
                            List<string> paths = new List<string>();
                            for (int j = 0; j < op.cameraParam.cameraAniArray.Length; j++)
                            {
                                paths.Add(UEGlobal.GetDataMan().GetPathByID(op.cameraParam.cameraAniArray[j]));
                            }

                            // The resolved path list is played through the game's camera
                            // controller when one is present.
                            UECamCtrlMan cameraCtrl = UEGlobal.GetGameRun().CamCtrlMan;
                            if (cameraCtrl != null)
                            {
                                cameraCtrl.PlayCamAnimation(paths, null, false, true,false);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        public bool DoesTaskHasState(StateFlag stateFlag)
        {
            // Bit test against taskState. For example, with taskState 0x0021, TS_WAITING_FOR_AWARD
            // and TS_FINISHED return true and TS_SUCCESS returns false.
            return (this.taskState & (int)stateFlag) != 0? true: false;
        }

        /// <summary>
        /// Records the index once, however often the method is called.
        /// </summary>
        public void SetSubTargetFinishedState(UInt32 index)
        {
            if (!this.finishedSubTargetList.Contains(index))
            {
                 this.finishedSubTargetList.Add(index);
            }

            // Mode 1 advances to exactly the next target: the active list is cleared and index + 1
            // is added if it exists. For example, with 4 targets, finishing index 2 leaves [3],
            // and finishing index 3 leaves the list empty.
            if (taskTemp.subTargetMode == 1)// ExclusiveMode
            {
                subTargetIDList.Clear();
                UInt32 nextSub = index + 1;
                if (nextSub < taskTemp.taskTargets.Count)
                {
                    subTargetIDList.Add(nextSub);
                }
            }
        }

        /// <summary>
        /// Membership test on the finished list, used by GetFinishedSubtargetCount and by the
        /// default score branch.
        /// </summary>
        public bool IsSubTargetFinished(UInt32 index)
        {
            return finishedSubTargetList.Contains(index);
        }

        /// <summary>
        /// Returns the stored slot count, or 0 when the index has none.
        /// </summary>
        private UInt32 GetSubTargetSlotNum(UInt32 index)
        {
            if (slotNumMap.ContainsKey(index))
            {
                return slotNumMap[index];
            }
            return 0;
        }

       
        /// <summary>
        /// the task score progress
        /// </summary>
        /// <returns>the current score divided by the total score</returns>
        public float GetCurrentScoreProgress()
        {
            // Divides the current score by targetTotalScore as a float, and gives 0 when there is
            // no template. For example, a score of 30 out of 120 gives 0.25.
            float result = 0.0f;

            if (taskTemp != null)
            {
                result = (float)(GetCurrentScore()) / taskTemp.targetTotalScore;
            }

            return result;
        }

        /// <summary>
        /// the current score
        /// </summary>
        /// <returns></returns>
        public UInt32 GetCurrentScore()
        {
            // There are two scoring modes, chosen by taskTemp.subTargetMode. With no template or
            // no task manager the score is 0.
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskTemp == null || taskMan == null)
            {
                return 0;
            }
            UInt32 currentScore = 0;

            // In exclusive mode targets finish from left to right. Every target before the active
            // index contributes its full score, and the active one contributes nothing yet.
            if (taskTemp.subTargetMode == 1) // exlusive mode, finish from left to right
            {
                if (subTargetIDList.Count > 0)
                {
                    // For example, scores 10, 20, 30 with active index 2 give 10 + 20 = 30. An
                    // index at or beyond the target count logs an error and returns 0.
                    UInt32 curIndex = subTargetIDList[0];
                    if (taskTemp.taskTargets.Count<=curIndex)
                    {
                        BelraVex.UELogMan.LogError("task template is not new!");
                        return 0;
                    }
                    // before the current index is fully get the score
                    for (UInt32 i = 0; i < curIndex; i++)
                    {
                        currentScore += taskTemp.taskTargets[(int)i].score;
                    }
                }
                else
                {
                    // An empty active list in exclusive mode returns 0.
                    return 0;
                }
            }
            else // share mode
            {
                // In share mode each active sub-target contributes according to its finish method.
                for (int i = 0; i < subTargetIDList.Count; i++)
                {
                    UInt32 curIndex = subTargetIDList[i];
                    // The variable named requiredNum holds the target's current slot count from
                    // slotNumMap.
                    UInt32 requiredNum = GetSubTargetSlotNum(curIndex);
                    UInt32 deltaScore=0;

                    UETaskDef.UETask.TaskTarget targetTemp = taskMan.GetTaskTargetTemp(taskTID, (int)curIndex);
                    if (targetTemp!=null)
                    {
                        switch (targetTemp.finishMethod)
                        {
                            // Counted targets score in whole multiples through integer division.
                            // With targetMonNum 10 and score 50, a count of 7 gives 0 and a count
                            // of 10 gives 50.
                            case EFinishMethod.enumTMMonster:
                                if(targetTemp.targetMonParam!=null)
                                    deltaScore = requiredNum / targetTemp.targetMonParam.targetMonNum * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMItem:
                                                          
                                if (targetTemp.targetItemParam != null)
                                    deltaScore = requiredNum / targetTemp.targetItemParam.targetItemNum * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMMine:
                                if (targetTemp.targetMineParam != null)
                                    deltaScore = requiredNum / targetTemp.targetMineParam.targetMineNum * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMFinishTask:
                                if (targetTemp.finishTaskParam != null)
                                    deltaScore = requiredNum / targetTemp.finishTaskParam.finishTaskTimes * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMKillPlayer:
                                if (targetTemp.killPlayerParam != null)
                                    deltaScore = requiredNum / targetTemp.killPlayerParam.killPlayerTimes * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMWipeOut:
                                if (targetTemp.wipeOurParam != null)
                                    deltaScore = requiredNum / targetTemp.wipeOurParam.wipeOutNum * targetTemp.score;
                                break;
                            case EFinishMethod.enumTMStageVar:
                                // Stage-variable targets read the current world's scene variable
                                // under key, which defaults to 0 when absent.
                                UEWorld world = UEGlobal.GetCurWorld();
                                if (world != null && targetTemp.sceneParam != null)
                                {
                                    Int32 var = 0;
                                    if (world.sceneVarInfo.ContainsKey(targetTemp.sceneParam.key))
                                        var = world.sceneVarInfo[targetTemp.sceneParam.key];

                                    // For example, variable 9, num 3 and score 20 give 3 * 20 =
                                    // 60. The division is done in Int32 before the cast to UInt32.
                                    deltaScore = (UInt32)(var / targetTemp.sceneParam.num) * targetTemp.score;
                                }
                                break;
                           // Other methods score only when finished, and repeatable targets
                           // multiply the score by the slot count. For example, score 5 with count
                           // 4 gives 20.
                           default :
                                UInt32 factor = 0;
                                if (IsSubTargetFinished(curIndex))
                                {
                                    factor = targetTemp.score;
                                }

                                if (targetTemp.repeat==true)
                                    factor *=requiredNum;
                                deltaScore = factor;
                                break;
                            
                        }  
        
                        currentScore += deltaScore;
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("task template is not new!");
                    }
                }
            }

            return currentScore;
        }

        /// <summary>
        /// whether the region task can be shown
        /// </summary>
        /// <returns>whether the region task can be shown</returns>
        public bool IsRegionTaskCanBeShown()
        {
            // Only region tasks qualify. They show when the world reports the player inside the
            // task's region, or when the host stands within the radius of an open-zone deliver
            // condition on the matching map.
            UEWorld world = UEGlobal.GetCurWorld();
            if (taskTemp != null && world != null && taskTemp.IsRegionTask())
            {
                // A template with canBeShown false is never shown, even inside its region.
                if (!taskTemp.canBeShown)
                {
                    return false;
                }

                // Being inside the task's region is enough on its own.
                if (world.IsInRegion(taskTemp.regionId))
                {
                    return true;
                }

                // UETask.ReadData built this index list from the deliver conditions that carry a
                // zone parameter.
                if (taskTemp.regionTaskShowCheckDCIdxList != null && taskTemp.regionTaskShowCheckDCIdxList.Count > 0)
                {
                    // The zone check needs the host position. Without a host player only the
                    // region check above can succeed.
                    UEHostPlayer host = UEGlobal.GetHostPlayer();
                    if (host != null)
                    {
                        for (int i = 0; i < taskTemp.regionTaskShowCheckDCIdxList.Count; i++)
                        {
                            // Each stored index points back into taskDeliverConds as it was filled
                            // by ReadData.
                            UETaskDef.UETask.TaskCond deliverCondition = taskTemp.taskDeliverConds[taskTemp.regionTaskShowCheckDCIdxList[i]];
                            if (deliverCondition != null)
                            {
                                if (deliverCondition.zoneParam != null)
                                {
                                    UETaskDef.UETask.TaskCond.ZoneParam zoneParam = deliverCondition.zoneParam;

                                    // The zone's map id must equal the world's InstanceID, and the
                                    // MagnitudeH distance between the host and the zone centre
                                    // must be at most the radius, so a point exactly on the edge
                                    // counts.
                                    if (zoneParam.zone.mapID == world.InstanceID
                                        && BelraVex.UEMathUtil.MagnitudeH(host.GetPos() - zoneParam.zone.pos.pos) 
                                        <= zoneParam.zone.radius)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// the active task list
    /// </summary>
    public class ActiveTaskList
    {
        // the achievement award task list
        private List<UInt32> achievementAwardList = new List<UInt32>();

        // the bounty task list, store the id of tasks whose finish state not complete
        private List<UETaskDef.BountyFinishState> bountyFinishState = new List<BountyFinishState>();

        // The active Task List
        private List<ActiveTask> taskList = new List<ActiveTask>();

        // the temp list for return value
        private List<ActiveTask> list = new List<ActiveTask>();


        /// <summary>
        /// Get the achievement task list
        /// </summary>
        /// <returns>the list</returns>
        public List<UInt32> GetAwardAchievementList()
        {
            // Returns the live list rather than a copy, so the caller's changes affect this
            // object.
            return achievementAwardList;
        }

        /// <summary>
        /// Clears only the active tasks; the achievement award list and the bounty states are kept.
        /// </summary>
        public void Clear()
        {
            taskList.Clear();
        }

        /// <summary>
        /// init the data from netpack
        /// </summary>
        /// <param name="data">the achievement data</param>
        public void InitAwardTaskData(List<UInt32> data)
        {
            // A null list is ignored. Otherwise the caller's list object itself is stored, so
            // later AddAwardTask and RemoveAwardTask calls modify it.
            if (data == null)
            {
                return;
            }
            achievementAwardList = data;
        }

        /// <summary>
        /// add to bounty finish data
        /// </summary>
        /// <param name="taskID">the bounty id</param>
        /// <param name="quality">the quality</param>
        /// <param name="subTargetIndex">the target index</param>
        public void AddBountyFinishData(UInt32 taskID, UInt32 quality, UInt32 subTargetIndex)
        {
            // Appends without checking for an existing entry with the same task id, and
            // GetBountyFinishState then returns the earliest one.
            UETaskDef.BountyFinishState addTask = new UETaskDef.BountyFinishState();
            addTask.taskID = taskID;
            addTask.quality = quality;
            addTask.subTargetIndex = subTargetIndex;
            bountyFinishState.Add(addTask);
        }

        /// <summary>
        /// Get the bounty finish state
        /// </summary>
        /// <param name="taskID">the bounty id</param>
        /// <returns>the finish state</returns>
        public UETaskDef.BountyFinishState GetBountyFinishState(UInt32 taskID)
        {
            // Linear scan that returns the first entry for the id, or null.
            for (int i = 0; i < bountyFinishState.Count; i++)
            {
                if (bountyFinishState[i].taskID == taskID)
                {
                    return bountyFinishState[i];
                }
            }
            return null;
        }

        /// <summary>
        /// clear finished state
        /// </summary>
        /// <param name="taskID">the task ID</param>
        public void CleanBountyFinishState(UInt32 taskID)
        {
            // Removes only the first entry for the id.
            for (int i = 0; i < bountyFinishState.Count; i++)
            {
                if (bountyFinishState[i].taskID == taskID)
                {
                    bountyFinishState.Remove(bountyFinishState[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// can get the achievement award
        /// </summary>
        /// <param name="achivementID">the achievement id</param>
        /// <returns>whether can get the achievement award</returns>
        public bool CanGetAchievementAward(UInt32 achivementID)
        {
            return achievementAwardList.Contains(achivementID);
        }

        /// <summary>
        /// add the achievement award task
        /// </summary>
        /// <param name="taskID">the task id</param>
        public void AddAwardTask(UInt32 taskID)
        {
            // Duplicate ids are rejected with an error log, so ids added this way appear at most
            // once.
            if (!achievementAwardList.Contains(taskID))
            {
                achievementAwardList.Add(taskID);
            }
            else
            {
                BelraVex.UELogMan.LogError("add same achievement!");
            }
        }

        /// <summary>
        /// remove the achievement award task
        /// </summary>
        /// <param name="taskID">the task to be removed</param>
        public void RemoveAwardTask(UInt32 taskID)
        {
            // Removing an absent id does nothing.
            if (achievementAwardList.Contains(taskID))
            {
                achievementAwardList.Remove(taskID);
            }
        }

        /// <summary>
        /// add new active task to the list
        /// </summary>
        /// <param name="newTask">the new task added</param>
        public void AddActiveTask(ActiveTask newTask)
        {
            // If a task with the same id is already present, the call logs an error and drops the
            // new object, keeping the existing entry.
            for (int i = 0; i < taskList.Count; i++)
            {
                if (taskList[i].taskTID == newTask.taskTID)
                {
                    BelraVex.UELogMan.LogError("already has the task, tid = " + newTask.taskTID);
                    return;
                }
            }
            taskList.Add(newTask);
        }

        /// <summary>
        /// remove one active task
        /// </summary>
        /// <param name="newTask">the task will be removed</param>
        public void RemoveActiveTask(ActiveTask newTask)
        {
            // Removes by reference, so an object that is not in the list leaves it unchanged.
            taskList.Remove(newTask);
        }

        /// <summary>
        /// Gets the active task by id.
        /// </summary>
        /// <param name="taskID">The task ID.</param>
        /// <returns></returns>
        public ActiveTask GetActiveTaskByID(UInt32 taskID)
        {
            // Linear scan that returns the first match by template id.
            Int32 n = taskList.Count;

            for (Int32 i = 0; i < n; i++)
            {
                ActiveTask p = taskList[i];
                if (p.taskTID == taskID)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the main task
        /// </summary>
        /// <returns>the main task</returns>
        public ActiveTask GetActiveMainTask()
        {
            Int32 n = taskList.Count;

            for (Int32 i = 0; i < n; i++)
            {
                ActiveTask p = taskList[i];
                // The first key task flagged canBeShown, in list order, is returned.
                if (p.taskTemp != null &&p.taskTemp.taskType == TaskType.TASK_KEY && p.taskTemp.canBeShown)
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the region task in the current region, please notion there maybe two task in the same region currently not supported
        /// </summary>
        /// <returns>the region task</returns>
        public ActiveTask GetActiveRegionTask()
        {
            // Returns the first region task, in list order, that passes IsRegionTaskCanBeShown.
            // Only one is reported even if several qualify.
            Int32 n = taskList.Count;
            
            for (Int32 i = 0; i < n; i++)
            {
               ActiveTask p = taskList[i];
               if (p.taskTemp != null 
                    && p.taskTemp.taskType == UETaskDef.TaskType.TASK_REGION
                    && p.IsRegionTaskCanBeShown())
               {
                   return p;
               }
            }

            return null;
        }

        /// <summary>
        /// Get all active branch task
        /// </summary>
        /// <returns>list of active branch task</returns>
        public List<ActiveTask> GetActiveBranchTask()
        {
            // Reuses one list instance across calls and clears it first, so each call overwrites
            // the result returned by the previous one.
            list.Clear();

            // When the UI feeder list is available, its order and membership decide the result,
            // and any task it names that is not active is skipped.
            List<UIDataFeederTask> lstTask = UIDataUtil.GetLstFeederTask();

            if (lstTask == null)
            {
                // Without a feeder list, every shown branch task is returned in active list order.
                for (Int32 i = 0; i < taskList.Count; i++)
                {
                    if (taskList[i].taskTemp != null && taskList[i].taskTemp.taskType == UETaskDef.TaskType.TASK_BRANCH && taskList[i].taskTemp.canBeShown)
                    {
                        list.Add(taskList[i]);
                    }
                }
            }
            else
            {
                for (Int32 i = 0; i < lstTask.Count; i++)
                {
                    ActiveTask temp = GetActiveTaskByID((UInt32)lstTask[i].task_id);
                    if (temp != null)
                    {
                        list.Add(temp);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// whether the monster is target monster for one specific task
        /// </summary>
        /// <param name="monsterTID">the monster's id</param>
        /// <returns>whether the monster is target monster for one specific task</returns>
        public bool IsTaskMonster(UInt32 monsterTID)
        {
            // Checks the sources in priority order and returns at the first hit.
            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (hostTask == null)
            {
                return false;
            }

            // Outside instances the traced branch task is checked first, and the main task is
            // checked only when there is no traced branch task.
            if (!UEPlayerUtil.IsHostInInstance())
            {
                // first part use the trace task
                UETaskDef.ActiveTask traceTask = hostTask.GetTraceBranchTask();
                if (traceTask != null)
                {
                    if (traceTask.IsTaskMonster(monsterTID))
                        return true;
                }
                else
                {
                    traceTask = GetActiveMainTask();
                    if (traceTask != null && traceTask.IsTaskMonster(monsterTID))//target monster
                        return true;
                }
            }

            // second part use the region task
            UETaskDef.ActiveTask regionTask = GetActiveRegionTask();
            // The region task is checked whether or not the host is in an instance.
            if (regionTask != null && regionTask.IsTaskMonster(monsterTID))
            {
                return true;
            }

            // third using the trace task
           UETaskDef.ActiveTask testTask = hostTask.GetTraceTask();
           if (testTask!=null&& testTask.IsTaskMonster(monsterTID))
           {
               return true;
           }

            return false;
        }

        /// <summary>
        /// return how many active tasks have the type
        /// </summary>
        /// <param name="type">TASK_TOTAL_BASIC_TYPES info all type</param>
        /// <returns>the task number</returns>
        public Int32 GetTaskCountWithSameType(UETaskDef.TaskType type)
        {
            // A null or empty list gives 0 for every type.
            if (taskList != null && taskList.Count > 0)
            {
                // TASK_TOTAL_BASIC_TYPES counts every active task, including those whose template
                // is null.
                if (type == UETaskDef.TaskType.TASK_TOTAL_BASIC_TYPES)
                {
                    return taskList.Count;
                }
                else
                {
                    int count = 0;

                    for (int i = 0; i < taskList.Count; i++)
                    {
                        // Entries with a null template are never counted for a specific type.
                        if (taskList[i] != null && taskList[i].taskTemp != null && taskList[i].taskTemp.taskType == type)
                        {
                            count++;
                        }
                    }
                    return count;
                }
            }
            return 0;
        }
    };

    /// <summary>
    /// the finished task list
    /// </summary>
    public class FinishedTaskList
    {
        public const Int32 VERSION_MAGIC = 14125;

        public const Int32 MAX_TASK_FINISHED_COUNT = 8000;   // at most 16000 = 8000 * 2 (succeed, failed)

        // also the position max
        public const Int32 TASK_FINISHED_LIST_BIT_ORDER_BUF_SIZE = 2 * MAX_TASK_FINISHED_COUNT;

        public const Int32 BITSET_DATA_BYTE_NUMBER = 2000;   // that is 16000/8

        // store the task state flag
        public UInt32 taskCount = 0;
        /// <summary>
        /// Two bits per task id: the lower bit of each pair marks finished and the higher bit marks
        /// success. Ids 1 to 8000 use bits 0 to 15999 across these 2000 bytes.
        /// </summary>
        public Byte[] bitSet = new Byte[BITSET_DATA_BYTE_NUMBER];

        /// <summary>
        /// init the data
        /// </summary>
        /// <param name="count">the count</param>
        /// <param name="bitSet">the finished data</param>
        public void InitData(UInt32 count, Byte[] bitSet)
        {
            // Stores the given array itself rather than a copy, so later changes on either side
            // are shared.
            taskCount = count;
            this.bitSet = bitSet;
        }

        /// <summary>
        /// Gets the position of the bit by task id
        /// </summary>
        /// <param name="taskID">the task id</param>
        /// <returns>the bit position</returns>
        private Int32 GetBitPosByTaskID(UInt32 taskID)
        {
            // Returns -1 when the global task manager is missing, even for an id in range.
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskMan != null)
            {
                Int32 id = (Int32)taskID;

                // Casting to Int32 makes ids above 2147483647 negative, and those, like ids
                // outside 1 to 8000, map to -1. Otherwise the pair starts at 2 * (id - 1). For
                // example, id 5 gives bit 8: finished in byte 1 bit 0 and success in byte 1 bit 1.
                if (id <= 0 || id > MAX_TASK_FINISHED_COUNT)
                {
                    return -1;
                }

                // all task are divide into fail and succeed 
                return (2 * (id - 1));
            }
            return -1;
        }

        /// <summary>
        /// Gets the bit value
        /// </summary>
        /// <param name="bitPos">the bit position</param>
        /// <returns>the bit value</returns>
        private bool GetBitValue(Int32 bitPos)
        {
            // Positions out of range read as false.
            if (bitPos < 0 || bitPos >= TASK_FINISHED_LIST_BIT_ORDER_BUF_SIZE)
            {
                return false;
            }

            // Bit n is in byte n / 8, at bit n % 8 counted from the least significant bit. For
            // example, bit 13 is in byte 1 with mask 0x20.
            int subIndex = bitPos / 8;
            int bitSubIdex = bitPos % 8;
            byte subValue = (byte)(0x1 << bitSubIdex);

            return ((bitSet[subIndex] & subValue) > 0 ? true : false);
        }

        /// <summary>
        /// Sets the bit value 
        /// </summary>
        /// <param name="bitPos">the bit position</param>
        /// <param name="value">the value</param>
        private void SetBitValue(Int32 bitPos, bool value)
        {
            if (bitPos < 0 || bitPos >= TASK_FINISHED_LIST_BIT_ORDER_BUF_SIZE)
            {
                return;
            }

            int subIndex = bitPos / 8;
            int bitSubIdex = bitPos % 8;
            byte subValue = (byte)(0x1 << bitSubIdex);

            if (value)
            {
                bitSet[subIndex] = (byte)(bitSet[subIndex] | subValue);
            }
            else
            {
                bitSet[subIndex] = (byte)(bitSet[subIndex] & (~subValue));
            }
        }

        /// <summary>
        /// Updates the task's finished state
        /// </summary>
        /// <param name="taskID">the task id</param>
        /// <param name="isSuccess">Whether finish state successfully</param>
        /// <returns>Whether update the finishe state</returns>
        public bool SetTaskFinish(UInt32 taskID, bool isSuccess)
        {
            // Marks the task finished and records the success bit. taskCount rises only when the
            // finished bit was not already set, so repeating the call with another outcome just
            // overwrites the success bit.
            Int32 bitPos = GetBitPosByTaskID(taskID);
            // The pair must fit: the finished bit can be at most 15998, so that its success bit at
            // 15999 stays in range.
            if (bitPos < 0 || bitPos > (TASK_FINISHED_LIST_BIT_ORDER_BUF_SIZE - 2))
            {
                return false;
            }
            
            if (!GetBitValue(bitPos))
            {
                taskCount ++;
            }

            SetBitValue(bitPos, true);
            SetBitValue((bitPos + 1), isSuccess);

            return true;
        }

        /// <summary>
        /// remove task state
        /// </summary>
        /// <param name="taskID">the task id</param>
        /// <returns>whether the state is removed</returns>
        public bool RemoveTask(UInt32 taskID)
        {
            // Clears both bits and decrements taskCount only when the finished bit was set. An id
            // that was never finished still returns true.
            Int32 bitPos = GetBitPosByTaskID(taskID);
            if (bitPos < 0)
            {
                return false;
            }
            if (GetBitValue(bitPos))
            {
                taskCount -- ;
            }

            SetBitValue(bitPos, false);
            SetBitValue((bitPos + 1), false);
            return true;
        }

        /// <summary>
        /// remove all task (no matter it is finished or not)
        /// </summary>
        public void RemoveAll()
        {
            // Replaces the bit array with a fresh zeroed one instead of clearing the old array, so
            // an array passed to InitData is no longer referenced.
            taskCount = 0;
            bitSet = null;
            bitSet = new byte[BITSET_DATA_BYTE_NUMBER];
        }

        /// <summary>
        /// Get the task state (not finished...)
        /// </summary>
        /// <param name="taskID">the task id</param>
        /// <returns>the task state</returns>
        public UETaskDef.EFinishState GetState(UInt32 taskID)
        {
            // No finished bit, or an invalid id, gives FS_NOT_FINISHED.
            Int32 bitPos = GetBitPosByTaskID(taskID);
            if (bitPos < 0 || !GetBitValue(bitPos))
            {
                return EFinishState.FS_NOT_FINISHED;
            }
            else
            {
                // The success bit then selects FS_FINISH_SUCCESS or FS_FINISH_FAIL.
                return GetBitValue(bitPos + 1) ? EFinishState.FS_FINISH_SUCCESS : EFinishState.FS_FINISH_FAIL;
            }
        }
    };
    
    /// <summary>
    /// the task finish entry
    /// </summary>
    public class TaskFinishCounterEntry
    {
        /// <summary>
        /// The map functions set groupID to the dictionary key of the entry.
        /// </summary>
        public UInt32 groupID = 0;
        public UInt32 timeStampDeliver = 0;
        public UInt32 timeStampComplete = 0;
        public UInt32 finishCount = 0;
        public UInt32 updateTime = 0;

        public void IncFinishCount(UInt16 value = 1)
        {
            // (uint)(-1 - value) equals uint.MaxValue - value, the largest count that can still
            // take value without wrapping. For example, with value 1 any count below 4294967294 is
            // incremented, and a count at or above it is set to uint.MaxValue.
            if ((uint)(-1 - value) > finishCount)
            {
                finishCount += value;
            }
            else // to prevent overflow
            {
                finishCount = uint.MaxValue;
            }
        }
    }

    /// <summary>
    /// the task counter map (data synchronized with server finish list
    /// </summary>
    public class TaskFinishCounterMap
    {
        public const Int32 VERSION_MAGIC = 992;

        /// <summary>
        /// This capacity limit is shared by IsFull, IsValid and AddEntry.
        /// </summary>
        public const Int32 TASK_FINISH_TIME_MAX_LEN = 1700;

        private Dictionary<uint, TaskFinishCounterEntry> innerData = new Dictionary<uint, TaskFinishCounterEntry>();

        /// <summary>
        /// whether the map is full
        /// </summary>
        /// <returns></returns>
        public bool IsFull()
        {
            // The map is full at 1700 entries; at exactly 1700, IsFull and IsValid both return
            // true.
            return innerData.Count >= TASK_FINISH_TIME_MAX_LEN;
        }

        /// <summary>
        /// whether the data is valid
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return innerData.Count <= TASK_FINISH_TIME_MAX_LEN;
        }

        /// <summary>
        /// remove data from tast counter map
        /// </summary>
        /// <param name="id"></param>
        public void Remove(UInt32 id)
        {
            // Removing an absent id does nothing.
            if (innerData.ContainsKey(id))
            {
                innerData.Remove(id);
            }
        }

        /// <summary>
        /// remove all (for debug)
        /// </summary>
        public void RemoveAll()
        {
            innerData.Clear();
        }

        /// <summary>
        /// search for taskcounter entry
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TaskFinishCounterEntry Search(UInt32 id)
        {
            // Returns null when the id is absent, so callers must check.
            if (innerData.ContainsKey(id))
            {
                return innerData[id];
            }
            return null;
        }

        /// <summary>
        /// Search the taskcounter entry, or create new entry
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TaskFinishCounterEntry SearchOrCreate(UInt32 id)
        {
            // Creates an entry with update time 0 when the id is missing. When the map is full,
            // AddEntry returns null and so does this method.
            TaskFinishCounterEntry result = Search(id);
            if (result == null)
            {
                result = AddEntry(id, 0);
            }
            return result;
        }

        /// <summary>
        /// Add the record time when deliver the task
        /// </summary>
        /// <param name="id">the task id</param>
        /// <param name="time">the time stamp</param>
        public void AddDeliverTime(UInt32 id, UInt32 time)
        {
            // Returns early when the map is full, even if the id already has an entry.
            // AddOrUpdateDeliverTime avoids this by updating an existing entry first.
            if (IsFull())
            {
                return;
            }
            else
            {
                // An existing entry has its finish count and update time reset to 0 along with the
                // new deliver time.
                TaskFinishCounterEntry entry = SearchOrCreate(id);
                entry.groupID = id;
                entry.timeStampDeliver = time;
                entry.finishCount = 0;
                entry.updateTime = 0;
            }
        }

        /// <summary>
        /// add or update the deliver time
        /// </summary>
        /// <param name="id">the task id</param>
        /// <param name="time">the time stamp</param>
        public void AddOrUpdateDeliverTime(UInt32 id, UInt32 time)
        {
            // An existing entry gets only a new deliver time and keeps its finish count. A new id
            // goes through AddDeliverTime and starts from zero.
            TaskFinishCounterEntry entry = Search(id);
            if(entry != null)
            {
                entry.timeStampDeliver = time;
            }
            else
            {
                AddDeliverTime(id, time);
            }
        }

        /// <summary>
        /// add new entry
        /// </summary>
        /// <param name="id">the task id</param>
        /// <param name="nextUpdateTime">the next update time of the entry</param>
        public TaskFinishCounterEntry AddEntry(UInt32 id, UInt32 nextUpdateTime)
        {
            // Returns null when the map is full, without adding anything.
            if (IsFull())
            {
                return null;
            }

            TaskFinishCounterEntry entry = new TaskFinishCounterEntry();
            entry.groupID = id; 
            entry.timeStampDeliver = 0;
            entry.finishCount = 0;
            entry.updateTime = nextUpdateTime;

            // Dictionary.Add throws on a duplicate key; SearchOrCreate calls this only after
            // Search has found nothing.
            innerData.Add(id, entry); 
            
            return entry;
        }
    };

    /// <summary>
    /// the record of the finish state of the bounty task
    /// </summary>
    public class BountyFinishState
    {
        /// <summary>
        /// A plain record filled by ActiveTaskList.AddBountyFinishData and looked up there by
        /// taskID.
        /// </summary>
        public UInt32 taskID;
        public UInt32 subTargetIndex;
        public UInt32 quality;
    };
};
