/// <summary>
/// Holds one mount: name, unsigned tid, float scale and yOffset, then desc and three unlock texts.
/// Every text field is read through ReadStringByID.
/// </summary>
public class UIDataMount : UIDataBase
{
    public string name;
    public uint tid;
    public float scale;
    public float yOffset;
    public string desc;
    public string unlockDes1;
    public string unlockDes2;
    public string unlockDes3;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        tid = ReadUInt();
        scale = ReadFloat();
        yOffset = ReadFloat();
        desc = ReadStringByID();
        unlockDes1 = ReadStringByID();
        unlockDes2 = ReadStringByID();
        unlockDes3 = ReadStringByID();        

        return true;
    }
}
