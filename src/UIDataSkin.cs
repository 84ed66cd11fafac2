/*
 * Holds one skin row: a name from its text ID plus unsigned tid and level, each 0 when blank.
 */
using UnityEngine;
using BelraVex;

public class UIDataSkin : UIDataBase
{
    public string name;
    public uint tid;
    public uint level;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        tid = ReadUInt();
        level = ReadUInt();

        return true;
    }
}
