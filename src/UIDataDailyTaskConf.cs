/*
 * Holds one daily task configuration row: a name and an ID list, both kept as raw cell text.
 */
using UnityEngine;
using BelraVex;

public class UIDataDailyTaskConf: UIDataBase
{
    public string name;		// 日常任务名
    public string idList;	// 任务id列表,一级任务需在此列出包含的下级任务

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        idList = ReadString();

        return true;
    }
}
