/// <summary>
/// Stores a limit entry: a name from ReadString, then limitLv, limitTask and limitAdventureLevel as
/// integers, in that order.
/// </summary>
public class UIDataGeneralLimit : UIDataBase
{
    public string name;
    public int limitLv;
    public int limitTask;
    public int limitAdventureLevel;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        limitLv = ReadInt();
        limitTask = ReadInt();
        limitAdventureLevel = ReadInt();
        
        return true;
    }
}
