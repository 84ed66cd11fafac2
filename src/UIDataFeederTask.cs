/*
 * Carries only task_id, read as a single integer after the base part.
 */
using UnityEngine;

public class UIDataFeederTask : UIDataBase
{
    public int task_id;

    protected override bool ReadData()
    {
        base.ReadData();

        task_id = ReadInt();

        return true;
    }
}
