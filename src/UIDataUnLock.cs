/*
 * Holds one unlock row read in column order after the id; errorTip resolves from a text ID and the
 * other strings stay raw.
 */
using System;
using UnityEngine;
using BelraVex;

public class UIDataUnLock : UIDataBase
{
    public string name;
    public int    limitId;
    public string dlgName;
    public string btnPath;
    public string errorTip;
    public int    lockType;

    public string GetFullName()
    {
        return "dlgName = " + dlgName + ", btnPath = " + btnPath;
    }

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        limitId = ReadInt();
        dlgName = ReadString();
        btnPath = ReadString();
        // Every ampersand in btnPath becomes a slash, so a cell "a&b" yields "a/b".
        if (!string.IsNullOrEmpty(btnPath))
        {
            btnPath = btnPath.Replace("&", "/");
        }
        errorTip = ReadStringByID();

        lockType = ReadInt();

        return true;
    }
}
