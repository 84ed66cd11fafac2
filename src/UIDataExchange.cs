/*
 * Stores one exchange entry: a name, shop_tid, an icon, token_type, token_id, limitTaskId, taskPos
 * and taskErro. Only name and taskErro are read through ReadStringByID.
 */
using UnityEngine;

public class UIDataExchange : UIDataBase
{
    public string name;
    public int shop_tid;
    public string icon;
    public int token_type;
    public int token_id;
    public int limitTaskId;
    public string taskPos;
    public string taskErro;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        shop_tid = ReadInt();
        icon = ReadString();
        token_type = ReadInt();
        token_id = ReadInt();
        limitTaskId = ReadInt();
        taskPos = ReadString();
        taskErro = ReadStringByID();

        return true;
    }
}
