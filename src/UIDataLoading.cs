/// <summary>
/// Stores a loading entry's name, read through ReadStringByID, and its integer level.
/// </summary>
public class UIDataLoading : UIDataBase
{
    public string name;
    public int level;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        level = ReadInt();

        return true;
    }
}
