/// <summary>
/// Stores one servant skill: name, unsigned tid, and two ReadStringByID description texts. Each
/// description is followed by a number string kept raw from ReadString.
/// </summary>
public class UIDataServantSkill : UIDataBase
{
    public string name;
    public uint tid;    
    public string useDesc;
    public string descNum;
    public string compDesc;
    public string compDescNum;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        tid = ReadUInt();
        useDesc = ReadStringByID();
        descNum = ReadString();
        compDesc = ReadStringByID();
        compDescNum = ReadString();

        return true;
    }
}
