/*
 * Holds one compose row: a name resolved from its text ID, a level, then five raw equipment
 * strings, read in column order after the id.
 */
using UnityEngine;
using BelraVex;

public class UIDataCompose : UIDataBase
{
    public string name;
    public int lv;
    public string warriorEquips;
    public string demonEquips;
    public string mageEquips;
    public string dangerEquips;
    public string archerEquips;

    protected override bool ReadData()
    {
        base.ReadData();
        name = ReadStringByID();
        lv = ReadInt();
        warriorEquips = ReadString();
        demonEquips = ReadString();
        mageEquips = ReadString();
        dangerEquips = ReadString();
        archerEquips = ReadString();
        return true;
    }
}
