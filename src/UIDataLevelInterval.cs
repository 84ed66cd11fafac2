/// <summary>
/// Holds a level interval: a name, then lowLevel and topLevel read as integers in that order.
/// </summary>
public class UIDataLevelInterval : UIDataBase
{
    public string name;
    public int lowLevel;
    public int topLevel;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        lowLevel = ReadInt();
        topLevel = ReadInt();

        return true;
    }
}
