/*
 * Holds one servant shape row: a name from its text ID and an unsigned tid.
 */
using UnityEngine;
using BelraVex;

public class UIDataServantShape : UIDataBase
{
    public string name;
    public uint tid;

    protected override bool ReadData()
    {
        base.ReadData();
        name = ReadStringByID();
        tid = ReadUInt();
        return true;
    }
}
