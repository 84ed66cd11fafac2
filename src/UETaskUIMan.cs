/*
 * Builds the display rows for the daily or weekly task panel from UI config data, the host's
 * active task state and the task templates. RefreshData picks at most one active task per daily
 * config row. It turns each into a DailyTaskParam with up to two rewards and a state, then orders
 * the output so claimable tasks come before unfinished ones and finished tasks are left out.
 * GetTypeByTaskId reads the period type of a task from the same UI data.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;

using UnityEngine;

public class UETaskUIMan
{
    /// <summary>
    /// One display row; state is 0 for in progress, 1 for reward ready and 2 for finished, as set
    /// by RefreshData.
    /// </summary>
    public class DailyTaskParam
    {
        public UIDataDailyTask data;
        public UInt32 maxScore;
        public UInt32 curScore;
        public string name;
        public string des;
        public AwardType awardType1;
        public Int64 awardCount1;
        public Int64 awardID1;
        public AwardType awardType2;
        public Int64 awardCount2;
        public Int64 awardID2;      
    public int state;
 
       /// <summary>
       /// Fills the first free reward slot, checking slot 1 and then slot 2; once both hold a type
       /// other than None, later calls are ignored. itemID defaults to -1 for rewards that are not
       /// items.
       /// </summary>
       public void SetAwardValue(AwardType type, Int64 count, Int64 itemID = -1)
        {
            if (awardType1 == AwardType.None)
            {
                awardType1 = type;
                awardCount1 = count;
                awardID1 = itemID;
            }
            else if (awardType2 == AwardType.None)
            {
                awardType2 = type;
                awardCount2 = count;
                awardID2 = itemID;
            }
        }
    };

    public enum TASK_DATELY_TYPE
    {
        ERROR = -1,
        Daily = 0,
        Weekly = 1,
        ALL = 2,
    }

    /// <summary>
    /// Scans the daily task UI list in order. The first row with the ID gives its task_type cast to
    /// the enum without a range check, and no match gives ERROR.
    /// </summary>
    public TASK_DATELY_TYPE GetTypeByTaskId(uint taskID)
    {
        List<UIDataDailyTask> list = UIDataUtil.GetLstDailyTask();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].taskID == taskID)
                return (TASK_DATELY_TYPE)list[i].task_type;
        }
        return TASK_DATELY_TYPE.ERROR;
    }

    public enum DailyTaskHelpType
    {
        OPEN_UI = 0,
        NAV = 1,
        NONE = 2
    };

    /// <summary>
    /// Fills both caller-owned lists. If any data source is missing it returns before clearing
    /// them, so they keep their previous rows.
    /// </summary>
    public void RefreshData(List<DailyTaskParam> _innerData, List<DailyTaskParam> notFinishedList, TASK_DATELY_TYPE dateType) 
    {
        Dictionary<int, UIDataBase> dataDic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.DailyTask);
        List<UIDataDailyTaskConf> lstDailyConf = UIDataUtil.GetLstDailyTaskConf();

        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UETaskMan taskTempMan = UEGlobal.GetTaskMan();

        if (taskMan == null || taskTempMan == null || dataDic == null || lstDailyConf == null)
        {
            return;
        }

        List<UIDataDailyTask> activeTask = new List<UIDataDailyTask>();
        for (int i = 0; i < lstDailyConf.Count; i++)
        {
            // Each config row lists candidate IDs separated by commas. The first one that parses,
            // exists in the daily task data, matches dateType and is active for the host is
            // chosen, and the rest are skipped; for example, "12,15" with only 15 active picks 15.
            string[] idList = lstDailyConf[i].idList.Split(',');
            if (idList == null)
                continue;
            UIDataDailyTask temp = null;
            for (int j = 0; j < idList.Length; ++j)
            {
                Int32 taskId;
                if (Int32.TryParse(idList[j], out taskId)) 
                {
                    UIDataBase taskDB = null;
                    if (dataDic.TryGetValue(taskId, out taskDB))
                    {
                        if (taskDB != null)
                        {

                            UIDataDailyTask taskDaily = taskDB as UIDataDailyTask;
                            if (taskDaily != null && taskDaily.task_type == (int)dateType)
                            {
                                UETaskDef.ActiveTask activeTaskTmp = taskMan.GetActiveTaskByID((UInt32)(taskDaily.taskID));
                                if (activeTaskTmp != null)
                                {
                                    temp = taskDaily;
                                    break;
                                }
                            }
                        }
                    }
                    
                }
                
            }
            // A config row with no active candidate adds nothing.
            if (temp != null)
            {
                activeTask.Add(temp);
            }
        }
        _innerData.Clear();
        notFinishedList.Clear();
        int finishCount = 0;
        for (int i = 0; i < activeTask.Count; i++)
        {
            UInt32 taskTempId =  (UInt32)activeTask[i].taskID;
            bool isFinished = taskMan.IsTaskComplete(taskTempId, 1);
            UETaskDef.UETask taskTemp = taskTempMan.GetTaskTempByID(taskTempId);
            // Rows whose task has no template are dropped.
            if (taskTemp == null)
            {
                continue;
            }
            DailyTaskParam taskParam = new DailyTaskParam();
            taskParam.data = activeTask[i];
            taskParam.maxScore = taskTemp.targetTotalScore;
            taskParam.name = taskTempMan.GetTaskNameStringByID(taskTemp.taskName, taskTemp.taskId);
            taskParam.des = activeTask[i].des;
            // Rewards are offered in a fixed order (bind cash, exp, vitality, money, item), and
            // only the first two positive ones fit in the row.
            Int64 rmbBindIntegration1 = taskTemp.GetDiamondAwardPoint();
            if (rmbBindIntegration1 > 0)
            {
                taskParam.SetAwardValue(AwardType.BindCash, rmbBindIntegration1);
            }
            Int64 exp1 = taskTemp.GetExpAwardPoint();
            if (exp1 > 0)
            {
                taskParam.SetAwardValue(AwardType.Exp, exp1);
            }
            Int64 soul1 = taskTemp.GetVitalityAwardPoint();
            if (soul1 > 0)
            {
                taskParam.SetAwardValue(AwardType.Vitality, soul1);
            }
            Int64 gold1 = taskTemp.GetGoldAwardPoint();
            if (gold1 > 0)
            {
                taskParam.SetAwardValue(AwardType.Money, gold1);
            }
            UInt32 itemAwardNum = 1;
            // itemAwardNum is passed by ref, so the count shown is whatever the call leaves there,
            // or 1 if it is left untouched.
            Int64 item1 = taskTemp.GetFirstItemAwardID(UEGlobal.GetHostPlayer().Profession, ref itemAwardNum, 0);
            if (item1 > 0)
            {
                taskParam.SetAwardValue(AwardType.Item, itemAwardNum, item1);
            }
            taskParam.state = 0;
            // An unfinished task whose award can be claimed shows a full score and state 1.
            // Otherwise it shows its current score, or 0 when there is no active record.
            if (!isFinished) 
            {
                UETaskDef.ActiveTask activeTaskData = taskMan.GetActiveTaskByID(taskTempId);
                if (activeTaskData != null)
                {
                    taskParam.curScore = activeTaskData.GetCurrentScore();
                    if (taskMan.CanGetTaskAward(taskTempId))
                    {
                        taskParam.state = 1;
                        taskParam.curScore = taskParam.maxScore;
                    }
                }
            }
            else
            {
                // Finished tasks show a full score and, when one is set, the finished name in
                // place of the template name.
                taskParam.curScore = taskParam.maxScore;
                if (!string.IsNullOrEmpty(activeTask[i].finished_name))
                {
                    taskParam.name = activeTask[i].finished_name;
                }
                taskParam.state = 2;
            }
            // State 1 rows go straight into _innerData, state 0 rows wait in notFinishedList, and
            // finished rows are only counted.
            switch (taskParam.state)
            {
                case 0:
                    notFinishedList.Add(taskParam);
                    break;
                case 1:
                    _innerData.Add(taskParam);
                    break;
                case 2:
                    finishCount++;
                    break;
            }
           
        }
        // Appending afterwards puts claimable rows first; for example, states [0,1,2,1] end up as
        // [1,1,0].
        _innerData.AddRange(notFinishedList);
    }
}
#pragma warning restore 1591
