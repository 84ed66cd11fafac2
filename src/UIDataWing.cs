/// <summary>
/// Stores one wing: name through ReadStringByID, unsigned tid, float scale and yOffset, then desc
/// and level, both kept as strings from ReadString.
/// </summary>
public class UIDataWing : UIDataBase
{
    public string name;
    public uint tid;
    public float scale;
    public float yOffset;
    public string desc;
    public string level;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        tid = ReadUInt();
        scale = ReadFloat();
        yOffset = ReadFloat();
        desc = ReadString();
        level = ReadString();        

        return true;
    }
}
