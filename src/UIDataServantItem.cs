/*
 * Holds one servant item row; name and desc resolve through text IDs, and a blank yOffset reads as
 * -1 because ReadFloat defaults to -1.
 */
using UnityEngine;
using BelraVex;

public class UIDataServantItem : UIDataBase
{
    public string name;
    public uint tid;
    public string desc;
    public float yOffset;

    protected override bool ReadData()
    {
        base.ReadData();
        name = ReadStringByID();
        tid = ReadUInt();
        desc = ReadStringByID();
        yOffset = ReadFloat();

        return true;
    }
}
