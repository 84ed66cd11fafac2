/// <summary>
/// Carries one activity record: display texts, an unlock level, a main task, ten numbered related
/// tasks, paths and tips, two dungeon id and level pairs, nine prizes, a priority and
/// wipeoutVipLevel. ReadData fills them in one fixed sequence after the base part.
/// </summary>
public class UIDataActivityInfo : UIDataBase
{
    public string name;
    public int level;//解锁等级
    public int openType;//开启方式是后台还是前端控制

    public string mainTaskID;
    public string mainTaskDes;
    public string mainTaskDes1;

    public string relateTaskID1;
    public string relateTaskID2;
    public string relateTaskID3;
    public string relateTaskID4;
    public string relateTaskID5;
    public string relateTaskID6;
    public string relateTaskID7;
    public string relateTaskID8;
    public string relateTaskID9;
    public string relateTaskID10;
    public string path1;
    public string path2;
    public string path3;
    public string path4;
    public string path5;
    public string path6;
    public string path7;
    public string path8;
    public string path9;
    public string path10;
    public string tips1;
    public string tips2;
    public string tips3;
    public string tips4;
    public string tips5;
    public string tips6;
    public string tips7;
    public string tips8;
    public string tips9;
    public string tips10;

    public uint dungeonSingleID;//dungeon_id
    public uint dungeonSingleLevel;

    public uint dungeonTeamID;
    public uint dungeonTeamLevel;

    public uint prize1; 
    public uint prize2; 
    public uint prize3; 
    public uint prize4; 
    public uint prize5; 
    public uint prize6; 
    public uint prize7; 
    public uint prize8; 
    public uint prize9;

    public uint priority;

    public uint wipeoutVipLevel; //碾压vip等级；

    protected override bool ReadData()
    {
        // Each Read call below takes the next value in turn, so the order of these lines must
        // match the record layout; moving or dropping one shifts every later field.
        base.ReadData();

        // name and the description and tip fields go through ReadStringByID, while task ids and
        // paths use ReadString.
        name = ReadStringByID();
        level = ReadInt();
        openType = ReadInt();

        mainTaskID = ReadString();
        mainTaskDes = ReadStringByID();
        mainTaskDes1 = ReadStringByID();

        // The ten related task ids, then the ten paths, then the ten tips are read as three
        // separate blocks rather than one group per index, so relateTaskID3, path3 and tips3 sit
        // ten values apart in the record.
        relateTaskID1 = ReadString();
        relateTaskID2 = ReadString();
        relateTaskID3 = ReadString();
        relateTaskID4 = ReadString();
        relateTaskID5 = ReadString();
        relateTaskID6 = ReadString();
        relateTaskID7 = ReadString();
        relateTaskID8 = ReadString();
        relateTaskID9 = ReadString();
        relateTaskID10 = ReadString();
        path1 = ReadString();
        path2 = ReadString();
        path3 = ReadString();
        path4 = ReadString();
        path5 = ReadString();
        path6 = ReadString();
        path7 = ReadString();
        path8 = ReadString();
        path9 = ReadString();
        path10 = ReadString();
        tips1 = ReadStringByID();
        tips2 = ReadStringByID();
        tips3 = ReadStringByID();
        tips4 = ReadStringByID();
        tips5 = ReadStringByID();
        tips6 = ReadStringByID();
        tips7 = ReadStringByID();
        tips8 = ReadStringByID();
        tips9 = ReadStringByID();
        tips10 = ReadStringByID();

        // Dungeon ids, levels, prizes and the last two fields are all read as unsigned values with
        // ReadUInt.
        dungeonSingleID = ReadUInt();
        dungeonSingleLevel = ReadUInt();

        dungeonTeamID = ReadUInt();
        dungeonTeamLevel = ReadUInt();

        prize1 = ReadUInt();
        prize2 = ReadUInt();
        prize3 = ReadUInt();
        prize4 = ReadUInt();
        prize5 = ReadUInt();
        prize6 = ReadUInt();
        prize7 = ReadUInt();
        prize8 = ReadUInt();
        prize9 = ReadUInt();


        // priority and wipeoutVipLevel are the last two values of the record.
        priority = ReadUInt();
        wipeoutVipLevel = ReadUInt();

        return true;
    }
}
