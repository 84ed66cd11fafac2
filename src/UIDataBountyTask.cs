/*
 * Holds one bounty task row: a raw name and a task ID, read after the id.
 */
using UnityEngine;
using BelraVex;

public class UIDataBountyTask : UIDataBase
{
    public string name;
    public int taskID;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        taskID = ReadInt();

        return true;
    }
}
