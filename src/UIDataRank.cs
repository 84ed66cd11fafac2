/// <summary>
/// Stores a rank entry: a name through ReadStringByID, then the integers type and fromIndex.
/// </summary>
public class UIDataRank : UIDataBase
{
    public string name;
    public int type;
    public int fromIndex;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        type = ReadInt();
        fromIndex = ReadInt();

        return true;
    }
}
