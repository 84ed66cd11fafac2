/*
 * Loads the task template table from a binary asset and two localized text tables, then answers
 * lookups on them. LoadData first loads name and description text through LoadTextData. It then
 * reads a header and four counted sections in a fixed order, building the task map, the region and
 * zone trigger indexes, two index-keyed target pools and a two-way map between task IDs and group
 * order IDs. The getters only read these maps, so they return null, -1 or false until LoadData has
 * filled them. Name and description lookups can put a live completion counter into the text
 * through ParseTaskText.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using BelraVex;
using UETask = UETaskDef.UETask;
using ETaskCondition = UETaskDef.ETaskCondition;

public class UETaskMan
{
    /// <summary>
    /// Placeholder token searched for in name and description text; ParseTaskText replaces it with
    /// a "next/max" counter.
    /// </summary>
    private const string finishedCount = "$finishedCount";

    public uint version
    {
        get;
        set;
    }

    public uint dataVersion
    {
        get;
        set;
    }

    /// <summary>
    /// Task templates keyed by taskId; when an ID is repeated, the first record read for it wins.
    /// </summary>
    private Dictionary<uint, UETask> _taskData = new Dictionary<uint, UETask>(); 
    /// <summary>
    /// Bounty and treasure target pools are keyed by their position in their file section (0, 1, 2,
    /// ...), which is the index GetTaskTargetTemp passes for bounty and treasure tasks.
    /// </summary>
    private Dictionary<int, UETask.TaskTarget> _bountyTargetDic = new Dictionary<int,UETask.TaskTarget>();
    private Dictionary<int, UETask.TaskTarget> _treasureTargetDic = new Dictionary<int, UETask.TaskTarget>();
    /// <summary>
    /// Two-way group mapping: each task ID keeps one group order ID, and each group order ID
    /// collects every task ID listed with it, in file order.
    /// </summary>
    private Dictionary<uint, int> _taskIDGroupOrderIDMap = new Dictionary<uint, int>();
    private Dictionary<int, List<uint>> _groupOrderIDTaskIDMap = new Dictionary<int, List<uint>>();

    private IDStringMap _taskDesText = new IDStringMap();
    private IDStringMap _taskNameText = new IDStringMap();

    /// <summary>
    /// Maps a region ID to the manually triggered tasks whose open-region delivery condition names
    /// it; a task is added once for each time the region is listed.
    /// </summary>
    private Dictionary<uint, List<uint>> _regionRequestTaskData = new Dictionary<uint, List<uint>>();
    /// <summary>
    /// Maps a zone to the single manually triggered task whose open-zone delivery condition names
    /// it.
    /// </summary>
    public Dictionary<UETask.MapZone, uint> _zoneRequestTaskData = new Dictionary<UETask.MapZone, uint>();

    /// <summary>
    /// Returns true only when the text tables load, the version matches and every byte of the task
    /// asset is consumed. Any exception while reading, such as running past the end of the data, is
    /// logged by its type and gives false.
    /// </summary>
    public bool LoadData(string folder)
    {
        if (!LoadTextData(folder))
        {
            return false;
        }

        try
        {
            string taskPath = folder + "&tasks";
             TextAsset taskData = BelraVex.BelraVexRoot.ResMgr.GetAsset(taskPath) as TextAsset;
            if (taskData == null)
            {
                return false;
            }

            using (MemoryStream __ms = new MemoryStream(taskData.bytes))
            using (BinaryReader reader = new BinaryReader(__ms))
            {
            // The version is stored before it is checked, so version keeps a rejected value. A
            // mismatch returns before any table is cleared, which leaves earlier data in place.
            version = reader.ReadUInt32();
            if (version != 101u)
            {
                return false;
            }

            dataVersion = reader.ReadUInt32();
      
            // read data
            _taskData.Clear();
            _regionRequestTaskData.Clear();
            _zoneRequestTaskData.Clear();
            _bountyTargetDic.Clear();
            _treasureTargetDic.Clear();
            _taskIDGroupOrderIDMap.Clear();
            _groupOrderIDTaskIDMap.Clear();
            // Header counts for the four sections that follow, which must be read in this order:
            // tasks, bounty targets, treasure targets, then task-to-group pairs.
            Int32 taskCount = reader.ReadInt32();
            Int32 bountyTargetCount = reader.ReadInt32();
            Int32 treasureTargetCount = reader.ReadInt32();
            Int32 taskIDGroupOrderIDCount = reader.ReadInt32();

            for (Int32 taskIndex = 0; taskIndex < taskCount; ++taskIndex)
            {
                UETask item = new UETask();
                // ReadData consumes the record even when its ID turns out to be a duplicate, so
                // the stream stays aligned for the next record.
                item.ReadData(reader);

                if (!_taskData.ContainsKey(item.taskId))
                {
                    _taskData.Add(item.taskId, item);

                    //缓存 regionTask 到 task的映射
                    if (item.clientTrigManually == true)
                    {
                        // Only manually triggered tasks are indexed. Each open-region condition
                        // files the task under every region ID it lists, bounded by regionNum; for
                        // example, regionIDS {3, 7} with regionNum 2 adds the task under 3 and
                        // under 7.
                        int regionReqConNum = item.taskDeliverConds.Count;
                        for (int i = 0; i < regionReqConNum; ++i)
                        {
                            // For open-zone conditions, Dictionary.Add throws when the zone is
                            // already mapped, and the outer catch turns that into a false return.
                            UETask.TaskCond tempCond = item.taskDeliverConds[i];
                            if (tempCond.deliverCondType == ETaskCondition.enumTCOpenRegion && tempCond.worldParam != null)
                            {
                                for (int j = 0; j < tempCond.worldParam.regionNum; ++j)
                                {
                                    UInt32 regionId = tempCond.worldParam.regionIDS[j];
                                    if (_regionRequestTaskData.ContainsKey(regionId))
                                    {
                                        _regionRequestTaskData[regionId].Add(item.taskId);
                                    }
                                    else
                                    {
                                        List<UInt32> regionTasks = new List<UInt32>();
                                        regionTasks.Add(item.taskId);                                        
                                        _regionRequestTaskData[regionId] = regionTasks;
                                    }
                                }
                            }
                            else if (tempCond.deliverCondType == ETaskCondition.enumTCOpenZone && tempCond.zoneParam != null)
                            {
                                //同一个区域只支持1个任务
                                _zoneRequestTaskData.Add(tempCond.zoneParam.zone, item.taskId);
                            }
                        }
                    }
                }
                else
                {
                    // A duplicate task ID is logged and skipped, and loading goes on with the next
                    // record.
                    UELogMan.LogError("task temp has 2 tasks with the same id! id = " + item.taskId, LoggerFile.LF_DEFAULT);
                }
            }

            for (Int32 bountyTargetIndex = 0; bountyTargetIndex < bountyTargetCount; ++bountyTargetIndex)
            {
                UETask.TaskTarget item = new UETask.TaskTarget();
                item.ReadData(reader);
                // Keys are the loop index, so bounty target i is the i-th record of this section;
                // the same holds for the treasure section below.
                _bountyTargetDic.Add(bountyTargetIndex, item);
            }

            for ( Int32 treasureTargetIndex = 0; treasureTargetIndex < treasureTargetCount; ++treasureTargetIndex)
            {
                UETask.TaskTarget item = new UETask.TaskTarget();
                item.ReadData(reader);
                _treasureTargetDic.Add(treasureTargetIndex, item);
            }

            for (Int32 taskIndex = 0; taskIndex < taskIDGroupOrderIDCount; ++taskIndex)
            {
                // Each pair is a uint task ID followed by an int group order ID.
                uint taskID = reader.ReadUInt32();
                int groupOrderID = reader.ReadInt32();
                // For a repeated task ID the first group order ID is kept, but the ID is still
                // appended to that group's list below.
                if (!_taskIDGroupOrderIDMap.ContainsKey(taskID))
                {
                    _taskIDGroupOrderIDMap.Add(taskID, groupOrderID);
                }
                else
                {
                    UELogMan.LogError("task pos order id has 2 tasks with the same id! id = " + taskID, LoggerFile.LF_DEFAULT);
                }

                if (!_groupOrderIDTaskIDMap.ContainsKey(groupOrderID))
                {
                    List<uint> tasks = new List<uint>();
                    tasks.Add(taskID);
                    _groupOrderIDTaskIDMap.Add(groupOrderID, tasks);
                }
                else
                {
                    _groupOrderIDTaskIDMap[groupOrderID].Add(taskID);
                }
            }

            // Leftover bytes mean the counts and the data disagree, so the load is rejected even
            // though every section parsed.
            if (__ms.Position != __ms.Length)
            {
                UELogMan.LogError("UETask data load error!, more data needed to be read!", LoggerFile.LF_DEFAULT);
                return false;
            }

            __ms.Close();
            reader.Close();
            }

            // Releases the asset once its bytes have been parsed.
            BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(taskPath,true);
        }
        catch (Exception e)
        {
            UELogMan.LogError(string.Format("UETask data load error!, data read error ({0})", e.GetType()), LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Loads descriptions first, then names, from language-specific paths. The first failure is
    /// logged and returns false, so a missing description file leaves the names unloaded.
    /// </summary>
    public bool LoadTextData(string folder)
    {
        //task des
        string filePath = UELanguage.Get().GetLocalizeFilePath(folder + "&task_text");
        if (!_taskDesText.LoadData(filePath, IDStringMap.StringFormat.UNICODE))
        {
            UELogMan.LogError("file load error! path=" + filePath, LoggerFile.LF_DEFAULT);
            return false;
        }

        //task name
        filePath = UELanguage.Get().GetLocalizeFilePath(folder + "&task_name");
        if (!_taskNameText.LoadData(filePath, IDStringMap.StringFormat.UNICODE))
        {
            UELogMan.LogError("file load error! path=" + filePath, LoggerFile.LF_DEFAULT);
            return false;
        }
        

        return true;
    }

    /// <summary>
    /// Returns null for an unknown ID, because TryGetValue leaves the out value at its default.
    /// </summary>
    public UETask GetTaskTempByID(uint taskTID)
    {
        UETask temp;
        _taskData.TryGetValue(taskTID, out temp);

        return temp;
    }

	/// <summary>
	/// Returns null for an unknown task. Otherwise it looks up the template's text ID and fills in
	/// the counter token for this task; GetTaskDesc does the same for descriptions.
	/// </summary>
	public string GetTaskName( uint taskTID )
	{
		UETask task = GetTaskTempByID(taskTID);
		if ( task != null )
			return GetTaskNameStringByID(task.taskName,task.taskId);
		else return null;
	}

	public string GetTaskDesc( uint taskTID )
	{
		UETask task = GetTaskTempByID(taskTID);
        if (task != null)
            return GetTaskDesStringByID(task.taskDesc, task.taskId);
		else 
			return null;
	}
	
	/// <summary>
	/// For bounty and treasure tasks the index selects from the shared pools filled by LoadData.
	/// For any other task it selects from the task's own target list and returns null when the
	/// index is past its end.
	/// </summary>
	public UETask.TaskTarget GetTaskTargetTemp( uint taskTID,int index )
	{
		UETask task = GetTaskTempByID(taskTID);
		if ( task != null )
		{
			if ( task.IsBounty() )
				return GetBountyTarget(index); 
			else if ( task.IsTreature() )
				return GetTreasureTarget(index); 
			else 
				return ( task.taskTargets.Count > index ? task.taskTargets[index] : null );
		}
		
		return null;
	}
	
	/// <summary>
	/// A taskTid of 0, the default, returns the raw text with no counter substitution.
	/// </summary>
	public string GetTaskDesStringByID(uint textID, uint taskTid = 0)
	{
        if (taskTid > 0)
        {
            return ParseTaskText(_taskDesText.GetStringByID(textID), taskTid);
        }
        return _taskDesText.GetStringByID(textID);
	}
	
    
	public string GetTaskNameStringByID(uint textID,uint taskTid)
	{
        if (taskTid > 0)
        {
            return ParseTaskText(_taskNameText.GetStringByID(textID), taskTid);
        }
        return _taskNameText.GetStringByID(textID);
	}
	
    /// <summary>
    /// Replaces the counter token with "next attempt/max" from the host's completion count, capped
    /// at max. With maxFinishCount 5, 2 completions give "3/5" and 5 completions give "5/5". Text
    /// without the token, an unknown task or a missing host task manager returns the text
    /// unchanged.
    /// </summary>
    private string ParseTaskText(string oldString, uint taskTid)
    {
        if (taskTid > 0)
        {
            if (!string.IsNullOrEmpty(oldString) && oldString.Contains(finishedCount))
            {
                UETask task = GetTaskTempByID(taskTid);

                var taskMan = UEGlobal.GetHostTaskMan();

                if (taskMan != null && task != null)
                {
                    int taskComp = taskMan.GetTaskCompleteCount(taskTid);
                    if (taskMan.GetTaskCompleteCount(taskTid) + 1 > task.maxFinishCount)
                    {
                        string replaceString = task.maxFinishCount.ToString().ToString() + "/" + task.maxFinishCount.ToString();
                        return oldString.Replace(finishedCount, replaceString);
                    }
                    else
                    {
                        string replaceString = (taskMan.GetTaskCompleteCount(taskTid) + 1).ToString() + "/" + task.maxFinishCount.ToString();
                        return oldString.Replace(finishedCount, replaceString);
                    }
                }
            }
            return oldString;
        }
        return oldString;
    }
    
    /// <summary>
    /// Returns -1 when the task has no group order entry.
    /// </summary>
    public int GetGroupOrderIDByTaskID(uint taskID)
    {
        int orderID = -1;
        if (_taskIDGroupOrderIDMap.TryGetValue(taskID, out orderID))
        {
            return orderID;
        }

        return -1;
    }

    /// <summary>
    /// Returns the stored list itself, or null, so a caller that changes the list also changes the
    /// map.
    /// </summary>
    public List<uint> GetTaskIDListByGroupOrderID(int groupOrderID)
    {
        List<uint> taskIDList = null;
        _groupOrderIDTaskIDMap.TryGetValue(groupOrderID, out taskIDList);
        return taskIDList;
    }

	public UETask.TaskTarget GetBountyTarget( int index )
    {
        if (_bountyTargetDic.ContainsKey(index))
        {
            return _bountyTargetDic[index];
        }
        return null;
    }

    public UETask.TaskTarget GetTreasureTarget( int index )
    {
        if (_treasureTargetDic.ContainsKey(index))
        {
            return _treasureTargetDic[index];
        }
        return null;
    }

    /// <summary>
    /// True only when the group holds exactly one task and that task is an achievement;
    /// achievementID is written only in that case.
    /// </summary>
    public bool IsGroupIDPointToAchievementTask(int groupID, ref uint achievementID)
    {
        List<uint> tasks = GetTaskIDListByGroupOrderID(groupID);
        if (tasks == null)
        {
            return false;
        }

        if (tasks.Count != 1)
        {
            return false;
        }

        UETask task = GetTaskTempByID(tasks[0]);
        if (task == null)
        {
            return false;
        }

        if (task.IsAchievement())
        {
            achievementID = tasks[0];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the stored list of tasks triggered by opening the region, or null when there are
    /// none.
    /// </summary>
    public List<uint> GetRegionRequestTask(uint regionId)
    {
        if (_regionRequestTaskData != null)
        {
            if (_regionRequestTaskData.ContainsKey(regionId))
                return _regionRequestTaskData[regionId];
        }
            
        return null;
    }

}
#pragma warning restore 1591
